/*
 * Fires the player's weapons. The caller passes a gun type, a muzzle transform and a bullet pool
 * to shoot. Each call adds scaled frame time to a per-type counter. When the counter reaches the
 * gun's fire interval, shoot resets it and spawns that gun's projectiles or chainsaw raycasts.
 * Pooled projectiles are placed at the muzzle and given speed, life, size and damage derived from
 * the gun's level. One shared instance holds the timers, the cached gun data, the plasma charge
 * effect and the muzzle effect, and a second timer launches missile volleys as coroutines on
 * Main's instance.
 */
using Pathfinding;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class BulletMn
{

	/// <summary>
	/// Created lazily by Instance(); holds all firing state shared by every caller.
	/// </summary>
	private static BulletMn instance;

	private int nBullet;

	private int maxBullet;

	private bool isLazer;

	/// <summary>
	/// Replaced on each shoot call; the coroutines and shootOneBulletMachine draw from whichever
	/// pool was passed last.
	/// </summary>
	private Pooling pool;

	/// <summary>
	/// True while the flamethrower or chainsaw loop sound runs; shoot starts a loop only while this
	/// is false.
	/// </summary>
	private bool loopSound;
     
    /// <summary>
    /// Only the BULLET_MACHINE slot is advanced, cycling from 0 to angle2.Length - 1, that is 0 to
    /// 3.
    /// </summary>
    private int[] bulletIndex = new int[10];
    private int[] angle = { 0, -5, -10, -20, -15, 0, 5, 10, 20, 10, 5 };
    private float[] angle2 = { 0, -3.5f, 0, 3.5f };
    /// <summary>
    /// Scaled time since the last shot, indexed by gun type id, so every type passed to shoot or
    /// fillBullet must be below 100.
    /// </summary>
    private float[] speedCount = new float[100];
    /// <summary>
    /// Type of the last gun that actually fired; setLoopSound uses it to choose which loop to stop.
    /// </summary>
    private int currType;
    /// <summary>
    /// Cached gun data, reloaded only when the requested type differs from its id.
    /// </summary>
    private Gun currGun;
    private Gun missileGun;
    private bool way = false;

    /// <summary>
    /// Charge effect created on first use under the plasma muzzle and shown while the plasma
    /// interval is still running.
    /// </summary>
    public GameObject plasmaCharge;
    /// <summary>
    /// Muzzle effect played by machine gun, bullet machine and shotgun shots; it must be assigned
    /// through setShootEff before any of them fires.
    /// </summary>
    private ParticleSystem shootEff;
    public BulletMn()
	{
	}

	/// <summary>
	/// The first call creates the shared instance; every later call returns that same object.
	/// </summary>
	public static BulletMn Instance()
	{
		if (instance == null)
		{
			instance = new BulletMn();
		}
		return instance;
	}


    private static float[] a1 = { 4, -4 };
    private static float[] a2 = { 5, 0, -5 };
    private static float[] a3 = { 7.5f, 2.75f, -2.75f, -7.5f };
    private static float[] a4 = { -15f, -7.5f, 0, 7.5f, 15f };
    private static float[] a5 = { -20f, -12f, -4f, 4f, 12f, 20f };
    /// <summary>
    /// Angle offsets in degrees for 2 to 6 simultaneous bullet-machine rounds, indexed by count
    /// minus 2; three rounds go out at 5, 0 and -5 degrees.
    /// </summary>
    private static float[][] angle3 = { a1, a2, a3, a4, a5 };

    /// <summary>
    /// lấy tốc độ bắn của gun
    /// </summary>
    private float getBulletSpeed(int type)
    {
        // The rate is the fire interval in scaled seconds that shoot compares its counter against,
        // not a projectile speed.
        return Gun.getGun(type).getRate();
    }

    public void fillBullet(int type)
    {
        // Primes the counter with a full interval so the next shoot call for this type fires at
        // once; if type is not the cached gun, shoot zeroes the counter on the switch and the
        // priming is lost.
        speedCount[type] = getBulletSpeed(type);
    }

    IEnumerator IStarMissle(Transform gun)
    {
        // Ten missiles, 0.05 s apart, each loaded as a new object rather than taken from the pool.
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.05f);

            GameObject b = Lib.loadGameObj(LoadResources.missle);
            b.GetComponent<Bullet>().setEnemySingleHit();
            b.GetComponent<Bullet>().setLife(10);
            b.transform.forward = gun.up;
            // Aims along the gun's up axis, then turns randomly around yaw and pitch; integer
            // Random.Range excludes its maximum, so offsets run from -45 to 44 degrees.
            b.transform.RotateAround(b.transform.position, b.transform.up, UnityEngine.Random.Range(-45, 45));
            b.transform.RotateAround(b.transform.position, b.transform.right, UnityEngine.Random.Range(-45, 45));
            b.transform.position = gun.position;
            b.name = "bullet";
            // Puts the missile and its first child on the Bullet layer.
            b.layer = LayerMask.NameToLayer("Bullet");
            b.transform.GetChild(0).gameObject.layer = b.layer;
            b.GetComponent<Bullet>().setType(Constant.MISSILE);
        }
    }



    /// <summary>
    /// Đạn tỏa ra phía trước.
    /// </summary>
    IEnumerator IStarAround(Transform gun)
    {
        // 100 steps 0.01 s apart, with two bullets per step.
        for (int i = 0; i < 100; i++)
        {

            yield return new WaitForSeconds(0.01f);

            for (int h = 0; h < 2; h++)
            {

                GameObject b = pool.getBulletPool(7);
                b.GetComponent<Bullet>().setEnemySingleHit();
                b.GetComponent<Bullet>().setLife(3f);
                b.GetComponent<Bullet>().setPool(true);
                b.GetComponent<Bullet>().setSpeed(40);
                b.transform.position = gun.position;
                b.transform.up = gun.up;
                // The angle advances 10 degrees per step and the second bullet sits 5 degrees past
                // the first: step 0 gives 0 and 5, step 1 gives 10 and 15, and step 99 gives 990
                // and 995, close to three full turns.
                b.transform.RotateAround(b.transform.position, b.transform.up, (10 * i) + (h * 5));
                b.GetComponent<Bullet>().setType(Bullet.AROUND_ME);
            }
        }
    }

    public void setLoopSound(bool s)
    {
       
        // Repeating the current value does nothing. Any change stops the loop of currType, and
        // passing false lets the next flamethrower or chainsaw shot start its loop again.
        if (loopSound == s)
            return;

        loopSound = s;
        if (currType == Constant.FLAMETHROWER)
        {
            Main.sound.StopSound(2);
        }
        if (currType == Constant.CHAINSAW)
        {
            Main.sound.StopSound(43);
            // Also stops the chainsaw effect from repeating; shoot turns looping back on when it
            // restarts the loop.
            Main.p.eff.GetComponentInChildren<ParticleSystem>().loop = false;
        }
    }
    /// <summary>
    /// Bắn 1 viên đạn MM
    /// </summary>
    private void shootOneBulletMachine(Transform gun, float angleRotate, int level, float speed, int damage)
    {

        GameObject b = pool.getBulletPool(Constant.BULLET_MACHINE);

        Bullet cs = b.GetComponent<Bullet>();
        cs.setEnemySingleHit();
        // Speed is multiplied by Main.scale() and life divided by it, so the travel distance stays
        // at speed × 0.4 whatever the scale.
        cs.setSpeed(speed * Main.scale());
        cs.setLife(0.4f / Main.scale());
        cs.setPool(true);
        b.transform.position = gun.position;
        b.transform.rotation = gun.rotation;
        // Starts the round 2 units behind the muzzle along its up axis, then turns it by
        // angleRotate around that same axis.
        b.transform.position -= b.transform.up.normalized * 2;
        b.transform.RotateAround(b.transform.position, b.transform.up, angleRotate);
        cs.setType(Constant.BULLET_MACHINE);
        cs.child.position = b.transform.position;
        cs.child.rotation = b.transform.rotation;
        cs.damage = damage;
        // Size grows by 0.05 per level: level 10 gives lastScale (1.8, 0.8, 0.8).
        float grow = level * 0.05f;
        cs.lastScale = new Vector3(1.3f + grow, 0.3f + grow, 0.3f + grow);
        effSpeed();
        shootEff.Play(true);
    }

    IEnumerator IMissile(Transform gun, int num)
    {
        // Fires num missiles 0.2 s apart from the missile mount and skips any step after the mount
        // has been destroyed.
        for (int i = 0; i < num; i++)
        {

            yield return new WaitForSeconds(0.2f);
            if (gun != null)
            {
                GameObject b = pool.getBulletPool(Constant.MISSILE);

                Bullet cs = b.GetComponent<Bullet>();
                cs.setEnemySingleHit();
                cs.setLife(10);
                b.transform.position = gun.transform.position;
                b.transform.forward = gun.up;
                b.transform.RotateAround(b.transform.position, b.transform.up, UnityEngine.Random.Range(-45, 45));
                b.transform.RotateAround(b.transform.position, b.transform.right, UnityEngine.Random.Range(-45, 45));
                cs.setType(Constant.MISSILE);
                // Damage comes from the cached missile gun, not from the gun being fired.
                cs.damage = missileGun.getDame();

                ParticleSystem[] children = cs.child.GetComponentsInChildren<ParticleSystem>();

                for (int e = 0; e < children.Length; e++)
                {
                    ParticleSystem.MainModule main = children[e].main;
                    // Only missiles before the last one get level-based start sizes; the last
                    // keeps whatever size its pooled particle systems carried from an earlier use.
                    if (i < (num - 1))
                    {
                        if (e == 0)
                        {
                            main.startSize = new ParticleSystem.MinMaxCurve(1.2f + 0.04f * missileGun.getLevel(), 3.24f + 0.188f * missileGun.getLevel());

                        }
                        if (e == 1)
                        {
                            main.startSize = new ParticleSystem.MinMaxCurve(0.12f + 0.004f * missileGun.getLevel(), 0.2f + 0.005f * missileGun.getLevel());
                        }
                    }

                    main.simulationSpeed = Main.scale();
                    // Turning looping off before Stop and back on after Play restarts each trail
                    // from its first particle, and the trail keeps looping in flight.
                    children[e].loop = false;
                    children[e].Stop();
                    children[e].Play();
                    children[e].loop = true;
                }

                Main.sound.PlaySound(31);
            }
        }
    }

    public void effSpeed()
    {
        // GetComponentsInChildren includes shootEff itself, so the whole effect runs at
        // Main.scale() speed.
        ParticleSystem[] children = shootEff.GetComponentsInChildren<ParticleSystem>();

        for (int e = 0; e < children.Length; e++)
        {
            ParticleSystem.MainModule main = children[e].main;
            main.simulationSpeed = Main.scale();
        }
    }
    public void setShootEff(Transform effG)
    {
        // shootEff is the ParticleSystem on effG itself, not one of its children.
        this.shootEff = effG.GetComponent<ParticleSystem>();
    }
    /// <summary>
    /// Bắn
    /// </summary>
    public void shoot(int type, Transform gun, Pooling p)
    {

        if (Main.p == null)
        {
            return;
        }

        pool = p;

        if (currGun == null || currGun.getID() != type)
        {
            currGun = Gun.getGun(type);
            // A newly selected gun starts with an empty counter, so it waits one full interval
            // before its first shot; missileGun is reloaded on the same switch.
            speedCount[type] = 0;

            missileGun = Gun.getGun(Constant.MISSILE);
        }
        // For the machine gun the muzzle effect must come from the gun's first child, because the
        // machine-gun branch below plays shootEff.
        if (type == Constant.MACHINE_GUN)
        {
            setShootEff(gun.GetChild(0));
           
        }



        // The auxiliary missile volley runs on its own timer alongside any gun except the machine
        // gun. It only starts while the player is alive and the missile mount is active.
        if (Player.gunUnlock >= 3 && type != Constant.MACHINE_GUN)
        {

            float deltaTime = Time.deltaTime * Main.scale();
            // The missile slot fires once it exceeds the missile rate. It is reset even when the
            // volley is skipped for a dead player or a hidden mount, so with rate 3 a volley is
            // tried about every 3 scaled seconds of firing.
            speedCount[Constant.MISSILE] += deltaTime;

            if (speedCount[Constant.MISSILE] > missileGun.getRate())
            {
                if (Main.p != null && Main.p.getMissile() != null && Main.p.getMissile().gameObject.activeSelf && Main.p.getHp() > 0)
                {
                    Main.getInstance().StartCoroutine(IMissile(Main.p.getMissile(), missileGun.getNum()));
                }
                speedCount[Constant.MISSILE] = 0;
            }

        }



        // After a shot the counter is set to 0 rather than reduced, so leftover time is dropped.
        // With interval 0.1 and 0.016 added per call, the counter reaches 0.112 on the seventh
        // call, so a shot fires every seventh call.
        float d = Time.deltaTime * Main.scale();
        speedCount[type] += d;
        float timeCheck = currGun.getRate();
        // The flamethrower interval never goes below 0.02 scaled seconds.
        if (currGun.getID() == Constant.FLAMETHROWER && timeCheck < 0.02f)
        {
            timeCheck = 0.02f;
        }
        if (speedCount[type] < timeCheck)
        {
            if (currGun.getID() == Constant.PLASMA_GUN)
            {
                // Created once, parented to the muzzle at its local origin and hidden until a
                // charge starts.
                if (plasmaCharge == null)
                {
                    plasmaCharge = Lib.loadGameObj(LoadResources.plasmaCharge);
                    plasmaCharge.transform.SetParent(gun);
                    plasmaCharge.transform.localPosition = Vector3.zero;



                    plasmaCharge.gameObject.SetActive(false);
                }
                // Shown once per charge cycle: the firing branch hides it, so the next wait shows
                // it again with level-scaled sizes and the charge sound.
                if (!plasmaCharge.gameObject.activeSelf)
                {
                    plasmaCharge.gameObject.SetActive(true);
                    ParticleSystem[] children = plasmaCharge.GetComponentsInChildren<ParticleSystem>();

                    for (int e = 0; e < children.Length; e++)
                    {
                        ParticleSystem.MainModule main = children[e].main;
                        if (e == 0)
                        {
                            // At level 5 the maximum start sizes of the first three systems are
                            // 20, 9.75 and 7.5.
                            main.startSize = new ParticleSystem.MinMaxCurve(0, 10 + currGun.getLevel() * 2);
                        }
                        if (e == 1)
                        {
                            main.startSize = new ParticleSystem.MinMaxCurve(0, 6 + currGun.getLevel() * 0.75f);
                        }
                        if (e == 2)
                        {
                            main.startSize = new ParticleSystem.MinMaxCurve(0, 6 + currGun.getLevel() * 0.3f);
                        }
                        main.simulationSpeed = Main.scale();
                    }

                    Main.sound.PlaySound(56);
                }

            }
            return;
        }
        speedCount[type] = 0;
        // Recorded so that setLoopSound knows which loop belongs to the gun now firing.
        currType = type;

        if (type == Constant.CHAINSAW)
        {
            // The loop sound and the chainsaw effect start only on the first chainsaw shot after
            // loopSound was cleared.
            if (!loopSound)
            {
                loopSound = true;
                Main.sound.PlayerLoopingSound(43);
                Main.p.eff.GetComponentInChildren<ParticleSystem>().loop = true;
                Main.p.eff.GetComponentInChildren<ParticleSystem>().Play();
            }
            for (int i = 0; i < 5; i++)
            {
                // The five rays share one direction, from the chainsaw's parent toward the
                // chainsaw, lifted 3 units along up. d1 shifts each origin along forward by -1,
                // -0.75, -0.5, -0.25 and 0.
                Vector3 d1 = -Main.p.chainsaw.forward.normalized + Main.p.chainsaw.forward.normalized * 0.25f * i;
                Vector3 v1 = Main.p.chainsaw.parent.position + Main.p.chainsaw.up.normalized * 3 + d1;
                Vector3 v2 = Main.p.chainsaw.position + Main.p.chainsaw.up.normalized * 3 + d1;
                Ray ray = new Ray(v1, v2 - v1);

                // Each ray is 10 units long and tests only the enemy layer mask.
                RaycastHit[] r = Physics.RaycastAll(ray, 10, NormalWalker.layerEnemy);


                if (r != null)
                {

                    for (int j = 0; j < r.Length; j++)
                    {
                        // The Enemy is looked up on the hit's parents first, then through the
                        // LinkParent on the hit's root.
                        Enemy m = r[j].transform.GetComponentInParent<Enemy>();

                        if (m == null)
                        {
                            m = r[j].transform.root.GetComponent<LinkParent>().parent.GetComponent<Enemy>();
                        }

                        if (m != null)
                        {
                            // Bosses take a tenth of the gun damage.
                            if (!m.isBoss)
                            {
                                m.hitHpByChainsaw(currGun.getDame(), r[j].point, Main.p.child.rotation);

                            }
                            else
                            {
                                m.hitHpByChainsaw(currGun.getDame() / 10, r[j].point, Main.p.child.rotation);
                            }

                            Main.p.eff2.transform.position = r[j].point;
                            Main.p.eff2.GetComponentInChildren<ParticleSystem>().Play();
                            // Only the first enemy in each ray's hit array is damaged. RaycastAll
                            // returns hits in no guaranteed order, so that enemy is not always the
                            // nearest. One shot deals up to five hits, possibly all to the same
                            // enemy.
                            break;
                        }
                    }
                }
            }

        }
        if (type == Constant.MACHINE_GUN)
        {
            // Two rounds per shot from pool slot 18, each turned randomly from -15 to 14 degrees
            // around the muzzle's up axis; speed and life here are not adjusted by Main.scale().
            for (int k = 0; k < 2; k++)
            {
                GameObject b = pool.getBulletPool(18);

                b.transform.position = gun.position;
                b.GetComponent<Bullet>().child.position = b.transform.position;
                b.GetComponent<Bullet>().setEnemySingleHit();
                b.GetComponent<Bullet>().setSpeed(currGun.getSpeed());
                b.GetComponent<Bullet>().setLife(0.5f);
                b.GetComponent<Bullet>().setPool(true);
                b.transform.rotation = gun.rotation;
                b.transform.RotateAround(b.transform.position, b.transform.up, UnityEngine.Random.Range(-15, 15));
                b.GetComponent<Bullet>().child.rotation = b.transform.rotation;
                b.GetComponent<Bullet>().lastScale = new Vector3(1.5f, 0.5f, 0.5f);
                b.GetComponent<Bullet>().setType(Bullet.MACHINE_GUN);
            }
            effSpeed();
            shootEff.Play(true);

            Main.sound.PlaySound(0);
        }
        if (type == Constant.PLASMA_GUN)
        {
            // Firing hides the charge, so the next wait shows it again.
            if (plasmaCharge != null)
            {
                plasmaCharge.gameObject.SetActive(false);
            }
            GameObject b = pool.getBulletPool(25);
            Bullet cs = b.GetComponent<Bullet>();
            cs.setEnemySingleHit();
            cs.setMultiTarget(0.05f);
            cs.setSpeed(currGun.getSpeed() * Main.scale());
            // Life is (2 + level × 0.2) / scale: level 5 gives 3 s at scale 1 and 1.5 s at scale
            // 2.
            cs.setLife((2 + currGun.getLevel() * 0.2f) / Main.scale());
            cs.setPool(true);
            cs.transform.position = gun.transform.position;
            cs.transform.rotation = gun.rotation;
            cs.child.transform.position = cs.transform.position;
            cs.child.transform.rotation = cs.transform.rotation;

            Main.sound.PlaySound(44);

            GameObject eff = pool.getEffectPool(10);
            eff.transform.position = gun.position;
            cs.setType(Bullet.BULLET_PLASMA_ME);
            // Width grows by 0.1 per level from 3.5.
            cs.setW(3.5f + currGun.getLevel() * 0.1f);

            ParticleSystem[] children = cs.child.GetComponentsInChildren<ParticleSystem>();

            for (int e = 0; e < children.Length; e++)
            {
                ParticleSystem.MainModule main = children[e].main;

                if (e == 0)
                {

                    // The first system gets a fixed size (min equals max) of 5 + 0.5 per level,
                    // for example 7.5 at level 5.
                    main.startSize = new ParticleSystem.MinMaxCurve(5f + 0.5f * currGun.getLevel(), 5f + 0.5f * currGun.getLevel());

                }
            }


            cs.damage = currGun.getDame();

            // Main.timeShot receives the gun's interval after each plasma or shotgun shot.
            Main.timeShot = getBulletSpeed(type);
        }

        if (type == Constant.BULLET_MACHINE)
        {
            
            // One more round every ten levels, with exact multiples of ten counting toward the
            // lower band. Level 0 gives 0, which is raised to 1; levels 1–10 give 1, 11–20 give 2
            // and 21–30 give 3. angle3 covers counts 2 to 6, that is levels up to 60.
            int num = 1 + (currGun.getLevel() % 10 == 0 ? currGun.getLevel() / 10 - 1 : currGun.getLevel() / 10);
            if (num < 1)
            {
                num = 1;
            }
            for (int j = 0; j < num; j++)
            {

                float angleRotate = 0;

                if (num > 1)
                {
                    angleRotate = angle3[num - 2][j];
                }
                // With several rounds, one fixed index carries the partial level L % 10, raised to
                // 10 when L is a nonzero multiple of ten, and every other round gets 10. At L = 25
                // there are three rounds: those at 5 and -5 degrees get level 10 and the centre
                // round gets level 5.
                int level = currGun.getLevel() % 10;
                if (num == 3)
                {
                    if (j != 1)
                    {
                        level = 10;
                    }
                    else if (currGun.getLevel() != 0 && currGun.getLevel() % 10 == 0)
                    {
                        level = 10;
                    }
                }
                if (num == 2 )
                {
                    if(j == 0)
                    {
                        level = 10;
                    }
                    else if (currGun.getLevel() != 0 && currGun.getLevel() % 10 == 0)
                    {
                        level = 10;
                    }
                }
                if (num == 4 || num == 5 || num == 6)
                {
                    if (j != 2)
                    {
                        level = 10;
                    }
                    else if (currGun.getLevel() != 0 && currGun.getLevel() % 10 == 0)
                    {
                        level = 10;
                    }
                }
                if (num == 1)
                {
                    // A lone round uses the full gun level, for example 7.
                    level = currGun.getLevel();
                }
                int speed = currGun.getSpeed() + level * 4;
                // At L = 25 a side round deals 10 + 30 + 2 × 5 = 50 damage and the centre round
                // deals 10 + 15 + 10 = 35.
                int damage = 10 + level * 3 + (currGun.getLevel() / 10) * 5;
                if (num == 1)
                {
                    // For a lone round only the drawn size is raised by 5 levels, after speed and
                    // damage are computed: level 7 is drawn with grow 0.6, giving lastScale (1.9,
                    // 0.9, 0.9).
                    level += 5;
                }
                shootOneBulletMachine(gun, angleRotate, level, speed, damage);
            }
            // Advances and wraps the BULLET_MACHINE cycle index after every volley.
            bulletIndex[Constant.BULLET_MACHINE]++;
            if (bulletIndex[Constant.BULLET_MACHINE] > angle2.Length - 1)
            {
                bulletIndex[Constant.BULLET_MACHINE] = 0;
            }

            Main.sound.PlaySound(0);
        }



        if (type == Constant.FLAMETHROWER)
        {
            GameObject b = pool.getBulletPool(1);

            b.transform.position = gun.position;
            b.transform.rotation = gun.rotation;

            Bullet cs = b.GetComponent<Bullet>();
            cs.child.transform.rotation = b.transform.rotation;
            cs.child.transform.position = b.transform.position;
            cs.setEnemySingleHit();
            cs.setSpeed(currGun.getSpeed() * Main.scale());
            cs.setLife(0.8f / Main.scale());
            // Width is 1 + (level + 1) × 0.1, so level 4 gives 1.5.
            cs.setW(1 + (currGun.getLevel() + 1) * 0.1f);
            cs.setPool(true);

            ParticleSystem childp = cs.child.GetComponentInChildren<ParticleSystem>();

            ParticleSystem.MainModule main = childp.main;
            main.simulationSpeed = Main.scale();
            // Start size is random between 1.5 + 0.4 × level and 8 + 0.5 × (level + 1); level 4
            // gives 3.1 to 10.5.
            main.startSize = new ParticleSystem.MinMaxCurve(1.5f + currGun.getLevel() * 0.4f, 8f + (currGun.getLevel() + 1) * 0.5f);

            cs.setType(Bullet.FLAME_ME);

            cs.damage = Gun.getGun(Constant.FLAMETHROWER).getDame();
            // Loop sound 2 starts once and keeps playing until setLoopSound changes the flag.
            if (!loopSound)
            {
                loopSound = true;
                Main.sound.PlayerLoopingSound(2);
            }
        }
        if (type == Constant.MISSILE)
        {
            // A single missile with life 6, aimed along the gun's up axis with random yaw and
            // pitch.
            GameObject b = pool.getBulletPool(Constant.MISSILE);

            Bullet cs = b.GetComponent<Bullet>();
            cs.setEnemySingleHit();
            cs.setLife(6);
            b.transform.position = gun.transform.position;
            b.transform.forward = gun.up;
            b.transform.RotateAround(b.transform.position, b.transform.up, UnityEngine.Random.Range(-45, 45));

            b.transform.RotateAround(b.transform.position, b.transform.right, UnityEngine.Random.Range(-45, 45));
            cs.setType(Constant.MISSILE);
        }
        if (type == Constant.SHOTGUN)
        {
            for (int j = 0; j < currGun.getNum(); j++)
            {
                GameObject bulletObj = pool.getBulletPool(6);

                Bullet cs = bulletObj.GetComponent<Bullet>();

                cs.setEnemySingleHit();
                // A random 0.15–0.2 s plus 0.01 s for each full three levels, using integer
                // division. Only the level bonus is divided by Main.scale(): level 7 adds 0.02 at
                // scale 1.
                cs.setLife(UnityEngine.Random.Range(0.15f, 0.2f) + currGun.getLevel() / 3 * 0.01f / Main.scale());
                cs.setSpeed(currGun.getSpeed() * Main.scale());
                cs.setPool(true);



                bulletObj.transform.position = gun.position;
                bulletObj.transform.rotation = gun.rotation;
                bulletObj.transform.position -= bulletObj.transform.up.normalized * 2;
                bulletObj.name = "bullet";
                bulletObj.layer = LayerMask.NameToLayer("Bullet");
                // Pellet j turns by -spread / 2 + j × spread / num across a fan of 70 + level
                // degrees; level 0 with 5 pellets gives -35, -21, -7, 7 and 21.
                float spread = 70 + currGun.getLevel();

                bulletObj.transform.RotateAround(bulletObj.transform.position, bulletObj.transform.up, -spread / 2 + j * (spread / currGun.getNum()));

                cs.child.rotation = bulletObj.transform.rotation;

                cs.child.position = bulletObj.transform.position;

                // Pellet size grows by 1 per ten levels on every axis, using integer division:
                // level 25 gives (6, 3, 6).
                cs.lastScale = new Vector3(4 + currGun.getLevel() / 10, 1 + currGun.getLevel() / 10, 4 + currGun.getLevel() / 10);
                bulletObj.GetComponent<Bullet>().setType(Bullet.SHOTGUN_ME);

                cs.damage = currGun.getDame();
            }
            
            effSpeed();
            shootEff.Play(true);
            Main.timeShot = getBulletSpeed(type);
            Main.sound.PlaySound(Constant.SHOTGUN);

        }
    }





}
