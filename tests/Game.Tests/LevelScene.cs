/*
 * Builds in memory the objects a level needs. Build first sets the static level number and
 * registers every prefab through Scenes.Prefab, each with a callback that shapes it. It then
 * creates the camera holder with Main and SoundMn, the sound objects, the Init object and the
 * Level tree with its planet. The planet is a sphere collider of radius 20 on layer 8 under
 * Level/Capsule/ground, and its marker children are points on that sphere with their local up
 * facing outward. Layers used are 8 ground, 9 player, 10 enemies, 11 bullets and 0 drops; the
 * caller gets Main back and drives the frames.
 */
using System.Reflection;
using DigitalRuby.SoundManagerNamespace;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// A level scene ("levelN") as Main.Start, Player.Start and Init look it up: the camera with
    /// Main, the planet, the sounds, the Init object, and the prefabs that LoadResources and the
    /// level's pools load.
    /// </summary>
    static class LevelScene
    {
        /// <summary>
        /// Both the ground collider's radius and the distance of every marker from the origin, so
        /// markers sit on the collider's surface; this holds because Level, Capsule and ground stay
        /// at the origin with no rotation or scale.
        /// </summary>
        const float Radius = 20f;

        /// <summary>
        /// Gives g a ParticleSystem and a child named fx with another one, then returns g so a
        /// caller can wrap a Scenes.Node call in it.
        /// </summary>
        static GameObject Effect(GameObject g)
        {
            g.AddComponent<ParticleSystem>();
            Scenes.Node(g.transform, "fx").AddComponent<ParticleSystem>();
            return g;
        }

        /// <summary>A walker: its model is child 0, with an animator and a box to be hit.</summary>
        static void Walker<T>(GameObject g, int layer) where T : Component
        {
            // T is attached last, once the model, its body and the collider are in place.
            GameObject model = new GameObject("model");
            model.transform.SetParent(g.transform);
            model.AddComponent<Animator>();
            model.AddComponent<AnimEvent>();
            GameObject body = Effect(new GameObject("body"));
            body.transform.SetParent(model.transform);
            // Root and body share the layer.
            body.layer = layer;
            body.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
            g.layer = layer;
            g.AddComponent<T>();
        }

        static void Enemy(GameObject g)
        {
            // Enemies get a Seeker besides the walker parts, on layer 10.
            g.AddComponent<Pathfinding.Seeker>();
            Walker<Enemy>(g, 10);
        }

        static void Player(GameObject g)
        {
            g.layer = 9;
            g.AddComponent<CapsuleCollider>();
            g.AddComponent<SphereCollider>().radius = 2;
            Scenes.Node(g.transform, "shadow");
            // Player is added after its colliders and the shadow child exist.
            g.AddComponent<Player>();
        }

        /// <summary>The player's model: bones with the missile box, five weapons, the shield.</summary>
        static void Model(GameObject g)
        {
            g.AddComponent<Animator>();
            g.AddComponent<AnimEvent>();
            Transform all = Scenes.Node(g.transform, "ALL").transform;
            Scenes.Node(all, "Root/Hip_up/Spine/rocketbox");
            GameObject weapons = Scenes.Node(all, "weapons");
            // Five slots, 0 to 4, each with the muzzle, pos, FireVortex05 and blood paths under
            // weapon; all but pos carry particle systems.
            for (int i = 0; i < 5; i++)
            {
                GameObject wp = Scenes.Node(weapons.transform, i.ToString());
                Effect(Scenes.Node(wp.transform, "weapon/wpPoint/muzzle"));
                Scenes.Node(wp.transform, "weapon/pos");
                Effect(Scenes.Node(wp.transform, "weapon/FireVortex05"));
                Effect(Scenes.Node(wp.transform, "weapon/blood"));
            }
            Scenes.Node(g.transform, "head");
            Scenes.Node(g.transform, "shield");
        }

        static void Hud(GameObject g)
        {
            Transform canvas = Scenes.Node(g.transform, "Canvas").transform;
            canvas.gameObject.AddComponent<Canvas>();
            foreach (string n in new[] { "Auto/on", "Money1/coin", "Money1/1", "Money1/2", "Money1/3", "Money1/ArrowPos", "Hp/Hp", "Hp/bg", "Hp/glow", "Hp/ArrowPos",
                "Arrow", "BossHp/Hp", "Time", "Pause", "IconGun/ArrowPos", "IconGun2/ArrowPos" })
                Scenes.Node(canvas, n);
            // Auto exists only as the parent made for "Auto/on" above, so this Find depends on
            // that path being created first.
            canvas.Find("Auto").gameObject.AddComponent<ButtonEvent>();
            Scenes.Node(canvas, "Splash").AddComponent<SplashColor>();
            GameObject missions = Scenes.Node(canvas, "Mission");
            // Four mission icons, 0 to 3, each with failed and done children.
            for (int i = 0; i < 4; i++)
            {
                GameObject icon = Scenes.Node(missions.transform, i.ToString());
                Scenes.Node(icon.transform, "failed").AddComponent<FocusEff>();
                Scenes.Node(icon.transform, "done");
            }
            foreach (string stick in new[] { "Stick1", "Stick2" })
            {
                GameObject js = Scenes.Nodes(canvas, stick, 2);
                Scenes.Node(js.transform, "ArrowPos");
                Scenes.Node(js.transform, "hint");
                js.AddComponent<JoyStick>();
            }
            GameObject items = Scenes.Node(canvas, "item");
            // Four item slots, 0 to 3, with Cooldown and ButtonEvent; only slot 0 is also a
            // JoyStick.
            for (int i = 0; i < 4; i++)
            {
                GameObject item = Scenes.Node(items.transform, i.ToString());
                Scenes.Node(item.transform, "bg");
                Scenes.Node(item.transform, "fill");
                Scenes.Node(item.transform, "focus").AddComponent<FocusEff>();
                Scenes.Node(item.transform, "ArrowPos");
                item.AddComponent<Cooldown>();
                item.AddComponent<ButtonEvent>();
                if (i == 0) item.AddComponent<JoyStick>();
            }
            GameObject list = Scenes.Node(canvas, "MainGun/ListGun");
            // Five gun slots, 0 to 4, under MainGun/ListGun, each with lock and reload children.
            for (int i = 0; i < 5; i++)
            {
                GameObject slot = Scenes.Nodes(list.transform, i.ToString(), 1);
                Scenes.Node(slot.transform, "lock");
                Scenes.Node(slot.transform, "reload");
                slot.AddComponent<ButtonEvent>();
            }
            Scenes.Node(canvas, "MainGun/1");
            Scenes.Node(canvas, "MainGun/2");
            Scenes.Node(g.transform, "UI/FPS");
            Scenes.Node(g.transform, "Enemy");
            Scenes.Node(g.transform, "Damage/flash").AddComponent<BloodFlash>();
        }

        static void End(GameObject g)
        {
            g.AddComponent<EndGame>();
            foreach (string n in new[] { "Home/ArrowPos", "Restart", "Complete/Effect", "Lose", "Score" })
                Scenes.Node(g.transform, n);
            // Home and Restart come from the node paths above, so these Finds depend on that loop
            // running first.
            g.transform.Find("Home").gameObject.AddComponent<ButtonEvent>();
            g.transform.Find("Restart").gameObject.AddComponent<ButtonEvent>();
            Scenes.Nodes(g.transform, "Complete/Star/bone/StarAll", 5);
            Scenes.Nodes(g.transform, "Mission", 4);
        }

        /// <summary>The prefabs every LoadResources field is loaded from, each in its plainest working form.</summary>
        static void Prefabs()
        {
            // Walks every public static field of LoadResources: a GameObject field named X gets
            // one prefab "prefabs/X", a GameObject[] field gets fourteen, "prefabs/X/0" to
            // "prefabs/X/13", and a field of any other type gets none.
            foreach (FieldInfo f in typeof(LoadResources).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (f.FieldType == typeof(GameObject))
                    Scenes.Prefab("prefabs/" + f.Name, g => Effect(g));
                else if (f.FieldType == typeof(GameObject[]))
                    for (int i = 0; i < 14; i++) Scenes.Prefab("prefabs/" + f.Name + "/" + i, g => Effect(g));
            }
            // Thirteen enemy prefabs, prefabs/enemy/0 to prefabs/enemy/12, then LightningBeams
            // built the same way.
            for (int i = 0; i < 13; i++) Scenes.Prefab("prefabs/enemy/" + i, Enemy);
            Scenes.Prefab("prefabs/LightningBeams", Enemy);
            // Fourteen projectile prefabs, each a walker carrying Bullet on layer 11.
            foreach (string b in new[] { "bomb", "bulletFire", "bulletPlasma", "bulletShotgun", "bulletStone", "bulletTree", "darkSmoke", "EnergyExplosion", "frame", "lazer", "missileMe", "missle", "plasmaMe", "tornado" })
                Scenes.Prefab("prefabs/" + b, g => Walker<Bullet>(g, 11));
            // Five pickups, each a walker carrying ItemDrop on layer 0.
            foreach (string d in new[] { "star", "itemBomb", "itemHealth", "itemShield", "itemEnergy" })
                Scenes.Prefab("prefabs/" + d, g => Walker<ItemDrop>(g, 0));
            Scenes.Prefab("prefabs/mainPlayer", Player);
            Scenes.Prefab("prefabs/ship", g => Scenes.Node(g.transform, "body/door"));
            Scenes.Prefab("prefabs/player", Model);
            Scenes.Prefab("prefabs/child", g =>
            {
                Scenes.Node(g.transform, "body");
                Effect(Scenes.Node(g.transform, "Heal"));
            });
            Scenes.Prefab("prefabs/endUI", End);
            Scenes.Prefab("prefabs/diaglog", g => Scenes.Node(g.transform, "Hint/Text").AddComponent<TextMove>());
            Scenes.Prefab("prefabs/missionComplete", g => Scenes.Node(g.transform, "Text"));
            Scenes.Prefab("prefabs/skip", g => g.AddComponent<ButtonEvent>());
            Scenes.Prefab("prefabs/pauseUI", g => Scenes.Node(g.transform, "Resume").AddComponent<ButtonEvent>());
            Scenes.Prefab("prefabs/Game", Hud);
            Scenes.Prefab("prefabs/Demo", g =>
            {
                g.AddComponent<Demo>();
                // Five groups, group0 to group4, each holding two Text objects, line0 and line1,
                // then a Skip button beside them; each object is made at the root and then moved
                // under its parent.
                for (int i = 0; i < 5; i++)
                {
                    Transform group = new GameObject("group" + i).transform;
                    group.SetParent(g.transform);
                    for (int j = 0; j < 2; j++) new GameObject("line" + j).AddComponent<Text>().transform.SetParent(group);
                }
                new GameObject("Skip").AddComponent<ButtonEvent>().transform.SetParent(g.transform);
            });
        }

        /// <summary>Builds the scene of the given level; the player lands on a round planet of radius 20.</summary>
        public static Main Build(int level)
        {
            // The static level number is set before any prefab or object is made.
            Main.level = level;
            // Registered ahead of every scene object.
            Prefabs();
            var holder = new GameObject("CameraHolder");
            var cam = new GameObject("Main Camera");
            cam.transform.SetParent(holder.transform);
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            // An empty array, not null, for the music sources.
            cam.AddComponent<SoundMn>().MusicAudioSources = new AudioSource[0];
            // Main sits on the object tagged MainCamera, under CameraHolder, and is what Build
            // returns.
            Main main = cam.AddComponent<Main>();
            Scenes.Sounds();
            new GameObject("part");
            new GameObject("Init").AddComponent<Init>();

            var levelObj = new GameObject("Level");
            levelObj.AddComponent<AudioSource>();
            Transform capsule = new GameObject("Capsule").transform;
            capsule.SetParent(levelObj.transform);
            GameObject ground = new GameObject("ground");
            // The tree is Level/Capsule/ground, with ground at the origin.
            ground.transform.SetParent(capsule);
            ground.layer = 8;
            ground.AddComponent<SphereCollider>().radius = Radius;
            Scenes.Node(capsule, "collider");
            Scenes.Node(capsule, "bg/cloud/0").AddComponent<MeshRenderer>();
            // Pos sits at the top of the planet, (0, 20, 0).
            Marker(ground.transform, "Pos", Vector3.up);
            // Nine groups of twelve markers, 0 to 11; marker i points along Euler(i*30, 0, i*17)
            // applied to up, so marker 0 of every group sits at (0, 20, 0) like Pos, and markers
            // with the same index in different groups coincide.
            foreach (string group in new[] { "Portal", "Portal2", "Pos0", "Pos1", "Pos2", "Pos3", "PosPlant", "Hold", "EPos" })
            {
                Transform t = new GameObject(group).transform;
                t.SetParent(ground.transform);
                for (int i = 0; i < 12; i++)
                    Marker(t, i.ToString(), Quaternion.Euler(i * 30, 0, i * 17) * Vector3.up);
            }
            return main;
        }

        /// <summary>A point on the planet's surface facing out.</summary>
        static void Marker(Transform parent, string name, Vector3 up)
        {
            Transform t = new GameObject(name).transform;
            t.SetParent(parent);
            // Position and up are both world values: position puts the marker at Radius along the
            // direction, so (0, 5, 0) gives (0, 20, 0), and setting up turns it so its local y
            // axis points away from the centre.
            t.position = up.normalized * Radius;
            t.up = up;
        }
    }
}
