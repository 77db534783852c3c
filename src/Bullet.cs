/*
 * Drives every kind of projectile, beam and area effect in the game from one component, where the
 * integer type given to setType picks both the starting values and the per-frame routine. Awake
 * caches the particle systems and the child's target scale, setType resets shared timers and
 * applies type-specific settings, and Update then grows the child's first child to its target
 * scale and hands the frame to the routine for the current type. Those routines move the object,
 * raycast along its path and end it through explode, which shows the explode effect via IExplode
 * and then calls destroy. destroy either deactivates a pooled instance or destroys an unpooled
 * one, so setType has to run again before a pooled instance is reused.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Bullet : NormalWalker
{
	private void Awake()
	{
		// Cached once. STORM's setup and updateStorm index this array directly, and updateStorm
		// reads element 0, so a storm prefab needs at least one ParticleSystem under it.
		this.particle = base.GetComponentsInChildren<ParticleSystem>();
		this.init();
		this.setExplodeHit(true);
		// The scale of the child's first child is recorded as the size to grow back to. A zero
		// vector here turns off the grow-in step in Update, because Update skips objects whose
		// lastScale is zero.
		if (this.child.childCount > 0)
		{
			this.lastScale = this.child.GetChild(0).transform.localScale;
		}
		else
		{
			this.lastScale = Vector3.zero;
		}
	}

	public int getType()
	{
		return this.type;
	}

	private void Start()
	{
	}

	/// <summary>
	/// Only BULLET_PLASMA_ME reacts. It moves effect 13 from Main.p's pool to pos and plays sound
	/// 62, and every other type ignores the call.
	/// </summary>
	public void runExplodeEff(Vector3 pos)
	{
		if (this.type == BULLET_PLASMA_ME)
		{
			GameObject effectPool = Main.p.getPool().getEffectPool(13);
			effectPool.transform.position = pos;
			Main.sound.PlaySound(62);
		}
	}

	public GameObject getExplodeEff()
	{
		return this.explodeEff;
	}

	/// <summary>
	/// An id of -1 keeps the current effect and explodeID. Any other id loads a fresh instance from
	/// LoadResources.explode, starts it hidden and records the id, which IExplode later uses to
	/// pick the parent for the effect.
	/// </summary>
	public void setExplodeEff(int id)
	{
		if (id == -1)
		{
			return;
		}
		this.explodeEff = Lib.loadGameObj(LoadResources.explode[id]);
		this.explodeEff.SetActive(false);
		this.explodeID = id;
	}

	/// <summary>
	/// Every call first resets the life timer, the action timer, the scale timer, damage (to 1) and
	/// isMine, so values left from an earlier type do not carry over. The switch then sets only
	/// what differs for the new type.
	/// </summary>
	public void setType(int t)
	{
		this.type = t;
		this.tLive = 0f;
		this.timeAction = 0f;
		this.damage = 1;
		this.timeRunScale = 0f;
		this.isMine = false;
		switch (t)
		{
		case BASIC_ME:
			this.isMine = true;
			// Shrinking the first grandchild to zero lets Update grow it back to lastScale at
			// timeScale units per second, scaled by Main.scale() because isMine is set.
			this.child.GetChild(0).transform.localScale = Vector3.zero;
			this.timeScale = 30f;
			this.moveChildSpeed = 500f;
			break;
		case FLAME_ME:
			this.isMine = true;
			this.setMultiTarget(0.05f);
			break;
		case MISSILE_ME:
			this.isMine = true;
			this.timeHomming = 0f;
			this.isFollow = false;
			this.haveTarget = false;
			this.isHomming = false;
			// The visible child starts at the root's position. updateMissile then lets it trail
			// behind the root instead of snapping to it.
			this.child.transform.position = base.transform.position;
			break;
		case SHOTGUN_ME:
			this.isMine = true;
			this.child.GetChild(0).localScale = Vector3.zero;
			this.rotateChildSpeed = 25f;
			this.moveChildSpeed = 500f;
			this.timeScale = 50f;
			break;
		case BULLET_TREE:
			base.transform.localScale = Vector3.one;
			// For this type lastScale is taken from the root, which was just set to one. Update
			// then grows the child's first child toward that unit scale at 100 per second.
			this.lastScale = base.transform.localScale;
			this.timeScale = 100f;
			break;
		case LASER_MONSTER:
			this.damage = 10;
			this.timeLazerHit = 0f;
			// updateLazerMonster shrinks this width by 2 per second during the last second of
			// life, so starting at 2 it reaches zero as that second ends.
			base.GetComponent<LineRenderer>().widthMultiplier = 2f;
			break;
		case BOMB_THROW:
		case BOMB_THROW_ME:
			// Both bomb kinds share this setup. Only the BOMB_THROW_ME variant is marked as the
			// player's own, which makes Update scale its grow-in by Main.scale().
			if (t == BOMB_THROW_ME)
			{
				this.isMine = true;
			}
			this.isHomming = false;
			this.timeHomming = 0f;
			this.damage = 20;
			this.child.transform.position = base.transform.position;
			this.child.transform.rotation = base.transform.rotation;
			this.child.transform.localScale = Vector3.one;
			break;
		case LASERBOSS_BULLET1:
			this.damage = 1;
			break;
		case LASERBOSS_BULLET2:
			this.damage = 2;
			break;
		case ROCK_ROLL:
			this.damage = 100;
			this.timeHomming = 0f;
			this.isHomming = false;
			this.timeAction = 0f;
			// The starting roll speed. updateRockRoll lowers it by one unit per second until
			// homing starts and raises it afterwards.
			this.deltaRoll = 20f;
			break;
		case ROCK_BOSS:
			break;
		case MACHINE_GUN:
			this.child.GetChild(0).transform.localScale = Vector3.zero;
			this.damage = 400;
			this.moveChildSpeed = 500f;
			this.timeScale = 30f;
			break;
		case WEB:
			this.damage = 0;
			break;
		case CACTUS_BULLET:
			this.damage = 1;
			this.setIn2Layer();
			break;
		case STORM:
			this.setSpeed(10f);
			this.setLife(1000f);
			this.setExplodeHit(false);
			// Each particle system starts capped at one particle. updateStorm raises the cap over
			// time, and the child's BoxCollider stays off until a cap reaches 50.
			for (int i = 0; i < this.particle.Length; i++)
			{
				this.particle[i].maxParticles = 1;
			}
			this.child.GetComponentInChildren<BoxCollider>().enabled = false;
			base.GetComponent<AudioSource>().Play();
			this.damage = 10;
			this.passWall = true;
			this.moveChildSpeed = 10f;
			this.rotateChildSpeed = 0.5f;
			break;
		case DARK_SMOKE:
			break;
		case BULLET_PLASMA_ME:
			this.isMine = true;
			this.damage = 500;
			this.rotateChildSpeed = 10f;
			this.moveChildSpeed = 500f;
			break;
		case ENERGY_EXPLODE:
			this.timeAction = 0f;
			// Damage is read from item 3's value at the moment the type is set, so a later change
			// to the item does not affect a live instance.
			this.damage = (int)Item.getItem(3).getValue();
			break;
		}
	}

	public void setTo(Vector3 vT)
	{
		this.vBulletTo = vT;
	}

	private void updateEnergyExplode()
	{
		// This timer resets to zero when it expires, unlike in most other routines.
		this.tLive += Time.deltaTime;
		if (this.tLive > this.secondLive)
		{
			this.tLive = 0f;
			this.destroy();
		}
		this.timeAction += Time.deltaTime;
		// When timeAction passes 3.5 seconds, the splash, slow motion and shake fire once. Setting
		// timeAction to -1000 keeps them from firing again, since the timer would need more than
		// 1000 more seconds to pass the threshold.
		if (this.timeAction > 3.5f)
		{
			Main.getInstance().getCanvas().transform.Find("Splash").GetComponent<SplashColor>().splash();
			Main.getInstance().setSlowMotion();
			this.timeAction = -1000f;
			Main.shaking = 1f;
		}
		// When Main.p is missing or its hp is zero or less, the effect stops following. The life
		// timer above still runs, so the effect still expires.
		if (Main.p == null || Main.p.getHp() <= 0)
		{
			return;
		}
		base.transform.position = Main.p.child.position;
		base.transform.rotation = Main.p.child.rotation;
		// The child sits 2 units along the root's up axis, so it stays above the followed object
		// as that object turns.
		this.child.transform.position = base.transform.position + base.transform.up * 2f;
		this.child.transform.rotation = base.transform.rotation;
	}

	private void updateDarkSmoke()
	{
		this.tLive += Time.deltaTime;
		if (this.tLive > this.secondLive)
		{
			this.destroy();
		}
		// Drifts one unit per second along its own up axis until secondLive runs out.
		base.transform.position += base.transform.up * Time.deltaTime;
		this.child.transform.position = base.transform.position;
	}

	private void updateStorm()
	{
		this.updateMoveToDirection(base.transform.forward);
		if (Main.p == null || Main.p.getHp() <= 0)
		{
			return;
		}
		// The turning only happens when the speed is exactly 15. setType's STORM case sets the
		// speed to 10, so this rotation needs a speed set elsewhere.
		if (this.getSpeed() == 15f)
		{
			base.transform.Rotate(0f, 15f * Time.deltaTime, 0f);
			this.child.transform.Rotate(0f, 15f * Time.deltaTime, 0f);
		}
		// Every 0.1 s each particle system's cap goes up by one, until element 0's cap equals
		// maxParticle. Starting from 1, the cap reaches 50 after 49 steps, about 4.9 seconds, and
		// that is when the collider is enabled.
		if (this.particle != null && this.particle[0].maxParticles != this.maxParticle)
		{
			this.timeAction += Time.deltaTime;
			if (this.timeAction > 0.1f)
			{
				this.timeAction = 0f;
				for (int i = 0; i < this.particle.Length; i++)
				{
					this.particle[i].maxParticles++;
					if (this.particle[i].maxParticles >= 50)
					{
						this.child.GetComponentInChildren<BoxCollider>().enabled = true;
					}
				}
			}
		}
		// A ray of up to 25 units is cast from 20 units above Main.p down toward it, with layer
		// mask 32. While it hits, the shake is held at 0.2 and damage is dealt every 0.25 s. For
		// example, with Main.difficult = 2, each hit deals 40 + 2*10 = 60.
		Vector3 from = Main.p.transform.position + Main.p.transform.up * 20f;
		Vector3 to = Main.p.transform.position;
		Ray ray = new Ray(from, to - from);
		if (Physics.Raycast(ray, 25f, 32))
		{
			this.timeHit += Time.deltaTime;
			Main.shaking = 0.2f;
			if (this.timeHit > 0.25f)
			{
				Main.p.hitHp(40 + Main.difficult * 10, Main.p.transform.position, Main.p.transform.rotation);
				this.timeHit = 0f;
			}
		}
	}

	private void updateWeb()
	{
		// Moves toward vBulletTo at 50 units per second and snaps to it once within 0.1, so the
		// object rests exactly on the target point.
		if (Vector3.Distance(base.transform.position, this.vBulletTo) > 0.1f)
		{
			base.transform.position = Vector3.MoveTowards(base.transform.position, this.vBulletTo, 50f * Time.deltaTime);
		}
		else
		{
			base.transform.position = this.vBulletTo;
		}
	}

	private void updateRockBoss()
	{
		// Flies in a straight line toward vBulletTo at 40 units per second while the child spins
		// about its x axis at getSpeed() degrees per second.
		Vector3 normalized = (this.vBulletTo - base.transform.position).normalized;
		this.child.transform.Rotate(this.getSpeed() * Time.deltaTime, 0f, 0f);
		base.transform.position += normalized * 40f * Time.deltaTime;
		Vector3 from = base.transform.position;
		Vector3 to = this.vBulletTo;
		Ray ray = new Ray(from, to - from);
		// A 0.5-unit ray toward the target that hits a planet-layer surface ends the flight there.
		// Main.p takes damage and is pushed back if within 8 units, and enemies within 8 units
		// take the same damage.
		if (Physics.Raycast(ray, out this.hit, 0.5f, NormalWalker.layerPlanet))
		{
			Main.shaking = 0.5f;
			this.explodeEff.transform.up = this.hit.normal;
			this.explode();
			if (Vector3.Distance(base.transform.position, Main.p.transform.position) <= 8f)
			{
				Main.getInstance().moveBack(base.transform.position - Main.p.transform.position, 0.8f);
				Main.p.hitHp(this.damage, Main.p.transform.position, Main.p.transform.rotation);
			}
			Enemy.hitAllEnemyInDistance(base.transform.position, 8f, this.damage, true);
			return;
		}
		// When the rock reaches its target without hitting a surface, it casts up to 10 units
		// toward the world origin to find the ground. The blast from there hits enemies in a wider
		// radius of 17 for triple damage, while the check on Main.p stays at 8 units.
		if (Vector3.Distance(base.transform.position, this.vBulletTo) <= 0.5f)
		{
			from = base.transform.position;
			to = Vector3.zero;
			ray = new Ray(from, to - from);
			if (Physics.Raycast(ray, out this.hit, 10f, NormalWalker.layerPlanet))
			{
				Main.shaking = 0.5f;
				this.explodeEff.transform.up = this.hit.normal;
				this.explode();
				if (Vector3.Distance(base.transform.position, Main.p.transform.position) <= 8f)
				{
					Main.getInstance().moveBack(base.transform.position - Main.p.transform.position, 0.8f);
					Main.p.hitHp(this.damage, Main.p.transform.position, Main.p.transform.rotation);
				}
				Enemy.hitAllEnemyInDistance(base.transform.position, 17f, this.damage * 3, true);
			}
		}
	}

	private void updateRockRoll()
	{
		// The rock moves forward at deltaRoll units per second. Before homing it tumbles at
		// rockRotateSpeed degrees per second about x and slows by one unit per second, and after
		// maxTimeComing (1.2 s) it starts speeding up again.
		base.transform.position += base.transform.forward * Time.deltaTime * this.deltaRoll;
		if (!this.isHomming)
		{
			this.deltaRoll -= Time.deltaTime;
			base.transform.Rotate(new Vector3(this.rockRotateSpeed * Time.deltaTime, 0f, 0f));
			this.timeHomming += Time.deltaTime;
			if (this.timeHomming > this.maxTimeComing)
			{
				this.isHomming = true;
			}
		}
		else
		{
			this.deltaRoll += Time.deltaTime;
		}
		this.timeAction += Time.deltaTime;
		// A rock that goes 3 seconds without bouncing explodes. A bounce below resets this timer,
		// so a rock that keeps bouncing lasts until tLive passes secondLive.
		if (this.timeAction > 3f)
		{
			this.timeAction = 0f;
			this.explode();
			return;
		}
		this.child.transform.position = base.transform.position;
		this.child.transform.rotation = base.transform.rotation;
		LayerMask layerMask = NormalWalker.layerPlayer | NormalWalker.layerPlanet | NormalWalker.layerWall;
		Ray ray = new Ray(base.transform.position, base.transform.forward);
		if (Physics.Raycast(ray, out this.hit, 1f, layerMask))
		{
			// A hit on layer 9 damages Main.p at a point 3 units above it, pushes it back along
			// its own forward and ends the rock. A hit on layer 12, 16 or 20 just ends the rock.
			if (this.hit.transform.gameObject.layer == 9)
			{
				Main.p.hitHp(this.damage, Main.p.transform.position + Main.p.transform.up * 3f, Main.p.transform.rotation);
				Main.getInstance().moveBack(Main.p.transform.forward, 0.5f);
				Main.sound.PlaySound(4);
				this.explode();
				return;
			}
			if (this.hit.transform.gameObject.layer == 12 || this.hit.transform.gameObject.layer == 16 || this.hit.transform.gameObject.layer == 20)
			{
				this.explode();
				return;
			}
			this.timeAction = 0f;
			// On any other surface the rock bounces. The first rotation tips its up axis onto its
			// forward, and the second turns forward onto the surface normal. Homming and the roll
			// speed then reset to rockRollSpeed, so the tumble-and-slow phase starts over.
			base.transform.rotation = Quaternion.FromToRotation(base.transform.up, base.transform.forward) * base.transform.rotation;
			base.transform.rotation = Quaternion.FromToRotation(base.transform.forward, this.hit.normal) * base.transform.rotation;
			this.isHomming = false;
			this.timeHomming = 0f;
			this.deltaRoll = this.rockRollSpeed;
			if (Main.inPlayerRange(base.gameObject))
			{
				Main.sound.PlaySound(35);
			}
		}
		this.tLive += Time.deltaTime;
		if (this.tLive > this.secondLive)
		{
			this.explode();
		}
	}

	public Transform findTarget()
	{
		if (Main.p == null)
		{
			return null;
		}
		// Returns the nearest enemy within 15 units from Main.pool. If Main.p is null it returns
		// null, and updateMissile then keeps flying without a target.
		return Main.pool.getNearestEnemy(15f);
	}

	private void Update()
	{
		try
		{
			// Grows the child's first child toward lastScale at timeScale units per second,
			// multiplied by Main.scale() for the player's own types. After 0.5 s it snaps to full
			// size in any case. For example, with timeScale 30 and a lastScale of (1,1,1), whose
			// length is about 1.73, growing from zero takes about 0.058 s.
			if (this.lastScale != Vector3.zero && this.child.GetChild(0).localScale != this.lastScale)
			{
				this.child.GetChild(0).localScale = Vector3.MoveTowards(this.child.GetChild(0).localScale, this.lastScale, Time.deltaTime * this.timeScale * ((!this.isMine) ? 1f : Main.scale()));
				this.timeRunScale += Time.deltaTime;
				if (this.timeRunScale > 0.5f)
				{
					this.timeRunScale = 0f;
					this.child.GetChild(0).localScale = this.lastScale;
				}
			}
			// notUpdate skips only the movement switch below. The grow-in above still runs.
			if (!this.notUpdate)
			{
				switch (this.type)
				{
				// Straight-flying types move along their forward through the base walker and
				// explode when secondLive runs out. A type with no case here, such as CHAINSAW,
				// gets no per-frame movement from this switch.
				case BASIC_ME:
				case FLAME_ME:
				case SHOTGUN_ME:
				case AROUND_ME:
				case ELECTRIC_ME:
				case BULLET_TREE:
				case BULLET_PLASMA:
				case MACHINE_GUN:
				case CACTUS_BULLET:
				case BULLET_PLASMA_ME:
					this.updateMoveToDirection(base.transform.forward);
					this.tLive += Time.deltaTime;
					if (this.tLive > this.secondLive)
					{
						this.explode();
					}
					break;
				case MISSILE_ME:
					this.updateMissile();
					this.tLive += Time.deltaTime;
					if (this.tLive > this.secondLive)
					{
						this.explode();
					}
					break;
				case LASER_MONSTER:
					this.updateLazerMonster();
					break;
				case BOMB_THROW:
					this.updateCurved2();
					break;
				// This type calls destroy rather than explode when it times out, so no explode
				// effect is shown at the end of its life.
				case LASERBOSS_BULLET1:
					this.updateLazerBossBullet1();
					this.tLive += Time.deltaTime;
					if (this.tLive > this.secondLive)
					{
						this.destroy();
					}
					break;
				case LASERBOSS_BULLET2:
					this.updateLazerBossBullet2();
					break;
				case ROCK_ROLL:
					this.updateRockRoll();
					break;
				case ROCK_BOSS:
					this.updateRockBoss();
					break;
				case WEB:
					this.updateWeb();
					break;
				case STORM:
					this.updateStorm();
					break;
				case DARK_SMOKE:
					this.updateDarkSmoke();
					break;
				case BOMB_THROW_ME:
					this.updateCurved();
					break;
				case ENERGY_EXPLODE:
					this.updateEnergyExplode();
					break;
				}
			}
		}
		catch
		{
		}
	}

	public void updateLazerBossBullet2()
	{
		if (Main.p == null)
		{
			return;
		}
		if (Main.p.transform == null)
		{
			this.explode();
			return;
		}
		// Flies at 25 units per second and starts homing after 0.3 s. From then on, each frame it
		// turns toward Main.p by a Lerp factor of 6*deltaTime.
		if (!this.isFollow)
		{
			base.transform.position += base.transform.forward * Time.deltaTime * 25f;
			this.timeHomming += Time.deltaTime;
			if (this.timeHomming > 0.3f)
			{
				this.isHomming = true;
			}
			if (this.isHomming)
			{
				Quaternion targetRotation = Quaternion.FromToRotation(base.transform.forward, Main.p.transform.position - base.transform.position) * base.transform.rotation;
				base.transform.rotation = Quaternion.Lerp(base.transform.rotation, targetRotation, 6f * Time.deltaTime);
			}
			LayerMask layerMask = getNearLayerByForward(base.transform.position) | NormalWalker.layerWall;
			Ray ray = new Ray(base.transform.position, base.transform.forward);
			if (Physics.Raycast(ray, out this.hit, 1f, layerMask))
			{
				// Whatever the ray hits, Main.p takes 50 damage only if the projectile is within 2
				// units of Main.p's position. The projectile always explodes on the hit.
				if (Vector3.Distance(base.gameObject.transform.position, Main.p.transform.position) <= 2f)
				{
					Main.p.transform.GetComponentInParent<Player>().hitHp(50, this.hit.point, base.transform.rotation);
				}
				Main.shaking = 0.1f;
				this.explode();
			}
		}
		else
		{
			this.updateMoveToDirection(base.transform.forward);
		}
		this.setChild();
	}

	public void updateLazerBossBullet1()
	{
		base.transform.position += base.transform.forward * 30f * Time.deltaTime;
		this.child.transform.position = base.transform.position;
		LayerMask layerMask = getNearLayerByForward(base.transform.position) | NormalWalker.layerPlayer | NormalWalker.layerWall;
		Ray ray = new Ray(base.transform.position, base.transform.forward);
		if (Physics.Raycast(ray, out this.hit, 1f, layerMask))
		{
			// The projectile snaps to the hit point and turns its up axis to the surface normal.
			// IExplode then rotates the effect to match and places it one unit off the surface
			// along that normal.
			base.transform.position = this.hit.point;
			base.transform.up = this.hit.normal;
			if (this.hit.transform.gameObject.layer == 9)
			{
				if (this.hit.transform.GetComponentInParent<Player>() != null)
				{
					this.hit.transform.GetComponentInParent<Player>().hitHp(this.damage, this.hit.point, base.transform.rotation);
				}
				this.explode();
				return;
			}
			this.explode();
		}
	}

	private void updateLazerMonster()
	{
		float range = 30f;
		// The beam's local offset is set anew each frame. Level 8 raises the range to 100 and
		// clears walls from the mask, level 26 adds enemies to the default mask, and level 10
		// moves the emitter and triples the damage to enemies.
		base.transform.localPosition = new Vector3(0f, 2.57f, 1.5f);
		if (Main.level == 8)
		{
			base.transform.localPosition = new Vector3(0f, 2.57f, 1.5f);
			range = 100f;
		}
		if (Main.level == 10)
		{
			base.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		}
		Vector3 from = base.transform.position + base.transform.right * 0.5f;
		Vector3 to = base.transform.position + base.transform.right * 0.5f + base.transform.forward * range;
		Ray ray = new Ray(from, to - from);
		LayerMask layerMask = NormalWalker.layerWall | NormalWalker.layerPlayer;
		if (Main.level == 8)
		{
			layerMask = (NormalWalker.layerPlayer | NormalWalker.layerEnemy);
		}
		if (Main.level == 26)
		{
			layerMask = (NormalWalker.layerPlayer | NormalWalker.layerEnemy | NormalWalker.layerWall);
		}
		this.timeLazerHit += Time.deltaTime;
		// Hits are checked only every 0.1 s. Two parallel rays run 0.5 units to each side of
		// centre, and the second is cast only when the first misses, so one check never hits
		// twice.
		if (this.timeLazerHit > 0.1f)
		{
			this.timeLazerHit = 0f;
			if (Physics.Raycast(ray, out this.hit, range, layerMask))
			{
				if (this.hit.transform.gameObject.layer == 9)
				{
					this.hit.transform.GetComponent<Player>().hitHp(1, this.hit.point, this.hit.transform.rotation);
				}
				if (this.hit.transform.gameObject.layer == 10)
				{
					// Damage to an enemy that getType() reports as 10. For example, Main.difficult
					// = 1 gives 10 + 3 = 13, and 39 on level 10. Other enemies struck by the beam
					// take no damage.
					int laserDamage = 10 + Main.difficult * 3;
					if (Main.level == 10)
					{
						laserDamage *= 3;
					}
					Enemy enemy = this.hit.transform.GetComponentInParent<Enemy>();
					if (enemy != null)
						Debug.Log("type= " + enemy.getType());
					if (enemy != null && enemy.getType() == 10)
					{
						enemy.hitHp(laserDamage, this.hit.point, this.hit.transform.rotation);
					}
				}
			}
			else
			{
				Vector3 otherFrom = base.transform.position - base.transform.right * 0.5f;
				Vector3 otherTo = base.transform.position - base.transform.right * 0.5f + base.transform.forward * range;
				ray = new Ray(otherFrom, otherTo - otherFrom);
				if (Physics.Raycast(ray, out this.hit, range, layerMask))
				{
					if (this.hit.transform.gameObject.layer == 9)
					{
						this.hit.transform.GetComponent<Player>().hitHp(1, this.hit.point, this.hit.transform.rotation);
					}
					if (this.hit.transform.gameObject.layer == 10)
					{
						int laserDamage = 10 + Main.difficult * 3;
						if (Main.level == 10)
						{
							laserDamage *= 3;
						}
						Enemy enemy = this.hit.transform.GetComponentInParent<Enemy>();
						if (enemy != null && enemy.getType() == 10)
						{
							enemy.hitHp(laserDamage, this.hit.point, this.hit.transform.rotation);
						}
					}
				}
			}
		}
		this.tLive += Time.deltaTime;
		if (this.tLive > this.secondLive - 1f)
		{
			base.GetComponent<LineRenderer>().widthMultiplier -= 2f * Time.deltaTime;
			if (base.GetComponent<LineRenderer>().widthMultiplier < 0f)
			{
				base.GetComponent<LineRenderer>().widthMultiplier = 0f;
			}
		}
		if (this.tLive > this.secondLive)
		{
			this.explode();
		}
	}

	private void updateMissile()
	{
		// The missile explodes at once if Main.p or its transform is missing. The direction
		// fallback below depends on Main.p.
		if (Main.p == null || Main.p.getTransform() == null)
		{
			this.explode();
			return;
		}
		// A target is searched for only once homing starts. If the followed object's GameObject
		// becomes inactive, haveTarget is cleared so that a new target is searched for on the next
		// frame.
		if (this.isHomming)
		{
			if (!this.haveTarget)
			{
				Transform target = this.findTarget();
				if (target != null)
				{
					this.followTarget(target);
					this.haveTarget = true;
				}
			}
			else if (!base.getFollow().gameObject.activeSelf)
			{
				this.haveTarget = false;
			}
		}
		if (!this.isFollow)
		{
			base.transform.position += base.transform.forward * Time.deltaTime * 20f * Main.scale();
			this.timeHomming += Time.deltaTime;
			// Homing begins after 0.5/Main.scale() seconds, for example 0.25 s when the scale is
			// 2. The same factor also raises the flight speed and turn rate.
			if (this.timeHomming > 0.5f / Main.scale())
			{
				this.isHomming = true;
			}
			// With no target, the missile aims at a point 5 units ahead of Main.p along its
			// getTransform() forward. With a target, it aims at the followed transform.
			Vector3 direction = Main.p.transform.position + Main.p.getTransform().forward * 5f - base.transform.position;
			if (this.haveTarget)
			{
				direction = base.getFollow().position - base.transform.position;
			}
			float turnSpeed = 6f;
			// Within 5 units of the target the turn rate goes from 6 to 20, so the missile can
			// close in instead of circling. Within 2 units, the Enemy above the target takes the
			// damage and the missile explodes.
			if (this.haveTarget && Vector3.Distance(base.transform.position, base.getFollow().position) <= 5f)
			{
				turnSpeed = 20f;
			}
			if (this.isHomming)
			{
				Quaternion targetRotation = Quaternion.FromToRotation(base.transform.forward, direction) * base.transform.rotation;
				base.transform.rotation = Quaternion.Lerp(base.transform.rotation, targetRotation, turnSpeed * Time.deltaTime * Main.scale());
				if (this.haveTarget && Vector3.Distance(base.transform.position, base.getFollow().position) <= 2f)
				{
					Enemy enemy = base.getFollow().transform.GetComponentInParent<Enemy>();
					if (enemy != null)
					{
						enemy.hitHp(this.damage, base.transform.position, -base.transform.forward);
						this.explode();
						return;
					}
				}
			}
			LayerMask layerMask = getNearLayerByForward(base.transform.position) | NormalWalker.layerWall;
			Ray ray = new Ray(base.transform.position, base.transform.forward);
			if (Physics.Raycast(ray, out this.hit, 2f, layerMask))
			{
				// A hit on layer 12 explodes the missile, and a hit on layer 10 damages that Enemy
				// first. A collider-layer surface instead aligns the missile to the normal and
				// switches it to following the ground at 20*Main.scale().
				if (this.hit.transform.gameObject.layer == 12)
				{
					this.explode();
				}
				else if (this.hit.transform.gameObject.layer == 10)
				{
					this.hit.transform.GetComponentInParent<Enemy>().hitHp(this.damage, this.hit.point, this.hit.normal);
					this.explode();
				}
				else if (isColliderLayer(this.hit.transform.gameObject))
				{
					base.transform.rotation = Quaternion.FromToRotation(base.transform.up, this.hit.normal) * base.transform.rotation;
					this.setSpeed(20f * Main.scale());
					this.isFollow = true;
				}
			}
			// The visible child trails the root, moving up to 100 units per second toward it and
			// slerping toward its rotation, so course corrections look smooth.
			this.child.transform.position = Vector3.MoveTowards(this.child.transform.position, base.transform.position, 100f * Time.deltaTime * Main.scale());
			this.child.transform.rotation = Quaternion.Slerp(this.child.rotation, base.transform.rotation, Time.deltaTime * 10f * Main.scale());
		}
		else
		{
			this.updateMoveToDirection(base.transform.forward);
			// In ground-following mode, the missile keeps turning at 175 degrees per second while
			// it is more than 10 units from Main.p.
			if (Vector3.Distance(Main.p.transform.position, base.transform.position) > 10f)
			{
				base.transform.Rotate(new Vector3(0f, 175f * Time.deltaTime * Main.scale(), 0f));
			}
		}
	}

	public void updateCurved()
	{
		// The thrown bomb normally collides with enemies. When playerHit is set, the mask includes
		// the player layer instead of the enemy layer.
		LayerMask layerMask = NormalWalker.getNearLayerOne(base.transform.position) | NormalWalker.layerEnemy | NormalWalker.layerWall;
		if (this.playerHit)
		{
			layerMask = (NormalWalker.getNearLayerOne(base.transform.position) | NormalWalker.layerPlayer | NormalWalker.layerWall);
		}
		Ray ray = new Ray(base.transform.position, base.transform.forward);
		if (Physics.Raycast(ray, out this.hit, 1f, layerMask))
		{
			if (isColliderLayer(this.hit.transform.gameObject))
			{
				this.explodeEff.transform.GetChild(1).gameObject.SetActive(true);
			}
			base.transform.up = this.hit.normal;
			this.explode();
		}
		base.transform.position += base.transform.forward * Time.deltaTime * this.getSpeed();
		if (!this.isHomming)
		{
			base.transform.Rotate(new Vector3(175f * Time.deltaTime, 0f, 0f));
			this.timeHomming += Time.deltaTime;
			// The arc tumbles at 175 degrees per second for 3 s at speed 30 and for 1.5 s at any
			// other speed. Once that phase ends, the bomb is destroyed without an explosion 1.5 s
			// later if it has hit nothing.
			if (this.timeHomming > ((this.getSpeed() != 30f) ? 1.5f : 3f))
			{
				this.isHomming = true;
			}
		}
		this.child.transform.position = base.transform.position;
		this.child.transform.rotation = base.transform.rotation;
		if (this.isHomming)
		{
			this.tLive += Time.deltaTime;
			if (this.tLive > 1.5f)
			{
				this.tLive = 0f;
				this.destroy();
			}
		}
	}

	public void updateCurved2()
	{
		// Same arc as updateCurved, but it always collides with the player layer. The tumble phase
		// is shorter, 2 s at speed 30 and 1 s otherwise, and a hit on layer 8 shows effect child 0
		// while any other hit hides it.
		LayerMask layerMask = NormalWalker.getNearLayerOne(base.transform.position) | NormalWalker.layerPlayer | NormalWalker.layerWall;
		Ray ray = new Ray(base.transform.position, base.transform.forward);
		if (Physics.Raycast(ray, out this.hit, 1f, layerMask))
		{
			if (isColliderLayer(this.hit.transform.gameObject))
			{
				this.explodeEff.transform.GetChild(1).gameObject.SetActive(true);
			}
			base.transform.up = this.hit.normal;
			if (this.hit.transform.gameObject.layer == 8)
			{
				this.explodeEff.transform.GetChild(0).gameObject.SetActive(true);
			}
			else
			{
				this.explodeEff.transform.GetChild(0).gameObject.SetActive(false);
			}
			this.explode();
		}
		base.transform.position += base.transform.forward * Time.deltaTime * this.getSpeed();
		if (!this.isHomming)
		{
			base.transform.Rotate(new Vector3(175f * Time.deltaTime, 0f, 0f));
			this.timeHomming += Time.deltaTime;
			if (this.timeHomming > ((this.getSpeed() != 30f) ? 1f : 2f))
			{
				this.isHomming = true;
			}
		}
		this.child.transform.position = base.transform.position;
		this.child.transform.rotation = base.transform.rotation;
		if (this.isHomming)
		{
			this.tLive += Time.deltaTime;
			if (this.tLive > 1.5f)
			{
				this.tLive = 0f;
				this.destroy();
			}
		}
	}

	public void setLife(float second)
	{
		this.secondLive = second;
	}

	public void IExplode()
	{
		GameObject effect = this.explodeEff;
		if (effect != null)
		{
			// The effect is shown and moved under the shared parent for its explodeID only while
			// that parent holds fewer than 100 children. Otherwise it stays hidden and the
			// placement switch below is skipped.
			Transform parent = LoadResources.explodeParent[this.explodeID].transform;
			if (parent.childCount < 100)
			{
				effect.SetActive(true);
				Lib.reActiveParticle(effect);
				effect.transform.SetParent(parent);
			}
		}
		if (effect != null && effect.activeSelf)
		{
			switch (this.type)
			{
			case BASIC_ME:
			case FLAME_ME:
			case AROUND_ME:
			case ELECTRIC_ME:
			case LASERBOSS_BULLET1:
			case LASERBOSS_BULLET2:
			case MACHINE_GUN:
			case CACTUS_BULLET:
			case BULLET_PLASMA_ME:
				effect = this.explodeEff;
				if (this.type == BASIC_ME)
				{
					// The BASIC_ME blast grows with gun 0's level, for example 5 + 10*0.1 = 6 at
					// level 10.
					effect.GetComponent<ParticleSystem>().startSize = 5f + Gun.getGun(0).getLevel() * 0.1f;
				}
				effect.transform.rotation = base.transform.rotation;
				// For these types, the effect is offset one unit along its own up axis from the
				// impact point.
				effect.transform.position = base.transform.position + effect.transform.up;
				if (this.type == LASERBOSS_BULLET2)
				{
					Main.sound.PlaySound(20);
				}
				break;
			case MISSILE_ME:
				effect = this.explodeEff;
				effect.transform.position = base.transform.position;
				effect.transform.rotation = base.transform.rotation;
				if (Main.inPlayerRange(effect))
				{
					Main.sound.PlaySound(20);
				}
				break;
			case SHOTGUN_ME:
				effect = this.explodeEff;
				effect.transform.position = base.transform.position;
				effect.transform.forward = base.transform.up;
				break;
			case BULLET_TREE:
				effect = this.explodeEff;
				effect.transform.position = base.transform.position;
				effect.transform.rotation = base.transform.rotation;
				if (Main.inPlayerRange(effect))
				{
					Main.sound.PlaySound(20);
				}
				break;
			case BULLET_PLASMA:
				effect = this.explodeEff;
				effect.transform.position = base.transform.position;
				effect.transform.rotation = base.transform.rotation;
				if (Main.inPlayerRange(effect))
				{
					Main.sound.PlaySound(17);
				}
				break;
			case BOMB_THROW:
			case BOMB_THROW_ME:
			{
				if (this.type == BOMB_THROW_ME)
				{
					// For the player's bomb, the particle sizes are reset before scaling, so the
					// scale factor 1 + 0.1*level is applied to the base size and does not build up
					// across reuses.
					effect.GetComponent<ParticleSizeReset>().resetParticle();
					Lib.ScaleParticle(effect, 1f + 0.1f * Item.getItem(0).getLevel());
				}
				effect = this.explodeEff;
				effect.transform.position = base.transform.position;
				effect.transform.rotation = base.transform.rotation;
				if (Main.inPlayerRange(base.gameObject))
				{
					Main.shaking = 0.5f;
					Main.sound.PlaySound(14);
				}
				int level = Item.getItem(0).getLevel();
				if (this.type == BOMB_THROW_ME)
				{
					if (this.enemySingleHit)
					{
						// The player's bomb hits every enemy within 8 + (level+1)*0.8 units of
						// item 0 for the item's value, for example 10.4 units at level 2, but only
						// when enemySingleHit is set.
						Enemy.hitAllEnemyInDistance(effect.transform.position, 8f + (level + 1) * 0.8f, (int)Item.getItem(0).getValue(), true);
					}
				}
				else
				{
					// The enemy bomb damages only the active children under enemy parent 9 that
					// lie within 7 units.
					Transform enemyParent = Main.pool.getEnemyParent(9);
					if (enemyParent != null)
					{
						for (int i = 0; i < enemyParent.childCount; i++)
						{
							GameObject enemy = enemyParent.GetChild(i).gameObject;
							if (enemy.activeSelf && Vector3.Distance(base.transform.position, enemy.transform.position) <= 7f)
							{
								enemy.GetComponent<Enemy>().hitHp(this.damage, enemy.transform.position, enemy.transform.rotation);
							}
						}
					}
				}
				if (this.playerHit && Main.p != null)
				{
					float distance = Vector3.Distance(Main.p.transform.position, effect.transform.position);
					// When playerHit is set, Main.p takes full damage within 5 units and half
					// damage (integer division) from 5 to 8 units. For example, damage 20 gives 20
					// or 10, and damage 21 gives 21 or 10.
					if (distance >= 0f && distance <= 5f)
					{
						Main.p.hitHp(this.damage, Main.p.transform.position, Main.p.transform.rotation);
					}
					else if (distance > 5f && distance <= 8f)
					{
						Main.p.hitHp(this.damage / 2, Main.p.transform.position, Main.p.transform.rotation);
					}
				}
				break;
			}
			case ROCK_ROLL:
				effect = this.explodeEff;
				effect.transform.position = base.transform.position;
				effect.transform.rotation = base.transform.rotation;
				effect.transform.up = -base.transform.forward;
				break;
			case ROCK_BOSS:
				effect = this.explodeEff;
				effect.transform.position = base.transform.position;
				effect.transform.rotation = this.explodeEff.transform.rotation;
				// The rock boss effect keeps its own rotation, the up axis set from the hit normal
				// before explode, and Main.setGroundTransform then places it.
				Main.setGroundTransform(effect);
				Main.sound.PlaySound(26);
				Main.sound.PlaySound(34);
				break;
			}
		}
	}

	/// <summary>
	/// IExplode places and shows the effect before destroy, which then keeps a shown effect of an
	/// unpooled projectile. Type 1 (flame) never spawns an explosion.
	/// </summary>
	public void explode()
	{
		if (this.type != FLAME_ME)
		{
			this.IExplode();
		}
		this.destroy();
	}

	/// <summary>
	/// Pooled bullets are deactivated and sent to the end of the sibling list so they can be
	/// reused; the explode effect is kept. Unpooled bullets destroy themselves and their effect,
	/// unless the effect is showing an explosion.
	/// </summary>
	public void destroy()
	{
		if (this.havePool)
		{
			this.tLive = 0f;
			base.gameObject.SetActive(false);
			this.child.gameObject.SetActive(false);
			base.gameObject.transform.SetAsLastSibling();
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
			if (this.explodeEff != null && !this.explodeEff.activeSelf)
			{
				UnityEngine.Object.Destroy(this.explodeEff);
			}
		}
	}

	public void setPool(bool p)
	{
		this.havePool = p;
	}

	public void setChild()
	{
		// Copies the root's pose onto the child, so the visible child matches wherever the root
		// has been moved this frame.
		this.child.position = base.transform.position;
		this.child.rotation = base.transform.rotation;
	}

	/// <summary>
	/// Marks the player's own types. Update multiplies their grow-in rate by Main.scale().
	/// </summary>
	private bool isMine;

	/// <summary>
	/// Type ids that setType stores in type. Update and IExplode switch on these values, and the
	/// numbers skip 5 and 24.
	/// </summary>
	public const int BASIC_ME = 0;

	public const int FLAME_ME = 1;

	public const int MISSILE_ME = 2;

	public const int MULTI_MISSLE_ME = 3;

	public const int LASER_ME = 4;

	public const int SHOTGUN_ME = 6;

	public const int AROUND_ME = 7;

	public const int ELECTRIC_ME = 8;

	public const int BULLET_TREE = 9;

	public const int BULLET_BOSSELECTRIC = 10;

	public const int BULLET_PLASMA = 11;

	public const int LASER_MONSTER = 12;

	public const int BOMB_THROW = 13;

	public const int LASERBOSS_BULLET1 = 14;

	public const int LASERBOSS_BULLET2 = 15;

	public const int ROCK_ROLL = 16;

	public const int ROCK_BOSS = 17;

	public const int MACHINE_GUN = 18;

	public const int WEB = 19;

	public const int CACTUS_BULLET = 20;

	public const int STORM = 21;

	public const int DARK_SMOKE = 22;

	public const int CHAINSAW = 23;

	public const int BULLET_PLASMA_ME = 25;

	public const int BOMB_THROW_ME = 26;

	public const int ENERGY_EXPLODE = 27;

	private bool haveTarget;

	private int type;

	/// <summary>
	/// The full size the child's first child grows back to in Update. A zero value disables that
	/// growth.
	/// </summary>
	public Vector3 lastScale;

	/// <summary>
	/// A per-bullet effect instance loaded by setExplodeEff. It stays hidden until IExplode shows
	/// it and moves it under the shared parent for its explodeID.
	/// </summary>
	private GameObject explodeEff;

	private int explodeID;

	private ParticleSystem[] particle;

	/// <summary>
	/// The destination used by WEB and ROCK_BOSS, set through setTo.
	/// </summary>
	private Vector3 vBulletTo;

	/// <summary>
	/// A general timer that different types use for different delays: the storm particle step, the
	/// 3-second rock fuse and the energy splash delay.
	/// </summary>
	private float timeAction;

	private float timeHit;

	/// <summary>
	/// One RaycastHit shared by every update routine. It is overwritten by each raycast, and
	/// IExplode's placement for some types relies on values set from it just before explode.
	/// </summary>
	private RaycastHit hit;

	private float tLive;

	private float secondLive;

	private float timeScale;

	private float timeRunScale;

	/// <summary>
	/// The particle cap at which updateStorm stops raising the storm's maxParticles. It is compared
	/// only against the first particle system.
	/// </summary>
	public int maxParticle = 100;

	/// <summary>
	/// The roll speed restored after each rock bounce.
	/// </summary>
	private float rockRollSpeed = 25f;

	private float rockRotateSpeed = 250f;

	private float deltaRoll = 20f;

	/// <summary>
	/// Seconds a rock tumbles and slows before it begins speeding up again.
	/// </summary>
	private float maxTimeComing = 1.2f;

	private float timeLazerHit;

	private bool isHomming;

	private float timeHomming;

	private bool isFollow;

	/// <summary>
	/// Chooses between recycling and destruction in destroy, and is set through setPool.
	/// </summary>
	private bool havePool;

	public bool notUpdate;
}
