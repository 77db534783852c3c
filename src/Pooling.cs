/*
 * Keeps ready-made copies of enemies, bullets and effects, each group stored as inactive children
 * under one parent GameObject per type, and hands them out on request. The set*Pool methods build
 * each parent and name it by category plus type number. The get*Pool methods find that parent
 * again by the same name and activate its first inactive child. When every child is already
 * active, they return an active child in round-robin order, using one cursor per category. The
 * scan methods walk the enemy and effect parents to report whether anything that counts is still
 * live, and which enemy is nearest the player at Main.p.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pooling
{
    /// <summary>
    /// One parent GameObject per pooled type, in the order the set*Pool calls ran. Lookups scan
    /// these lists by exact name, so when two parents share a type number the one added first is
    /// always the one found.
    /// </summary>
    public List<GameObject> vBulletPooling = new List<GameObject>();
    public List<GameObject> vEnemyPooling = new List<GameObject>();
    public List<GameObject> vEffectPooling = new List<GameObject>();
    /// <summary>
    /// Round-robin cursors, used only when a pool has no inactive child. Each category has one
    /// cursor shared across all its types, and it is reset to 0 whenever a free child is handed
    /// out.
    /// </summary>
    private int nearEnemyIndex, nearBulletIndex, nearEffectIndex;

    public Pooling()
    {
    }
    /// <summary>
    /// Builds nEnemy inactive enemies under a new parent named "poolEnemy" + type. With nEnemy of 0
    /// the empty parent is still added to the list, and getEnemyPool will find it.
    /// </summary>
    public void setEnemyPool(int type, int nEnemy, GameObject gameObj, int exlodeID)
    {
        GameObject p = new GameObject();
        for (int i = 0; i < nEnemy; i++)
        {
            GameObject n = Lib.loadGameObj(gameObj);
            n.SetActive(false);
            // Both the enemy and its child object start hidden, and getEnemyPool turns both back
            // on when it hands one out.
            n.GetComponent<Enemy>().child.gameObject.SetActive(false);
            n.GetComponent<Enemy>().setExplodeEff(exlodeID);
            n.GetComponent<Enemy>().setBlood(0);
            n.transform.SetParent(p.transform);
            // Each copy is parked at (2000, 2000, 2000) until it is handed out. Callers then set
            // the real position.
            n.transform.position = Vector3.one * 2000f;
        }
        p.name = "poolEnemy" + type;
        // Only enemy parents get this tag. Bullet and effect parents stay untagged.
        p.tag = "EnemyParent";
        vEnemyPooling.Add(p);
    }
    /// <summary>
    /// Same layout as setEnemyPool but without any component setup, so the prefab needs no
    /// particular script.
    /// </summary>
    public void setEffectPool(int type, int nEffect, GameObject gameObj)
    {
        GameObject p = new GameObject();
        for (int i = 0; i < nEffect; i++)
        {
            GameObject n = Lib.loadGameObj(gameObj);

            n.SetActive(false);
            n.transform.SetParent(p.transform);
            n.transform.position = Vector3.one * 2000f;
        }
        p.name = "poolEffect" + type;
        vEffectPooling.Add(p);
    }
    public void setBulletPool(int type, int nBullet, GameObject obj, int idEx)
    {
        GameObject p = new GameObject();
        for (int i = 0; i < nBullet; i++)
        {
            GameObject n = Lib.loadGameObj(obj);
            n.SetActive(false);
            n.GetComponent<Bullet>().child.gameObject.SetActive(false);
            n.transform.SetParent(p.transform);
            n.GetComponent<Bullet>().setExplodeEff(idEx);
            // Each bullet is marked as pooled and given the same type number that goes into its
            // parent's name.
            n.GetComponent<Bullet>().setPool(true);
            n.GetComponent<Bullet>().setType(type);
            n.transform.position = Vector3.one * 2000f;
        }
        p.name = "poolBullet" + type;
        vBulletPooling.Add(p);
    }
    public static List<Enemy> getAllEnemy()
    {
        return null;
    }
    /// <summary>
    /// Checks only the effect parent named "poolEffect4", which is RandomCreate.STAR. It returns
    /// true at the first active child, and each active child there is expected to carry an
    /// ItemDrop.
    /// </summary>
    public bool haveStarOnMap()
    {
        for (int i = 0; i < vEffectPooling.Count; i++)
        {
            GameObject q = vEffectPooling[i];
            if (q.name.Equals("poolEffect" + 4))
            {
                for (int j = 0; j < q.transform.childCount; j++)
                {
                    Transform t = q.transform.GetChild(j);
                    if (t.gameObject.activeSelf)
                    {
                        ItemDrop e = t.GetComponent<ItemDrop>();
                        if (e.gameObject.activeSelf)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Returns true at the first active enemy that is not a boss and not one of the five types
    /// skipped below. If only bosses and those types are active, the result is false. Unlike
    /// getNearestEnemy, CACTUS_FLY, MONSTER3 and non-acting MONSTER6 count here.
    /// </summary>
    public bool haveEnemyOnMap()
    {
        for (int i = 0; i < vEnemyPooling.Count; i++)
        {
            GameObject q = vEnemyPooling[i];
            for (int j = 0; j < q.transform.childCount; j++)
            {
                Transform t = q.transform.GetChild(j);
                if (t.gameObject.activeSelf)
                {
                    Enemy e = t.GetComponent<Enemy>();
                    if (e.isBoss)
                    {
                        continue;
                    }
                    if (e.getType() == Enemy.ACID_BALL)
                    {
                        continue;
                    }
                    if (e.getType() == Enemy.ELECTRIC)
                    {
                        continue;
                    }
                    if (e.getType() == Enemy.PLASMA_BEAM)
                    {
                        continue;
                    }
                    if (e.getType() == Enemy.ROOT)
                    {
                        continue;
                    }
                    if (e.getType() == Enemy.ROOT2)
                    {
                        continue;
                    }
                    if (e.gameObject.activeSelf)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Finds the closest targetable active enemy to the player across every enemy pool, then
    /// returns it only if it lies within dis. Example: with candidates at 8 and 20 units, dis 10
    /// returns the one at 8, while dis 5 returns null.
    /// </summary>
    public Transform getNearestEnemy(float dis)
    {
        // The starting best distance is 1,000,000, so an enemy farther away than that is never
        // picked.
        float dist = 1000000f;
        int idx = -1, id = -1;
        for (int i = 0; i < vEnemyPooling.Count; i++)
        {
            GameObject q = vEnemyPooling[i];
            for (int j = 0; j < q.transform.childCount; j++)
            {
                Transform t = q.transform.GetChild(j);
                if (t.gameObject.activeSelf)
                {
                    Enemy e = t.GetComponent<Enemy>();
                    int type = e.getType();
                    if (type == Enemy.CACTUS_FLY)
                    {
                        continue;
                    }
                    if (type == Enemy.ACID_BALL)
                    {
                        continue;
                    }
                    if (type == Enemy.ELECTRIC)
                    {
                        continue;
                    }
                    if (type == Enemy.ROOT)
                    {
                        continue;
                    }
                    if (type == Enemy.ROOT2)
                    {
                        continue;
                    }
                    // MONSTER3 is skipped only for short searches. With dis above 15 it can be
                    // targeted.
                    if (dis <= 15 && type == Enemy.MONSTER3)
                    {
                        continue;
                    }
                    if (type == Enemy.PLASMA_BEAM)
                    {
                        continue;
                    }
                    if (e.isBoss)
                    {
                        continue;
                    }
                    // MONSTER6 is targetable only while its action is 2.
                    if (type == Enemy.MONSTER6 && e.getAction() != 2)
                    {
                        continue;
                    }
                    float tempDist = Vector3.Distance(t.position, Main.p.transform.position);
                    if (tempDist < dist)
                    {
                        dist = tempDist;
                        idx = i;
                        id = j;
                    }
                }
            }
        }
        // The range check runs once, on the winner. A null result therefore means no candidate lay
        // within dis, because no other candidate is closer.
        if (idx != -1 && id != -1)
        {
            Transform t = vEnemyPooling[idx].transform.GetChild(id);
            if (t != null)
            {
                if (Vector3.Distance(t.position, Main.p.transform.position) <= dis)
                {
                    return t;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Exact name match on "poolBullet" + type. Returns null when that type was never built.
    /// </summary>
    public Transform getBulletParent(int type)
    {
        for (int i = 0; i < vBulletPooling.Count; i++)
        {
            GameObject q = vBulletPooling[i];
            if (q.name.Equals("poolBullet" + type))
            {
                return q.transform;
            }
        }
        return null;
    }
    public Transform getEnemyParent(int type)
    {
        for (int i = 0; i < vEnemyPooling.Count; i++)
        {
            GameObject q = vEnemyPooling[i];
            if (q.name.Equals("poolEnemy" + type))
            {
                return q.transform;
            }
        }
        return null;
    }
    /// <summary>
    /// Hands out an enemy of the given type. The first inactive child is activated along with its
    /// Enemy child object, and shooting is turned off. When all children are active, an active
    /// enemy is returned as it is, without that reset. Returns null only when no parent exists for
    /// the type.
    /// </summary>
    public GameObject getEnemyPool(int type)
    {
        GameObject q = null;
        for (int i = 0; i < vEnemyPooling.Count; i++)
        {
            GameObject b = vEnemyPooling[i];
            if (b.name.Equals("poolEnemy" + type))
            {
                q = b;
                break;
            }
        }
        if (q == null)
        {
            return null;
        }
        bool isSearch = false;
        for (int j = 0; j < q.transform.childCount; j++)
        {
            Transform p = q.transform.GetChild(j);
            if (!p.gameObject.activeSelf)
            {
                // The shared cursor is reset here, so the next full-pool recycle of any enemy type
                // starts again from child 0.
                nearEnemyIndex = 0;
                isSearch = true;
                p.gameObject.SetActive(true);
                p.GetComponent<Enemy>().child.gameObject.SetActive(true);
                p.GetComponent<Enemy>().setShoot(false);
                return p.gameObject;
            }
        }
        if (!isSearch)
        {
            // Recycle order with 4 children: the cursor goes 1, 2, 3, 4 and then wraps to 1, giving
            // children 0, 1, 2, 3, 0, ... With one child the index reaches 1 and returns child 0.
            // With no children, GetChild(0) is called.
            nearEnemyIndex++;
            if (nearEnemyIndex > q.transform.childCount)
            {
                nearEnemyIndex = 1;
            }
            return q.transform.GetChild(nearEnemyIndex - 1).gameObject;
        }
        return null;
    }
    /// <summary>
    /// Bullet counterpart of getEnemyPool. A free bullet has itself and its child activated. A
    /// recycled bullet is returned with no changes.
    /// </summary>
    public GameObject getBulletPool(int type)
    {
        GameObject q = null;
        for (int i = 0; i < vBulletPooling.Count; i++)
        {
            GameObject b = vBulletPooling[i];
            if (b.name.Equals("poolBullet" + type))
            {
                q = b;
                break;
            }
        }
        if (q == null)
        {
            return null;
        }
        bool isSearch = false;
        for (int j = 0; j < q.transform.childCount; j++)
        {
            Transform p = q.transform.GetChild(j);
            if (!p.gameObject.activeSelf)
            {
                nearBulletIndex = 0;
                isSearch = true;
                p.gameObject.SetActive(true);
                p.GetComponent<Bullet>().child.gameObject.SetActive(true);
                return p.gameObject;
            }
        }
        if (!isSearch)
        {
            // With 3 bullets all active, successive calls return children 0, 1, 2, 0, and so on.
            nearBulletIndex++;
            if (nearBulletIndex > q.transform.childCount)
            {
                nearBulletIndex = 1;
            }
            return q.transform.GetChild(nearBulletIndex - 1).gameObject;
        }
        return null;
    }
    /// <summary>
    /// Effect counterpart of getEnemyPool. It activates only the effect object itself, and callers
    /// set its position and rotation afterwards.
    /// </summary>
    public GameObject getEffectPool(int type)
    {
        GameObject q = null;
        for (int i = 0; i < vEffectPooling.Count; i++)
        {
            GameObject b = vEffectPooling[i];
            if (b.name.Equals("poolEffect" + type))
            {
                q = b;
                break;
            }
        }
        if (q == null)
        {
            return null;
        }
        bool isSearch = false;
        for (int j = 0; j < q.transform.childCount; j++)
        {
            Transform p = q.transform.GetChild(j);
            if (!p.gameObject.activeSelf)
            {
                nearEffectIndex = 0;
                isSearch = true;
                p.gameObject.SetActive(true);
                return p.gameObject;
            }
        }
        if (!isSearch)
        {
            // This cursor keeps its value across effect types, so where one type's recycling
            // starts depends on earlier recycles of other types.
            nearEffectIndex++;
            if (nearEffectIndex > q.transform.childCount)
            {
                nearEffectIndex = 1;
            }
            return q.transform.GetChild(nearEffectIndex - 1).gameObject;
        }
        return null;
    }
}
