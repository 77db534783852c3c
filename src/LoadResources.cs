/*
 * Loads every prefab, sprite and texture the game builds from through Resources.Load under
 * Main.prefabs, and keeps them in static fields that other code reads. A resource missing at its
 * path leaves its field or entry null. Each call to init also creates a new set of empty explosion
 * parents in the scene, one per explosion prefab, and leaves any earlier set where it is. Nothing
 * here is set until init has run.
 */
using UnityEngine;

/// <summary>
/// Holds the prefabs, sprites and textures that the pools and effects are built from. init() loads
/// each from "prefabs/" and the field's name (an array's entries from "prefabs/name/index"), and
/// makes the scene's parents for the explosion pools.
/// </summary>
public class LoadResources
{
    /// <summary>
    /// A field and its path share one spelling only by the string in init, so renaming a field does
    /// not change what it loads.
    /// </summary>
    public static GameObject bomb, bulletFire, bulletPlasma, bulletShotgun, bulletStone, bulletTree, cactusDrill, child, crack, crack2;
    public static GameObject darkSmoke, diaglog, dustBoss, EarthSpikes, endUI, EnergyExplosion, EntangleEffect, frame, glow, itemBomb;
    public static GameObject itemEnergy, itemHealth, itemShield, lazer, LightningBeams, LightningStrike, machineGun, mainPlayer, missileMe, missionComplete;
    public static GameObject missle, pauseUI, plasmaCharge, plasmaEff, plasmaFlare, plasmaMe, player, rockDrill2, rockFall, Root;
    public static GameObject seekerFlare, ShatteredGround, ship, skip, spiderAttackEff, star, tornado, web;
    /// <summary>
    /// explodeParent and deadExplodeParent are created, not loaded. They hold one empty object per
    /// entry of explode and deadExplode, so parent i goes with prefab i.
    /// </summary>
    public static GameObject[] appears, enemy, blood, deadExplode, explode, explodeParent, deadExplodeParent;
    public static Sprite[] spriteMission;
    public static Texture[] spriteGun;

    /// <summary>
    /// Puts Main.prefabs before the name, so load("bomb") reads Main.prefabs + "bomb".
    /// Resources.Load gives null when nothing is there.
    /// </summary>
    private static GameObject load(string name)
    {
        return Resources.Load<GameObject>(Main.prefabs + name);
    }

    /// <summary>
    /// Reads entries 0 to length - 1: load("enemy", 13) reads "enemy/0" through "enemy/12". A
    /// prefab past the caller's length is never loaded, and a missing index leaves a null entry.
    /// </summary>
    private static GameObject[] load(string name, int length)
    {
        GameObject[] array = new GameObject[length];
        for (int i = 0; i < length; i++)
        {
            array[i] = load(name + "/" + i);
        }
        return array;
    }

    /// <summary>
    /// Creates new empty objects named name plus index, such as explodeParent0 to explodeParent12.
    /// </summary>
    private static GameObject[] parents(string name, int length)
    {
        GameObject[] array = new GameObject[length];
        for (int i = 0; i < length; i++)
        {
            array[i] = new GameObject(name + i);
        }
        return array;
    }

    public static void init()
    {
        bomb = load("bomb");
        bulletFire = load("bulletFire");
        bulletPlasma = load("bulletPlasma");
        bulletShotgun = load("bulletShotgun");
        bulletStone = load("bulletStone");
        bulletTree = load("bulletTree");
        cactusDrill = load("cactusDrill");
        child = load("child");
        crack = load("crack");
        crack2 = load("crack2");
        darkSmoke = load("darkSmoke");
        diaglog = load("diaglog");
        dustBoss = load("dustBoss");
        EarthSpikes = load("EarthSpikes");
        endUI = load("endUI");
        EnergyExplosion = load("EnergyExplosion");
        EntangleEffect = load("EntangleEffect");
        frame = load("frame");
        glow = load("glow");
        itemBomb = load("itemBomb");
        itemEnergy = load("itemEnergy");
        itemHealth = load("itemHealth");
        itemShield = load("itemShield");
        lazer = load("lazer");
        LightningBeams = load("LightningBeams");
        LightningStrike = load("LightningStrike");
        machineGun = load("machineGun");
        mainPlayer = load("mainPlayer");
        missileMe = load("missileMe");
        missionComplete = load("missionComplete");
        missle = load("missle");
        pauseUI = load("pauseUI");
        plasmaCharge = load("plasmaCharge");
        plasmaEff = load("plasmaEff");
        plasmaFlare = load("plasmaFlare");
        plasmaMe = load("plasmaMe");
        player = load("player");
        rockDrill2 = load("rockDrill2");
        rockFall = load("rockFall");
        Root = load("Root");
        seekerFlare = load("seekerFlare");
        ShatteredGround = load("ShatteredGround");
        ship = load("ship");
        skip = load("skip");
        spiderAttackEff = load("spiderAttackEff");
        star = load("star");
        tornado = load("tornado");
        web = load("web");

        appears = load("appears", 5);
        enemy = load("enemy", 13);
        blood = load("blood", 1);
        deadExplode = load("deadExplode", 14);
        explode = load("explode", 13);
        // The explosion pools' parents live in the scene, one per explosion type.
        explodeParent = parents("explodeParent", explode.Length);
        deadExplodeParent = parents("deadExplodeParent", deadExplode.Length);

        // These loads ask for a type, so an asset of another type at the path ends as null through
        // the as cast.
        spriteMission = new Sprite[11];
        for (int i = 0; i < spriteMission.Length; i++)
        {
            spriteMission[i] = Resources.Load(Main.prefabs + "spriteMission/" + i, typeof(Sprite)) as Sprite;
        }
        spriteGun = new Texture[6];
        for (int i = 0; i < spriteGun.Length; i++)
        {
            spriteGun[i] = Resources.Load(Main.prefabs + "spriteGun/" + i, typeof(Texture)) as Texture;
        }
    }
}
