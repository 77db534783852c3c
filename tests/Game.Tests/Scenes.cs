/*
 * Builds the object trees that tests look up by path and child index: the menu scene and the
 * prefabs it uses. Node walks a slash-separated path, reusing children it finds by name and
 * creating missing ones with Image, Text and Button. Nodes adds numbered children, and Prefab
 * registers a built root with EngineLoop as an asset under its path. Menu registers the prefabs,
 * creates the sound sources, and builds the camera and the Main canvas with MainUI. Every call
 * creates new root objects beside any already there, and names, child order and counts must match
 * what the tests look up.
 */
using System;
using DigitalRuby.SoundManagerNamespace;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// The few scene objects and prefabs that the jobs look up, built as the Unity scenes would
    /// hold them. The classes on them come from src.
    /// </summary>
    static class Scenes
    {
        /// <summary>A UI node: an image, a text and a button, as the menus' nodes carry.</summary>
        public static GameObject Node(Transform parent, string path)
        {
            Transform t = parent;
            GameObject go = null;
            // With a null parent, the first part is never looked up and always becomes a new root,
            // while later parts are searched under it. Node(main, "Button/Play/focus") reuses
            // Button and Play if they exist and only creates focus. Only created nodes get the
            // components; a node that is reused is returned as it is.
            foreach (string part in path.Split('/'))
            {
                Transform next = t == null ? null : t.Find(part);
                if (next == null)
                {
                    go = new GameObject(part);
                    go.AddComponent<Image>();
                    go.AddComponent<Text>();
                    go.AddComponent<Button>();
                    if (t != null) go.transform.SetParent(t);
                    next = go.transform;
                }
                t = next;
            }
            return t.gameObject;
        }

        public static GameObject Nodes(Transform parent, string path, int count)
        {
            GameObject go = Node(parent, path);
            // Children are named "0" to count - 1 and go through Node, so ones that already exist
            // are reused. Nodes(main, "Decription/Mission", 4) gives Mission children 0 to 3.
            for (int i = 0; i < count; i++) Node(go.transform, i.ToString());
            return go;
        }

        public static T With<T>(this GameObject go) where T : Component
        {
            // Returns the existing component of type T or adds one, so a second call returns that
            // same component.
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>Registers a prefab built by the given action on a fresh root.</summary>
        public static GameObject Prefab(string path, Action<GameObject> build = null)
        {
            // The root is named after the last path segment: "prefabs/Upgrade" gives "Upgrade".
            // With no slash, LastIndexOf returns -1 and the whole path is used. build runs before
            // registration, so the asset is registered fully built.
            var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            build?.Invoke(go);
            EngineLoop.RegisterAsset(path, go);
            return go;
        }

        public static void Sounds()
        {
            var sound = new GameObject("Sound");
            // Creates 80 children named 0 to 79 under a root named Sound, each with an
            // AudioSource.
            for (int i = 0; i < 80; i++) new GameObject(i.ToString()).With<AudioSource>().transform.SetParent(sound.transform);
        }

        public static void MenuPrefabs()
        {
            Prefab("prefabs/Dialog", g => Node(g.transform, "Hint/Text").With<TextMove>());
            // The same Admob component goes on both the Admob and the InApp prefab.
            Prefab("prefabs/Admob", g => g.AddComponent<Admob>());
            Prefab("prefabs/InApp", g => g.AddComponent<Admob>());
            Prefab("prefabs/Top", g =>
            {
                GameObject list = Node(g.transform, "List");
                list.With<LeaderBoard>();
                // 21 rows, each with two numbered children, under the List that carries the
                // LeaderBoard.
                for (int i = 0; i < 21; i++) Nodes(list.transform, "row" + i, 2);
            });
            Prefab("prefabs/Shop", g =>
            {
                g.AddComponent<Shop>();
                GameObject panel = Node(g.transform, "Scroll/Panel");
                // Seven shop rows, each with four numbered children (the first with a ButtonEvent)
                // and a "more" node, then five nodes c0 to c4 on the root.
                for (int i = 0; i < 7; i++)
                {
                    GameObject item = Nodes(panel.transform, i.ToString(), 4);
                    item.transform.GetChild(0).gameObject.AddComponent<ButtonEvent>();
                    Node(item.transform, "more");
                }
                for (int i = 0; i < 5; i++) Node(g.transform, "c" + i);
            });
            Prefab("prefabs/Upgrade", Upgrade);
            Prefab("prefabs/Setting", g =>
            {
                g.AddComponent<Setting>();
                foreach (string row in new[] { "Sound", "Music", "Language", "Service" })
                {
                    GameObject r = Node(g.transform, "Canvas/Main/" + row);
                    // Each row gets off at child index 0, then on and label, each switch with two
                    // numbered children.
                    Nodes(r.transform, "off", 2).transform.SetSiblingIndex(0);
                    Nodes(r.transform, "on", 2);
                    Node(r.transform, "label");
                }
            });
        }

        /// <summary>The upgrade screen: the character's bones, the gun and item grid and the detail panel.</summary>
        static void Upgrade(GameObject g)
        {
            g.AddComponent<Upgrade>();
            g.AddComponent<Canvas>();
            // Six numbered weapon nodes sit at the end of the bone chain, beside the rocketbox
            // path.
            Nodes(g.transform, "bone/ALL/weapon", 6);
            Node(g.transform, "bone/ALL/Root/Hip_up/Spine/rocketbox");
            Transform panel = Node(g.transform, "Panel").transform;
            GameObject grid = Node(panel, "Scroll/Grid");
            // Six grid slots, each with child 0, a count node whose child 1 holds a child 0, and
            // lock and New.
            for (int i = 0; i < 6; i++)
            {
                GameObject slot = Nodes(grid.transform, i.ToString(), 1);
                Nodes(slot.transform, "count", 2);
                Node(slot.transform, "count/1/0");
                Node(slot.transform, "lock");
                Node(slot.transform, "New");
            }
            Node(panel, "Char/hp2");
            Transform detail = Node(panel, "Detail").transform;
            // DetailItem/Level/0 gets ten children 0 to 9. The Level/1 in the list below is a
            // separate sibling created there.
            Nodes(detail, "DetailItem/Level/0", 10);
            foreach (string n in new[] { "Name", "Text", "Update/time", "Update/money", "Update/focus", "DetailItem/Level/1", "DetailItem/Info", "DetailItem/Buy" })
                Node(detail, n);
            Nodes(detail, "Item", 2);
            Nodes(detail, "Weapon", 2);
            GameObject bars = Node(detail, "DetailWp");
            // Five bars with four children each: child 0 holds ten pips, and children 1 and 3
            // carry a FillImage.
            for (int i = 0; i < 5; i++)
            {
                GameObject bar = Nodes(bars.transform, i.ToString(), 4);
                Nodes(bar.transform.GetChild(0), "pips", 10);
                bar.transform.GetChild(1).gameObject.AddComponent<FillImage>();
                bar.transform.GetChild(3).gameObject.AddComponent<FillImage>();
            }
            Node(bars.transform, "Lv/eff").AddComponent<ParticleSystem>();
            // Back/0 gives Back a child; tests reach the button itself as Panel/Back.
            foreach (string n in new[] { "UpdateHp/time", "UpdateHp/money", "Reward/time", "Money", "Back/0", "focus" })
                Node(panel, n);
            Nodes(g.transform, "Item", 5);
            Node(g.transform, "b");
            Node(g.transform, "c");
            Node(g.transform, "Tutorial");
        }

        /// <summary>The menu scene "main": the camera with the music, the sounds and the menu.</summary>
        public static GameObject Menu()
        {
            // The prefabs are registered before any menu object is created.
            MenuPrefabs();
            var cam = new GameObject("Main Camera");
            // Camera.main finds a camera by the MainCamera tag.
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<AudioSource>();
            Sounds();
            // With a null parent, Node always creates a new root named Main, even when one remains
            // from an earlier call.
            GameObject main = Node(null, "Main");
            main.AddComponent<Canvas>();
            main.AddComponent<SoundMn>();
            main.AddComponent<UnityEngine.UI.GraphicRaycaster>();
            main.AddComponent<MainUI>();
            foreach (string b in new[] { "left", "right", "Play", "Rank", "Shop", "Setting", "Tool" })
                Nodes(main.transform, "Button/" + b, 2);
            Node(main.transform, "Button/Play/focus");
            GameObject difficult = Node(main.transform, "Decription/Difficult");
            foreach (string d in new[] { "Image", "left", "right" }) Node(difficult.transform, d);
            Nodes(main.transform, "Decription/Mission", 4);
            Node(main.transform, "Decription/Info");
            GameObject scroll = Node(main.transform, "Scroll");
            scroll.AddComponent<ScrollSnapRect>();
            GameObject panel = Node(scroll.transform, "Panel");
            // One page per entry of MainUI.levelPlanet, named by its index and placed 1000 apart
            // on x (page 2 sits at 2000). Each has a lock, five monster nodes and three star
            // groups of four. Tests read child 1 of star/0 as its second star.
            for (int p = 0; p < MainUI.levelPlanet.Length; p++)
            {
                GameObject page = Node(panel.transform, p.ToString());
                page.AddComponent<LinkMaterial>().material = new Material[0];
                page.GetComponent<RectTransform>().anchoredPosition = new Vector2(p * 1000, 0);
                Node(page.transform, "lock");
                Nodes(page.transform, "boneUI/ground/monster", 5);
                GameObject star = Node(page.transform, "star");
                for (int d = 0; d < 3; d++) Nodes(star.transform, d.ToString(), 4);
            }
            Node(scroll.transform, "Next");
            Node(scroll.transform, "Pre");
            Node(main.transform, "focus");
            Node(main.transform, "Tutorial");
            Node(null, "Canvas");
            return main;
        }
    }
}
