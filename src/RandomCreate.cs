/*
 * Spawns enemies, bullets, lightning beams and effects around a point or around the player, taking
 * them from the pools on Main.pool. Ring patterns use a temporary pivot object: it is turned
 * around its own up axis in equal steps, a ray is cast down at each step to find ground, and the
 * pivot is destroyed once the ring is placed. Timed spawns run as coroutines started on
 * Main.getInstance(). They wait, then ask cantCreateMore, so a full enemy pool causes the spawn to
 * be skipped rather than an active enemy reused. Several of the integer constants serve both as
 * createRandom cases and as effect pool type numbers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomCreate
{
    /// <summary>
    /// CIRCLE, PORTAL and THUNDER_RANDOM are passed to getEffectPool as effect types, and SURROUND
    /// is only a createRandom case. STAR (4) is the effect pool that haveStarOnMap inspects.
    /// </summary>
    public const int CIRCLE = 0, PORTAL = 1, THUNDER_RANDOM = 2, SURROUND = 3, STAR = 4, CRACK = 5, CRACK2 = 6,
        CACTUS_DRILL = 7, BOTL = 8, DUST_BOSS = 9, PLASMA_LIGHT = 10, ROCK_DRILL = 11, SHATTEREDGROUND = 12,
        PLASMA_EFF = 13, PLASMA_CHARGE = 14, ITEM_BOMB = 15, ITEM_HEATH = 16, ITEM_SHIELD = 17, ITEM_ENERGY = 18;
    /// <summary>
    /// Places a portal effect at tr and plays sound 5 only if the portal is within player range. It
    /// then starts a coroutine that spawns num monsters there at scale 1, one every time seconds.
    /// </summary>
    public static void createMonterPortal(Transform tr, int typePortal, int typeMonster, float time, int num, bool isShoot)
    {
        GameObject portal = Main.pool.getEffectPool(PORTAL);
        portal.transform.position = tr.position;
        portal.transform.rotation = tr.rotation;
        if (Main.inPlayerRange(portal))
        {
            Main.sound.PlaySound(5);
        }
        Main.getInstance().StartCoroutine(RandomCreate.createMonster(typeMonster, portal, time, num, isShoot, 1f));
    }
    /// <summary>
    /// Same as the overload above, but scale is passed through to each spawned monster.
    /// createMonterPortalScale below has the same body.
    /// </summary>
    public static void createMonterPortal(Transform tr, int typePortal, int typeMonster, float time, int num, bool isShoot, float scale)
    {
        GameObject portal = Main.pool.getEffectPool(PORTAL);
        portal.transform.position = tr.position;
        portal.transform.rotation = tr.rotation;
        if (Main.inPlayerRange(portal))
        {
            Main.sound.PlaySound(5);
        }
        Main.getInstance().StartCoroutine(RandomCreate.createMonster(typeMonster, portal, time, num, isShoot, scale));
    }
    public static void createMonterPortalScale(Transform tr, int typePortal, int typeMonster, float time, int num, bool isShoot, float scale)
    {
        GameObject portal = Main.pool.getEffectPool(PORTAL);
        portal.transform.position = tr.position;
        portal.transform.rotation = tr.rotation;
        if (Main.inPlayerRange(portal))
        {
            Main.sound.PlaySound(5);
        }
        Main.getInstance().StartCoroutine(RandomCreate.createMonster(typeMonster, portal, time, num, isShoot, scale));
    }
    /// <summary>
    /// Places num lightning beams in a ring of the given radius around p. Each beam faces the
    /// centre when wayIn is true and faces outward otherwise. A point whose downward ray finds no
    /// ground within 10 units gets no beam. Example: num 4 places beams at 0°, 90°, 180° and 270°.
    /// </summary>
    public static void createSurround(Transform p, int speed, float delay, int num, int radius, bool wayIn, float timeLive)
    {
        Transform pivot = new GameObject().transform;
        pivot.up = p.up;
        pivot.position = p.position;
        pivot.rotation = p.rotation;
        for (int i = 0; i < num; i++)
        {
            if (i > 0)
            {
                // num = 0 never runs this line.
                pivot.RotateAround(pivot.position, pivot.up, 360f / num);
            }
            // The probe starts radius units along the current heading and 1 unit above the ring
            // plane, then casts down along -up.
            Vector3 pivotPos = pivot.position + pivot.forward * radius + pivot.up * 1f;
            Ray tempRay = new Ray(pivotPos, -pivot.up);
            RaycastHit tempHit;
            if (Physics.Raycast(tempRay, out tempHit, 10, NormalWalker.getNearLayerTwo(pivotPos)))
            {
                GameObject ray = Main.pool.getEnemyPool(3);
                ray.name = "LightningBeams";
                ray.transform.position = tempHit.point;
                Vector3 toCenter = wayIn ? pivot.position - ray.transform.position : -(pivot.position - ray.transform.position);
                // Alignment takes three steps: face the target direction, tilt up onto the ground
                // normal, then face the target again, because the tilt changes forward.
                ray.transform.rotation = Quaternion.FromToRotation(ray.transform.forward, toCenter) * ray.transform.rotation;
                ray.transform.rotation = Quaternion.FromToRotation(ray.transform.up, tempHit.normal) * ray.transform.rotation;
                ray.transform.rotation = Quaternion.FromToRotation(ray.transform.forward, toCenter) * ray.transform.rotation;
                ray.GetComponent<Enemy>().setTimeLive(timeLive);
                ray.GetComponent<Enemy>().setPlayerHit();
                ray.GetComponent<Enemy>().setSpeed(speed);
                ray.GetComponent<Enemy>().setPool(true);
                // Type 3 matches the pool the beam was taken from, getEnemyPool(3).
                ray.GetComponent<Enemy>().setType(3);

                ray.GetComponent<Enemy>().setTimeDelay(delay);
            }
        }
        GameObject.Destroy(pivot.gameObject);
    }
    /// <summary>
    /// Bullet ring, like createSurround but without a ground raycast. All num bullets are placed 1
    /// unit above the ring plane and tilted to the pivot's up rather than to a surface normal.
    /// </summary>
    public static void createSurroundBullet(int type, Transform p, int speed, int num, int radius, bool wayIn, float timeLive)
    {
        Transform pivot = new GameObject().transform;
        pivot.up = p.up;
        pivot.position = p.position;
        pivot.rotation = p.rotation;
        for (int i = 0; i < num; i++)
        {
            if (i > 0)
            {
                pivot.RotateAround(pivot.position, pivot.up, 360f / num);
            }
            Vector3 pivotPos = pivot.position + pivot.forward * radius + pivot.up * 1f;
            GameObject bullet = Main.pool.getBulletPool(type);
            bullet.transform.position = pivotPos;
            Vector3 toCenter = wayIn ? pivot.position - bullet.transform.position : -(pivot.position - bullet.transform.position);
            bullet.transform.rotation = Quaternion.FromToRotation(bullet.transform.forward, toCenter) * bullet.transform.rotation;
            bullet.transform.rotation = Quaternion.FromToRotation(bullet.transform.up, pivot.up) * bullet.transform.rotation;
            bullet.transform.rotation = Quaternion.FromToRotation(bullet.transform.forward, toCenter) * bullet.transform.rotation;
            bullet.GetComponent<Bullet>().setLife(timeLive);
            bullet.GetComponent<Bullet>().setPlayerHit();
            bullet.GetComponent<Bullet>().setSpeed(speed);
            bullet.GetComponent<Bullet>().setPool(true);
            bullet.GetComponent<Bullet>().setType(type);
            bullet.GetComponent<Bullet>().setChild();
        }
        GameObject.Destroy(pivot.gameObject);
    }
    /// <summary>
    /// Places num spawn circles at radius 12 around the player. Each circle that finds ground
    /// starts a monster spawn there after 2 seconds. The first step turns by 0, so the first circle
    /// lies along the pivot's starting forward.
    /// </summary>
    public static void createCircleMonster(int type, int num)
    {
        Transform pivot = new GameObject().transform;
        pivot.up = Main.p.getTransform().up;
        pivot.position = Main.p.getTransform().position;
        for (int i = 0; i < num; i++)
        {
            if (i > 0)
            {
                pivot.RotateAround(pivot.position, pivot.up, 360f / num);
            }
            else
            {
                pivot.RotateAround(pivot.position, pivot.up, 0);
            }
            Vector3 pivotPos = pivot.position + pivot.forward * 12 + pivot.up * 1f;
            Ray tempRay = new Ray(pivotPos, -pivot.up);
            RaycastHit hit;
            if (Physics.Raycast(tempRay, out hit, 10, NormalWalker.getNearLayerTwo(pivotPos)))
            {
                GameObject eff = Main.pool.getEffectPool(CIRCLE);
                eff.transform.position = hit.point;
                eff.transform.rotation = Quaternion.FromToRotation(eff.transform.forward, pivot.position - eff.transform.position) * eff.transform.rotation;
                eff.transform.rotation = Quaternion.FromToRotation(eff.transform.up, hit.normal) * eff.transform.rotation;
                eff.transform.rotation = Quaternion.FromToRotation(eff.transform.forward, pivot.position - eff.transform.position) * eff.transform.rotation;
                eff.name = "name " + i;
                Main.getInstance().StartCoroutine(createMonster(type, 2, eff.transform.position, eff.transform.rotation));
            }
        }
        // Sound 5 plays once per call, even when no circle found ground.
        Main.sound.PlaySound(5);
        GameObject.Destroy(pivot.gameObject);
    }
    public static void createRandom(int type, int typeMonster)
    {
        // Runs one of four spawn patterns chosen by type, and typeMonster is read only by the
        // CIRCLE case. A type with no matching case does nothing.
        switch (type)
        {
            case CIRCLE:
                Transform pivot = new GameObject().transform;
                pivot.up = Main.p.getTransform().up;
                pivot.position = Main.p.getTransform().position;
                // 10 circles, 36° apart.
                int num = 10;
                for (int i = 0; i < num; i++)
                {
                    if (i > 0)
                    {
                        pivot.RotateAround(pivot.position, pivot.up, 360f / num);
                    }
                    else
                    {
                        pivot.RotateAround(pivot.position, pivot.up, 0);
                    }
                    Vector3 pivotPos = pivot.position + pivot.forward * 12 + pivot.up * 1f;
                    Ray tempRay = new Ray(pivotPos, -pivot.up);
                    RaycastHit hit;
                    if (Physics.Raycast(tempRay, out hit, 10, NormalWalker.getNearLayerTwo(pivotPos)))
                    {
                        GameObject eff = Main.pool.getEffectPool(CIRCLE);
                        eff.transform.position = hit.point;
                        eff.transform.rotation = Quaternion.FromToRotation(eff.transform.forward, pivot.position - eff.transform.position) * eff.transform.rotation;
                        eff.transform.rotation = Quaternion.FromToRotation(eff.transform.up, hit.normal) * eff.transform.rotation;
                        eff.transform.rotation = Quaternion.FromToRotation(eff.transform.forward, pivot.position - eff.transform.position) * eff.transform.rotation;
                        eff.name = "name " + i;
                        Main.getInstance().StartCoroutine(createMonster(typeMonster, 2, eff.transform.position, eff.transform.rotation));
                    }
                }
                Main.sound.PlaySound(5);
                GameObject.Destroy(pivot.gameObject);
                break;
            case PORTAL:
                // Every active child of the planet's "Portal" object becomes a spawn point. Each
                // gets a portal effect and five type-0 monsters, one every 2 seconds.
                Transform porTf = Main.planet.Find("Portal");
                for (int i = 0; i < porTf.childCount; i++)
                {
                    if (porTf.GetChild(i).gameObject.activeSelf)
                    {
                        GameObject portal = Main.pool.getEffectPool(PORTAL);
                        portal.transform.localEulerAngles = new Vector3(0, 0, 0);
                        portal.transform.position = porTf.GetChild(i).position;
                        portal.transform.rotation = porTf.GetChild(i).rotation;
                        Lib.reActiveParticle(portal);
                        Main.getInstance().StartCoroutine(createMonster(0, portal, 2, 5, false, 1f));
                        if (Main.inPlayerRange(portal))
                        {
                            Main.sound.PlaySound(5);
                        }
                    }
                }
                break;
            case THUNDER_RANDOM:
                pivot = new GameObject().transform;
                pivot.up = Main.p.getTransform().up;
                pivot.position = Main.p.getTransform().position;
                // The heading is random from 0 to 359 degrees, because the integer Random.Range
                // excludes its upper bound.
                pivot.RotateAround(pivot.position, pivot.up, Random.Range(0, 360));
                // Three strikes in a line through the player along that heading: 5 units behind,
                // at the player, and 5 ahead.
                Vector3[] list = { -pivot.forward * 5, Vector3.zero, pivot.forward * 5 };
                for (int i = 0; i < list.Length; i++)
                {
                    Vector3 pivotPos = pivot.position + list[i];
                    Ray tempRay = new Ray(pivotPos, -pivot.up);
                    RaycastHit hit;
                    if (Physics.Raycast(tempRay, out hit, 5, NormalWalker.getNearLayerTwo(pivotPos)))
                    {
                        // The delays are 0, 0.25 and 0.5 seconds, so strikes land from back to
                        // front. createThunder shortens them further by difficulty.
                        Main.getInstance().StartCoroutine(RandomCreate.createThunder(hit.point, hit.normal, 0.25f * i));
                    }
                }
                Main.sound.PlaySound(8);
                GameObject.Destroy(pivot.gameObject);
                break;
            case SURROUND:
                pivot = new GameObject().transform;
                pivot.up = Main.p.getTransform().up;
                pivot.position = Main.p.getTransform().position;
                // Five beams at radius 10, 72° apart. 360 / 5 divides exactly in integer math.
                for (int i = 0; i < 5; i++)
                {
                    if (i > 0)
                    {
                        pivot.RotateAround(pivot.position, pivot.up, 360 / 5);
                    }
                    Vector3 pivotPos = pivot.position + pivot.forward * 10 + pivot.up * 1f;
                    Ray tempRay = new Ray(pivotPos, -pivot.up);
                    RaycastHit hit;
                    if (Physics.Raycast(tempRay, out hit, 10, NormalWalker.getNearLayerTwo(pivotPos)))
                    {
                        GameObject ray = Main.pool.getEnemyPool(3);
                        ray.name = "LightningBeams";
                        ray.transform.position = hit.point;
                        Vector3 target = hit.normal;
                        ray.transform.rotation = Quaternion.FromToRotation(ray.transform.forward, pivot.position - ray.transform.position) * ray.transform.rotation;
                        ray.transform.rotation = Quaternion.FromToRotation(ray.transform.up, target) * ray.transform.rotation;
                        ray.transform.rotation = Quaternion.FromToRotation(ray.transform.forward, pivot.position - ray.transform.position) * ray.transform.rotation;
                        // The tilt is applied again after the last facing step, so the beam ends
                        // with up on the ground normal.
                        ray.transform.rotation = Quaternion.FromToRotation(ray.transform.up, target) * ray.transform.rotation;
                        ray.GetComponent<Enemy>().setPlayerHit();
                        ray.GetComponent<Enemy>().setSpeed(5f);
                        // Unlike createSurround, these beams get wall and explode hits and have no
                        // time to live or delay set.
                        ray.GetComponent<Enemy>().setWallHit();
                        ray.GetComponent<Enemy>().setExplodeHit(true);
                        ray.GetComponent<Enemy>().setPool(true);
                        ray.GetComponent<Enemy>().setType(3);
                    }
                }
                GameObject.Destroy(pivot.gameObject);
                break;

        }
    }
    /// <summary>
    /// Returns true when the enemy pool for type has no inactive child, has no children, or does
    /// not exist. The spawn coroutines then skip the spawn, so getEnemyPool's reuse of active
    /// enemies is never reached from them.
    /// </summary>
    private static bool cantCreateMore(int type)
    {
        Transform tf = null;
        for (int i = 0; i < Main.pool.vEnemyPooling.Count; i++)
        {
            GameObject q = Main.pool.vEnemyPooling[i];
            if (q.name.Equals("poolEnemy" + type))
            {
                tf = q.transform;
                break;
            }
        }
        bool check = true;
        if (tf != null)
        {
            for (int i = 0; i < tf.childCount; i++)
            {
                if (!tf.GetChild(i).gameObject.activeSelf)
                {
                    check = false;
                    break;
                }
            }
        }
        return check;
    }
    /// <summary>
    /// Loops the portal effect while it makes numCreate spawn attempts, one every timeCreate
    /// seconds, then stops the loop. Example: numCreate 5 and timeCreate 2 give attempts at 2, 4,
    /// 6, 8 and 10 seconds. An attempt skipped because the pool is full still uses up its turn.
    /// </summary>
    public static IEnumerator createMonster(int typeMonster, GameObject portal, float timeCreate, int numCreate, bool isShoot, float scale)
    {
        Lib.setLoop(portal, true);
        for (int i = 0; i < numCreate; i++)
        {
            yield return new WaitForSeconds(timeCreate);
            if (!cantCreateMore(typeMonster))
            {
                GameObject monster = Main.pool.getEnemyPool(typeMonster);
                // The monster takes the portal's name.
                monster.name = portal.name;
                monster.transform.position = portal.transform.position;
                monster.transform.rotation = portal.transform.rotation;
                monster.GetComponentInChildren<Enemy>().setShoot(isShoot);
                monster.GetComponentInChildren<Enemy>().scale = scale;
                monster.GetComponentInChildren<Enemy>().setType(typeMonster);
            }
        }
        Lib.setLoop(portal, false);
    }
    /// <summary>
    /// Single delayed spawn at a fixed position and rotation. On level 9 the enemy's scale is set
    /// to 0.7.
    /// </summary>
    public static IEnumerator createMonster(int typeMonster, float delay, Vector3 pos, Quaternion q)
    {
        yield return new WaitForSeconds(delay);
        if (!cantCreateMore(typeMonster))
        {
            GameObject m = Main.pool.getEnemyPool(typeMonster);
            m.transform.position = pos;
            m.transform.rotation = q;
            if (Main.level == 9)
            {
                m.GetComponentInChildren<Enemy>().scale = 0.7f;
            }
            m.GetComponentInChildren<Enemy>().setType(typeMonster);
        }
    }
    /// <summary>
    /// Single delayed spawn that aligns forward first and up last, so up takes priority when the
    /// two vectors are not perpendicular. On level 9 the scale is set to 0.5.
    /// </summary>
    public static IEnumerator createMonster(int typeMonster, float delay, Vector3 pos, Vector3 up, Vector3 forward, bool isShoot)
    {
        yield return new WaitForSeconds(delay);
        if (!cantCreateMore(typeMonster))
        {
            GameObject m = Main.pool.getEnemyPool(typeMonster);
            m.transform.position = pos;
            m.transform.rotation = Quaternion.FromToRotation(m.transform.forward, forward) * m.transform.rotation;
            m.transform.rotation = Quaternion.FromToRotation(m.transform.up, up) * m.transform.rotation;
            if (Main.level == 9)
            {
                m.GetComponentInChildren<Enemy>().scale = 0.5f;
            }
            m.GetComponentInChildren<Enemy>().setShoot(isShoot);
            m.GetComponentInChildren<Enemy>().setType(typeMonster);
        }
    }
    /// <summary>
    /// Shows a delayed lightning effect at pos shifted along up. When Main.difficult is positive,
    /// the delay is divided by it: at difficulty 2, 0.5 s becomes 0.25 s. At zero or below the
    /// delay is unchanged.
    /// </summary>
    public static IEnumerator createThunder(Vector3 pos, Vector3 up, float timeDelay)
    {
        if (Main.difficult > 0)
        {
            timeDelay /= Main.difficult;
        }
        yield return new WaitForSeconds(timeDelay);
        GameObject thunder = Main.pool.getEffectPool(THUNDER_RANDOM);
        thunder.transform.position = pos + up;
        thunder.transform.rotation = Quaternion.FromToRotation(thunder.transform.up, up) * thunder.transform.rotation;
    }
}
