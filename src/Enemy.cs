/*
 * Drives many enemy kinds from one component. An integer kind code chosen in setType picks the
 * stats, the animations and the per-kind update method that Update calls each frame. setType
 * resets pooled state and configures the kind, then setHp and setDamage overwrite health and
 * damage from difficulty, level and scale. Each update method runs a small state machine on
 * action, whose entry effects live in setAction, and many of them move through pathFinding, which
 * follows the waypoints a Seeker delivers to OnPathComplete. hitHp calls die at zero health, die
 * calls explode, and static helpers scan the enemy pools to list or damage enemies within a
 * radius.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding;

public class Enemy:NormalWalker{
	/// <summary>
	/// Set only for CACTUS_FLY. modelEnemy is the first child of child, and updateCactusFly moves
	/// and spins it during the dive. colliderEnemy is the first BoxCollider below this object, and
	/// it is moved onto the model every frame so the hit box follows the visible body.
	/// </summary>
	Transform colliderEnemy, modelEnemy;
	/// <summary>
	/// Flash component found on bosses and on BOSS1_HAND in setType. The Quaternion overload of
	/// hitHp calls active() on it after each hit that does not kill, and skips it while it is null.
	/// </summary>
	MaterialColor mColor;
	
	/// <summary>
	/// The kind codes are not in numeric order.
	/// </summary>
	int type;
	/// <summary>
	/// Kind codes passed to setType. The same code picks branches in setHp, setDamage, setAction,
	/// Update, explode and die. It is also the index given to Main.pool.getEnemyPool when one enemy
	/// spawns another.
	/// </summary>
	public const int MONSTER1 = 0;
	public const int MONSTER2 = 1;
	public const int MONSTER3 = 2;
	public const int MONSTER4 = 9;
	public const int MONSTER5 = 12;
	public const int MONSTER6 = 13;
	public const int MONSTER7 = 15;
	public const int ACID_BALL = 16;
	public const int BOMBER = 10;
	public const int ELECTRIC = 3;
	
	public const int ROOT = 5;
	public const int ROOT2 = 6;
	
	public const int BOSS0 = 4;
	public const int BOSS1_HAND = 7;
	public const int BOSS1 = 8;
	public const int BOSS2 = 11;
	public const int BOSS3 = 14;
	public const int BOSS4 = 17;
	public const int BOSS5 = 21;
		
	public const int PLASMA_BEAM = 18;
	public const int CACTUS = 19;
	public const int CACTUS_FLY = 20;
	
	public int getType()
	{
		return type;
	}
	/// <summary>
	/// Public Animator taken from child in every setType call. Most state entries in setAction and
	/// most update methods play or retime clips on it.
	/// </summary>
	public Animator anim;
	
	/// <summary>
	/// Lifetime in seconds. Update counts it down only while it is positive, and explode runs when
	/// it drops to zero or below. Zero or a negative value means no limit, which is how updateBoss2
	/// spawns plasma beams with setTimeLive(-1).
	/// </summary>
	float timeLive;
	/// <summary>
	/// Flight target for CACTUS_FLY in action -1. The caller sets it through setPosTo before the
	/// enemy starts updating.
	/// </summary>
	Vector3 vMoveTo;
	/// <summary>
	/// Stand point BOSS3 walks back to in action 5. getNearestPoint picks it when that state is
	/// entered.
	/// </summary>
	Vector3 pointIn;
	int hp;
	GameObject explodeEff;
	GameObject blood;
	bool haveBlood;
	bool isShoot;
	/// <summary>
	/// Per-state timer. setAction clears it on entry for BOSS5, CACTUS, BOSS4, BOSS3 and BOSS2.
	/// BOSS0 also reads it as a phase flag, zero against non-zero, to choose its next state, and
	/// hitAllEnemyInDistance reads it for CACTUS_FLY.
	/// </summary>
	float timeAction;
	float timeAction2;
	/// <summary>
	/// Reused per kind. MONSTER3 counts shot intervals in it. CACTUS_FLY uses 0 and 1 as a
	/// contact-damage flag that allows one hit per dive, and every setAction call on that kind
	/// clears it.
	/// </summary>
	float timeRate;
	float timeShoot;
	/// <summary>
	/// Seeker on the same GameObject, fetched in setSeeker. pathFinding calls StartPath on it, so
	/// any kind that reaches pathFinding must have gone through setSeeker at least once.
	/// </summary>
	Seeker seeker;
	AnimEvent animEvent;
	/// <summary>
	/// Last path delivered without error. lockNode reads its graph nodes, and several branches of
	/// pathFinding clear it before asking for a new path.
	/// </summary>
	Path currP;
	/// <summary>
	/// Up direction saved when a leap, climb or web attack starts. It keeps child upright while
	/// child turns toward Main.p.
	/// </summary>
	Vector3 lastUp;
	/// <summary>
	/// Set by setNotMove. A shooting BOMBER then engages from 30 units instead of 15 and throws its
	/// bombs at speed 30 instead of 25.
	/// </summary>
	bool notMove;
	/// <summary>
	/// Number of waypoints skipped each time one is reached in pathFinding, and the index a fresh
	/// path starts from in OnPathComplete. Larger values give coarser and faster progress along
	/// vPath.
	/// </summary>
	int pathStep = 1;
	/// <summary>
	/// Reach distance used twice in pathFinding: once for closeness to the current waypoint, and
	/// once for closeness to the target, which ends the approach.
	/// </summary>
	float distanceToDie = 2;
	/// <summary>
	/// Copy of the last path's waypoints. While it is empty, pathFinding only runs the repath timer
	/// and does not move.
	/// </summary>
	List<Vector3> vPath = new List<Vector3>();
	/// <summary>
	/// Base number of seconds between path requests. pathFinding doubles it when the target is more
	/// than 8 units away and quadruples it from 16 units.
	/// </summary>
	float timeRePath = 1;
	/// <summary>
	/// Slerp rate at which child turns toward the root's rotation in pathFinding. BOSS2 states and
	/// BOSS3 change it.
	/// </summary>
	float rotateSpeed = 10;
	/// <summary>
	/// Top speed at which child catches up with its offset point in pathFinding.
	/// </summary>
	float moveSpeed = 30;
	/// <summary>
	/// isShoot picks a variant in setType, setHp and setDamage, so it must be set before setType.
	/// Some update methods also toggle it while running: updateRoot2 uses it as a once-per-eruption
	/// flag, and updateShootAround uses it as a firing switch.
	/// </summary>
	public void setShoot(bool isSh)
	{
		isShoot = isSh;
	}
	
	public void setTimeLive(float t)
	{
		timeLive = t;
	}
	/// <summary>
	/// The callback is removed before it is added, so repeated setType calls on a pooled object
	/// keep only one OnPathComplete handler. A first path is requested only while Main.target is
	/// set. It runs from the current position to Main.p's position.
	/// </summary>
	void setSeeker()
	{
		seeker = GetComponent<Seeker>();
		seeker.pathCallback -= OnPathComplete;
		seeker.pathCallback += OnPathComplete;	
		if(Main.target != null)
		{
			Vector3 posTarget = Main.p.transform.position;
			seeker.StartPath(transform.position, posTarget, OnPathComplete);	
		}	
	}
	public void setPosTo(Vector3 to)
	{
		vMoveTo = to;
	}
	
	/// <summary>
	/// Collects enemies under every object tagged "EnemyParent": each active child whose Enemy has
	/// hp above zero. Every child is assumed to carry an Enemy, because the result of GetComponent
	/// is read without a check. Enemies that are not under such a parent are not listed.
	/// </summary>
	public static List<GameObject> allEnemy()
	{
		List<GameObject> vEnemy = new List<GameObject>();
		GameObject []vAllEnemyParent = GameObject.FindGameObjectsWithTag("EnemyParent");
		for(int i = 0;i<vAllEnemyParent.Length;i++)
		{
			Transform childE = vAllEnemyParent[i].transform;
			if(childE.childCount > 0)
			{
				for(int j= 0;j<childE.transform.childCount;j++)
				{
					Transform child = childE.GetChild(j);
					if(child.gameObject.activeSelf && child.GetComponent<Enemy>().hp > 0)
					{
						vEnemy.Add(child.gameObject);
					}
				}
			}
		}
		return vEnemy;
	}
	/// <summary>
	/// Deals dm to each active pooled enemy within distance of origin. It skips kinds listed below
	/// and kinds caught in a state where they cannot be hit. For example, a MONSTER6 five units
	/// away is skipped in action 0 and hit in action 2. With hitBoss set, Main's boss also takes dm
	/// when it is in range.
	/// </summary>
	public static void hitAllEnemyInDistance(Vector3 origin, float distance, int dm, bool hitBoss)
	{
		// Each entry of vEnemyPooling is treated as a parent, and its direct children are the
		// enemies checked.
		for(int i = 0;i<Main.pool.vEnemyPooling.Count;i++)
		{
			GameObject childE = Main.pool.vEnemyPooling[i];
			for(int j= 0;j<childE.transform.childCount;j++)
			{
				Transform child = childE.transform.GetChild(j);
				if(child.gameObject.activeSelf)
				{
					if(Vector3.Distance(child.position, origin) <= distance)
					{
						Enemy e = child.GetComponent<Enemy>();
						if(e.type == ACID_BALL)
							continue;
						if(e.type == ELECTRIC)
							continue;
						if(e.type == ROOT)
							continue;
						if(e.type == ROOT2)
							continue;
						if(e.type == PLASMA_BEAM)
							continue;
						if(e.type == MONSTER7 && e.getAction() == 0)
							continue;
						if(e.type == MONSTER6 && e.getAction() != 2)
							continue;
						// CACTUS_FLY can be hit only while diving in action 1, and only after its
						// first 1.1 seconds there, which is when updateCactusFly starts the
						// landing part of the dive.
						if(e.type == CACTUS_FLY && (e.getAction() != 1 || e.timeAction <= 1.1f))
							continue;
						e.hitHp(dm, child.position, child.rotation);
					}
				}
			}
		}
		// On level 6 the empty branch means the boss takes no damage unless its action is 3. On
		// other levels distance alone decides.
		if(Main.getInstance().bossTransform != null && hitBoss)
		{
			if(Main.level == 6)
			{
				if(Main.getInstance().boss.getAction() != 3)
				{
					
				}
				else
				{
					if(Vector3.Distance(Main.getInstance().boss.transform.position, origin)<=distance)
					{
						Main.getInstance().boss.hitHp(dm, Main.getInstance().boss.transform.position, Main.getInstance().boss.transform.rotation);
					}
				}
			}else
			{
				if(Vector3.Distance(Main.getInstance().boss.transform.position, origin)<=distance)
				{
					Main.getInstance().boss.hitHp(dm, Main.getInstance().boss.transform.position, Main.getInstance().boss.transform.rotation);
				}
			}
		}
	}
	/// <summary>
	/// Uses the same scan and filter as hitAllEnemyInDistance but collects GameObjects instead of
	/// dealing damage. Pooled enemies are listed only with hp above zero. The boss is added without
	/// an hp check, and on level 6 only while its action is 3.
	/// </summary>
	public static List<GameObject> allEnemyInDistance(Vector3 origin, float distance)
	{
		List<GameObject> vEnemy = new List<GameObject>();
		for(int i = 0;i<Main.pool.vEnemyPooling.Count;i++)
		{
			GameObject childE = Main.pool.vEnemyPooling[i];
			for(int j= 0;j<childE.transform.childCount;j++)
			{
				Transform child = childE.transform.GetChild(j);
				if(child.gameObject.activeSelf)
				{
					if(Vector3.Distance(child.position, origin) <= distance)
					{
						Enemy e = child.GetComponent<Enemy>();
						if(e.type == ACID_BALL)
							continue;
						if(e.type == ELECTRIC)
							continue;
						if(e.type == ROOT)
							continue;
						if(e.type == ROOT2)
							continue;
						if(e.type == PLASMA_BEAM)
							continue;
						if(e.type == MONSTER6 && e.getAction() != 2)
							continue;
						if(e.type == MONSTER7 && e.getAction() == 0)
							continue;
						if(e.type == CACTUS_FLY && (e.getAction() != 1 || e.timeAction <= 1.1f))
							continue;
						if(e.getHp() > 0)
						vEnemy.Add(child.gameObject);
					}
				}
			}
		}
		if(Main.getInstance().bossTransform != null)
		{
			if(Main.level == 6)
			{
				if(Main.getInstance().boss.getAction() != 3)
				{
					
				}
				else
				{
					if(Vector3.Distance(Main.getInstance().boss.transform.position, origin)<=distance)
					{
						vEnemy.Add(Main.getInstance().boss.gameObject);
					}
				}
			}else
			{
				if(Vector3.Distance(Main.getInstance().boss.transform.position, origin)<=distance)
				{
					vEnemy.Add(Main.getInstance().boss.gameObject);
				}
			}
		}
		return vEnemy;
	}
	/// <summary>
	/// Returns the entry of pointStand closest to this object. With an empty list, or with no point
	/// nearer than 100000 units, the result is Vector3.zero.
	/// </summary>
	Vector3 getNearestPoint()
	{
		float min = 100000;
		Vector3 nearest = Vector3.zero;
		for(int i = 0;i<pointStand.Count;i++)
		{
			Vector3 point = pointStand[i];
			if(Vector3.Distance(transform.position, point) < min)
			{
				min = Vector3.Distance(transform.position, point);
				nearest = point;
			}
		}
		return nearest;
	}
	/// <summary>
	/// Returns true when no stand point lies within maxDistance, which is 20 units. An empty
	/// pointStand also gives true. BOSS3 uses the result to decide whether to walk back in action
	/// 5.
	/// </summary>
	bool outPointStand()
	{
		bool isOut = true;
		for(int i = 0;i<pointStand.Count;i++)
		{
			Vector3 point = pointStand[i];
			if(Vector3.Distance(transform.position, point) < maxDistance)
			{
				isOut = false;
				break;
			}
		}
		return isOut;
	}
	float timeNormal = 0.5f;
	/// <summary>
	/// BOSS5 hand transforms, filled in setType from the first child of child. updateBoss5 reads
	/// hands[0] to hands[7], and updateCactus reads the hands of the boss found through Main to
	/// detect contact.
	/// </summary>
	List<Transform> hands = new List<Transform>();
	/// <summary>
	/// Set by hitHpByChainsaw when that hit will kill. dropItemAndStar reads it to add one extra
	/// drop, and setType clears it.
	/// </summary>
	bool dieByChainsaw;
	
	/// <summary>
	/// Units per second at which pathFinding moves the root toward the current waypoint.
	/// updateMonster5 and updateCactus raise it over time.
	/// </summary>
	float speedPath = 4;
	/// <summary>
	/// Size and variant factor that the caller sets before setType. MONSTER1 and CACTUS compare it
	/// with exact float values (0.5, 0.7, 1.5, 2, 2.5) and multiply both transforms by it. setHp,
	/// setDamage and explode branch on it too.
	/// </summary>
	public float scale = 1;
	int starLevel = 1;
	/// <summary>
	/// BOSS3 stand points. setType appends the world positions of the children of the planet's
	/// "Pos2".
	/// </summary>
	List<Vector3> pointStand = new List<Vector3>();
	int maxDistance = 20;
	/// <summary>
	/// Local position and angles that BOSS3 gives Main's boss bullet when it puts the bullet back
	/// under lastParent on entering action 0 after a throw.
	/// </summary>
	Vector3 lastLocalBullet = new Vector3(-0.211f, 0.27f, -0.128f);
	Vector3 lastLocalAngleBullet = new Vector3(17.383f, -9.267f, -47.49f);
	float bossDelay = 2;
	int[] angle = new int[]{-20, -15, 10, 5, 0, 5, 10, 15, 20};
	float count;
	int indexA;
	/// <summary>
	/// Shared bomber materials. setType gives shooting bombers element 0 and the others element 1,
	/// so the array needs at least two entries before any BOMBER is configured.
	/// </summary>
	public static Material[] material;
	/// <summary>
	/// Prepares a new or pooled object as kind t. It first clears timers, path state and the last
	/// animation name and restores the saved scales, then configures the kind, and at the end calls
	/// setHp() and setDamage(). Those two overwrite the health and damage set in the switch for the
	/// kinds they list. Speeds, path settings and animation choices from the switch are kept.
	/// isShoot and scale must already be set.
	/// </summary>
	public void setType(int t)
	{
		timeShoot = 0;
		timeAction = 0;
		dieByChainsaw = false;
		timeMove = 0;
		timeRePath = 1;
		passWall = false;
		pathStep = 1;
		vPath.Clear();
		lastAnim = string.Empty;
		// AnimEvent and Animator are looked up again on each call, so they always refer to
		// whatever model child holds now.
		animEvent = child.gameObject.GetComponent<AnimEvent>();
		anim = child.GetComponentInChildren<Animator>();
		type = t;
		damage = 1;
		// The scales go back to the values saved in Awake or setLastScale before a kind multiplies
		// them by scale. Without this, reuse would compound the factor: 1 × 2.5 × 2.5 = 6.25 on
		// the second use.
		transform.localScale = Vector3.one * lastScale;
		child.localScale = Vector3.one * lastChildScale;
		resetLayerCheck();
		// No state uses this value, so setAction's same-state guard never swallows the first
		// setAction call below.
		action = -999;
		switch(t)
		{
		// A shooting cactus becomes size 2. A non-shooting one keeps 2.5 if that was already set,
		// and any other scale is forced to 1. At scale 1, setHp matches no branch and keeps the
		// 400 hp set here.
		case CACTUS:
			timeNormal = 0.05f;
			setAction(-1);
			anim.speed = 2;
			setSeeker();
			hp = maxHp = 400;
			speedPath = 10;
			timeRate = 1;
			if(isShoot)				
				scale= 2;
			else if(scale != 2.5f)
			scale = 1;
			setSpeed(10);
			distanceToDie = 2;
			if(scale == 0.5f)
			{
				hp = maxHp = 200;
			}else if(scale == 2)
			{
				hp = maxHp = 500;
				damage *= 2;
				timeRePath = 3;
				setSpeed(15);
				passWall = true;
			}else if(scale == 2.5f)
			{
				distanceToDie = 5;
				hp = maxHp = 5000;
				damage *=6;
				setSpeed(20);
				timeRePath = 3;
			}
			// Entering action 0 buries the cactus: setAction records lastPos and lowers the cactus
			// by 5 × scale, and updateCactus then raises it back to lastPos.
			setAction(0);
			child.localScale *= scale;
			transform.localScale *= scale;
			break;
		// BOSS5 starts idle in action 1. setDamage replaces the damage of 300 set here.
		case BOSS5:
			setAction(1);
			maxHp = 5000;
			setHp (maxHp);
			mColor = child.GetComponentInChildren<MaterialColor>();
			hands.Clear();
			damage =300;
			// Every child of child's first child becomes a hand. updateBoss5 indexes eight of
			// them, so the model needs at least eight.
			Transform rootHand = child.GetChild(0);
			for(int i = 0;i<rootHand.childCount;i++)
			{
				hands.Add(rootHand.GetChild(i));
			}
			// Hides the twelfth child under "root". updateBoss5 shows the same child again at
			// death.
			child.Find("root").GetChild(11).gameObject.SetActive(false);
			isBoss = true;
			break;
		// BOSS4 starts walking in action 0. head, the transform of the first SphereCollider under
		// child, is where its web shots start. distanceToDie of 8 makes a path target count as
		// reached from 8 units away.
		case BOSS4:
			setAction(0);
			maxHp = 50000;
			setHp(maxHp);
			isBoss = true;
			setSpeed(20);
			rotateChildSpeed = 10;
			speedPath = 8;
			pathStep = 3;
			distanceToDie = 8;
			mColor = child.GetComponentInChildren<MaterialColor>();
			head = child.GetComponentInChildren<SphereCollider>().transform;
			colliderNotCheck = true;
			break;
		// BOSS3 turns child slowly (rotateSpeed 3) and moves five waypoints per step. Its stand
		// points come from the children of the planet's "Pos2".
		case BOSS3:
			rotateSpeed = 3;
			speedPath = 3;
			pathStep = 5;
			maxHp = 50000;
			setHp(maxHp);
			setAction(0);
			isBoss = true;
			mColor = child.GetComponentInChildren<MaterialColor>();
			Transform posPoint = Main.planet.Find("Pos2");
			for(int i = 0;i<posPoint.childCount;i++)
			{
				pointStand.Add(posPoint.GetChild(i).position);
			}
			break;
		// Going through -2 before -1 makes the second call run setAction's shared timer reset and
		// the -1 setup, which hides the shadow and plays the idle clip. isShoot turns the model's
		// "pos" child on or off. colliderEnemy and modelEnemy are cached here for the dive.
		case CACTUS_FLY:
			timeNormal = 0.1f;
			anim.speed = 2;
			setSeeker();
			hp = maxHp = 200;
			speedPath = 15;
			scale = 1;
			setSpeed(10);
			hp = maxHp = 200;
			setAction(-2);
			setAction(-1);
			timeAction =0;
			timeShoot = 0;
			colliderEnemy = transform.GetComponentInChildren<BoxCollider>().transform;
			modelEnemy = child.GetChild(0).transform;
			if(isShoot)
			{
				child.GetChild(0).GetChild(0).Find("pos").gameObject.SetActive(true);
				damage = 300;
			}else
			{
				child.GetChild(0).GetChild(0).Find("pos").gameObject.SetActive(false);
			}
			break;
		// ACID_BALL needs explodeEff already loaded through setExplodeEff, because its Poison
		// receives this damage of 20 here. setDamage later raises the enemy's own damage but
		// leaves the Poison at 20.
		case ACID_BALL:
			damage = 20;
			explodeEff.GetComponent<Poison>().setDamage(damage);	
			rotateChildSpeed = 5;
			moveChildSpeed = 15;
			break;
		case BOSS1_HAND:
			maxHp = 1000;
			setHp(maxHp);
			mColor = this.gameObject.GetComponentInChildren<MaterialColor>();
			break;
		// ROOT2 replaces any earlier spike effect with a fresh EarthSpikes copy, including the
		// Enemy nested in that effect, and sets the new nested Enemy up as BOSS1_HAND. updateRoot2
		// checks that enemy's hp to decide whether to strike again or retreat. setTimeDelay(5)
		// holds Update for five seconds. action is written directly, so no setAction entry runs.
		case ROOT2:
			pathStep = 1;
			setSeeker();
			speedPath = 15;
			lastPos = transform.position;
			passWall = true;
			setSpeed(12);
			if(explodeEff != null)
			{
				if(explodeEff.GetComponentInChildren<Enemy>() != null)
					Destroy(explodeEff.GetComponentInChildren<Enemy>().child.gameObject);
				Destroy(explodeEff);
			}				
			explodeEff = Lib.loadGameObj(LoadResources.EarthSpikes);
			explodeEff.GetComponentInChildren<Enemy>().setExplodeEff(6);
			explodeEff.GetComponentInChildren<Animation>()["launch"].speed = 0.5f;
			explodeEff.SetActive(false);
			explodeEff.GetComponentInChildren<Enemy>().setType(BOSS1_HAND);
			hp = maxHp = 30000;
			starLevel = 2;
			setTimeDelay(5);
			action = 0;
			moveSpeed = 100;
			break;
		// A following ROOT moves at speed 1. A non-following one can pass walls and moves at speed
		// 8. Its grab effect is loaded hidden, and updateRoot shows it on Main.p.
		case ROOT:
			pathStep = 2;
			setSeeker();
			speedPath = 20;
			lastPos = transform.position;
			if(!isFollow)
			{
				passWall = true;
				setSpeed(8);
			}
			else
				setSpeed(1);
			explodeEff = Lib.loadGameObj(LoadResources.Root);
			explodeEff.SetActive(false);
			hp = maxHp = 1000000;
			setAction(0);
			break;
		// timeDelay of 2 keeps Update idle for two seconds. When it runs out, Update sets posTo
		// and calls setSeeker for BOSS2.
		case BOSS2:
			timeNormal = 0.02f;
			anim.speed = 1;
			isBoss = true;
			maxHp = 15000;
			setHp(maxHp);
			setAction(0);
			speedPath = 7;
			pathStep = 3;
			timeDelay = 2;
			rotateSpeed = 2;
			moveSpeed = 30;
			mColor = child.GetComponentInChildren<MaterialColor>();
			break;
		// BOSS0's lightning spawns at bossEye, the transform of the first SphereCollider under
		// this object. The boss starts idle in action -1.
		case BOSS0:
			setSeeker();
			speedPath = 8;
			timeNormal = 0.15f;
			pathStep = 4;
			moveChildSpeed = 2000;
			maxRangeUp = 4;
			maxHp = 10000;
			setHp(maxHp);
			bossEye = GetComponentInChildren<SphereCollider>().transform;
			setAction(-1);
			isBoss = true;
			rotateChildSpeed = 50;
			mColor = child.GetComponentInChildren<MaterialColor>();
			break;
		case MONSTER6:
			maxHp = 10000;
			// On level 13 MONSTER6 uses the lower health value. setHp repeats the same split with
			// its own formula.
			if(Main.level == 13)
			{
				maxHp = 5000;
			}
			setHp(maxHp);
			setAction(0);
			break;
		case BOSS1:
			maxHp = 10000;
			setHp(maxHp);
			setAction(-1);
			isBoss = true;
			mColor = child.GetComponentInChildren<MaterialColor>();
			break;
		// The size variant of MONSTER3 comes from transform.localScale.x: below 10 is the small
		// one. The same threshold picks hp and damage in setHp and setDamage and the fire interval
		// in Update.
		case MONSTER3:
			if(transform.localScale.x < 10){
				hp = maxHp = 1000;
			}else{
				starLevel = 2;
				hp = maxHp = 3000;
			}
			break;
		// When an AlternativePath component is present, OnPathComplete applies it to every path
		// found. Shooting spiders therefore get altered routes, and the others get the plain ones.
		case MONSTER7:
			anim.speed = 2;
			if(isShoot)
			{
				if(GetComponent<AlternativePath>() == null)
				{
					gameObject.AddComponent<AlternativePath>();
				}
			}else
			{
				if(GetComponent<AlternativePath>() != null)
				{
					Destroy(GetComponent<AlternativePath>());
				}
			}
			hp = maxHp = 100;
			// Random.Range with float arguments returns 1 to 1.5. Times 2.5, the child's size lies
			// between 2.5 and 3.75.
			child.transform.localScale = Vector3.one * UnityEngine.Random.Range(1, 1.5f)*2.5f;
			speedPath = 10;
			anim.Play("run", 0, UnityEngine.Random.Range(0, 1));
			setAction(0);
			setIn2Layer();
			rotateChildSpeed = 15;
			break;
		// When child's first child is inactive, the beam moves and turns more slowly.
		// updatePlasmaBeam then also deals no damage.
		case PLASMA_BEAM:
			timeRate = 3;
			setSpeed(20);
			rotateChildSpeed = 2;
			if(!child.GetChild(0).gameObject.activeSelf)
			{
				rotateChildSpeed = 0.5f;
				moveChildSpeed = 15;
				setSpeed(10);
			}
			break;
		// scale picks one of four speed and size variants for MONSTER1. Scale 2.5 also attaches
		// the effect from LoadResources.appears[3], with its Thunder component removed, under the
		// model.
		case MONSTER1:
		
			timeNormal = 0.5f;
			anim.speed = 2;
			randomCount = UnityEngine.Random.Range(0, 1.1f);
			setSeeker();
			hp = maxHp = 200;
			speedPath = 10;
			if(MainUI.currPage == 1)
			{
				speedPath = 12;
			}
			timeRate = 1;
			if(child.GetChild(0).childCount == 3)
				Destroy(child.GetChild(0).GetChild(2).gameObject);
			if(scale == 0.7f)
			{
				anim.speed = 2;
				speedPath = 12 + Main.difficult;
				hp = maxHp = 200;
			}else if(scale == 1.5f)
			{
				anim.speed = 1.5f;
				speedPath =  12;
				hp = maxHp = 500;
				damage *= 2;
				timeRePath = 0.5f;
			}else if(scale == 2.5f)
			{
				anim.speed = 0.75f;
				speedPath = 8;
				timeRePath = 2;
				GameObject g = Lib.loadGameObj(LoadResources.appears[3]);
				Destroy(g.GetComponent<Thunder>());
				g.transform.parent = child.GetChild(0);
				g.transform.localPosition = new Vector3(0,1,1);
			}
			else{
				anim.speed = 1.5f;
			}
			// On levels where Main.levelCannotUseWp returns true, difficulty 1 adds a sixth to the
			// speed and difficulty 2 adds a fifth. For example, speedPath 12 becomes 14 or 14.4.
			if(Main.levelCannotUseWp())
			{
				if(Main.difficult == 1)
				{
					speedPath += speedPath/6;
				}
				if(Main.difficult == 2)
				{
					speedPath += speedPath/5;
				}
			}
			// Shooting overrides the choices above with anim speed 2.5 and speedPath 15.
			if(isShoot)
			{
				anim.speed = 2.5f;
				speedPath = 15;
			}
			anim.Play("run", 0, UnityEngine.Random.Range(0, 1));
			child.localScale *= scale;
			transform.localScale *= scale;
			// Blood particles are resized with the enemy. At scale 1.5 the start size ranges from
			// 0.45 to 0.9.
			if(blood != null)
			{
				ParticleSystem ps = blood.GetComponent<ParticleSystem>();
				ParticleSystem.MainModule psmain = ps.main;
				psmain.startSize = new ParticleSystem.MinMaxCurve(0.3f * scale, 0.6f*scale);
			}
			break;
		case MONSTER2:
			timeNormal = 0.25f;
			speedPath = 4;
			anim.speed = 1;
			if(isShoot)
			{
				anim.speed = 1.5f;
				speedPath = 8;
			}
			randomCount = UnityEngine.Random.Range(0, 1.1f);
			setSeeker();
			hp = maxHp = 400;
			anim.Play("run", 0, UnityEngine.Random.Range(0, 1));
			break;
		// action is set to -1 first, so setAction(0) runs and restarts the run clip from frame 0.
		// Non-shooters walk slowly along paths and rely on the roll attack in updateMonster5.
		// Shooters run faster and never start the roll.
		case MONSTER5:
			timeNormal = 0.5f;
			setSeeker();
			hp = maxHp = 2000;
			action = -1;
			setAction(0);
			timeRate = 1;
			if(!isShoot)
			{
				speedPath = 4;
				setSpeed(50);
			}else
			{
				anim.speed = 3;
				speedPath = 10;
				// On level 28, Random.Range(0, 4) gives 0 to 3. A 0 makes a slower runner, a 1 a
				// faster one, and 2 or 3 keep the values just set.
				if(Main.level == 28)
				{
					int r = UnityEngine.Random.Range(0, 4);
					if(r == 0)
					{
						anim.speed = 2;
						speedPath = 6;
					}
					if(r == 1)
					{
						anim.speed = 3.5f;
						speedPath = 12;
					}
				}
			}
			break;
		// On level 8 MONSTER4 starts in the stationary laser state (action 2) instead of the hunt
		// (action 1). A timeRePath of 50000 pushes the timed repath far out, so new paths come
		// from the other StartPath calls in pathFinding.
		case MONSTER4:
			timeNormal = 0.15f;
			anim.speed = 1;
			setSeeker();
			maxHp = 500;
			setHp(maxHp);
			action = -1000;
			if(Main.level == 8)
			{
				setAction(2);
			}else
				setAction(1);
			speedPath = 10;
			pathStep = 2;
			timeRePath = 50000;
			break;
		// Animation events left over from an earlier life are cleared before setAction(0).
		// Non-shooters run along paths, and when they reach the target in pathFinding they damage
		// the Player on Main.target and die. Shooters stop and throw bombs in updateBomber.
		case BOMBER:
			action = -100;
			timeNormal = 0.15f;
			setSeeker();
			distanceToDie = 5;
			timeAction = 0;
			animEvent.isFinish = false;
			animEvent.isAttack = false;
			setAction(0);
			if(!isShoot)
			{
				maxHp = 200;
				speedPath = 12;
				pathStep = 2;
				timeRePath = 0.5f;
				child.GetComponentInChildren<SkinnedMeshRenderer>().material = material[1];
				if(MainUI.currPage == 4)
				{
					speedPath = 17;
				}		
				if(Main.level == 27)
				{
					speedPath = 7;
				}		
			}
			else
			{
				if(Main.level == 8)
				{
					maxHp = 1400;
					child.GetComponentInChildren<SkinnedMeshRenderer>().material = material[0];
				}
				else
				{
					child.GetComponentInChildren<SkinnedMeshRenderer>().material = material[0];
					maxHp = 700;
				}
				speedPath = 10;
				if(MainUI.currPage == 4)
				{
					// On page 4 a shooting bomber is marked notMove, which widens its engage range
					// and raises its bomb speed in updateBomber.
					setNotMove();
					speedPath = 13;
				}			
				pathStep = 3;
			}
			setHp(maxHp);
			break;
		// setBlood(-1) loads blood only when haveBlood was already set. timeDelay of 2 would hold
		// its updates, but BOSS0 calls setTimeDelay(0) right after setType.
		case ELECTRIC:
			setBlood(-1);
			timeDelay = 2;
			break;
		}
		// The model child is snapped onto the root, so the smoothing in pathFinding starts with no
		// offset.
		child.position = transform.position;
		child.rotation = transform.rotation;
		setHp();
		setDamage();
	}
	/// <summary>
	/// Current state of the per-kind state machine. -100 marks a dead boss, and setType sets -999
	/// before choosing the first state.
	/// </summary>
	int action = -10;
	/// <summary>
	/// Difficulty-based health, written to both hp and maxHp so the boss bar starts full. Example:
	/// MONSTER1 at scale 1 and Main.difficult 1 gets (int)(20 × 1) × 2 = 40, plus 50% on page 1 for
	/// 60, tripled in the tutorial to 180. Scale 1.5 uses 100 + 2 × 50 = 200 instead. Scale 2.5
	/// replaces the page bonus with 500 + 200 × difficulty, and the tutorial still triples it.
	/// </summary>
	void setHp()
	{
		switch(type)
		{
		case MONSTER1:
			hp = (int)(20 * scale) *((Main.difficult + 1));
			if(scale == 1.5f)
			{
				hp = 100 + (Main.difficult+1)*50;
			}
			if(MainUI.currPage == 1)
			{
				hp += hp*50/100;
			}
			if(scale == 2.5f)
			{
				hp = 500 + Main.difficult*200;
			}
			if(Main.isTutorial)
			{
				hp *= 3;
			}
			break;
		case BOSS0:
			hp = 7500 + Main.difficult*2500;
			break;
		case BOSS1:
			hp = 20000 + Main.difficult * 6000;
			break;
		case BOSS1_HAND:
			hp = 2400 + Main.difficult * 1000;
			break;
		case MONSTER2:
			// MONSTER2 gets 40 per difficulty step, doubled for non-shooters. At difficulty 0 that
			// is 80 for a runner and 40 for a shooter.
			hp = 40 * (Main.difficult + 1);
			if(!isShoot)
				hp *= 2;
			break;
		case MONSTER3:
			hp = 500 * (Main.difficult + 1);
			if(transform.localScale.x >= 10)
				hp *= 2;
			break;
		case MONSTER4:
			hp = 250 + Main.difficult*60;
			if(MainUI.currPage == 4)
			{
				hp *= 4;
			}
			break;
		// BOMBER at difficulty 1 starts from 360. A non-shooter gets 120, and on level 8 that is
		// halved to 60 and raised by 50 to 110. The tutorial fixes health at 100.
		case BOMBER:
			hp = 300 + Main.difficult*60;
			if(!isShoot)
				hp /= 3;
			if(Main.level == 8)
			{
				if(!isShoot)
					hp /= 2;
				hp += Main.difficult*50;
			}
			if(Main.isTutorial)
			{
				hp = 100;
			}			
			break;
		case BOSS2:
			hp = 20000 + Main.difficult*5000;
			break;
		case MONSTER5:
			hp = 300 + Main.difficult*100;
			break;
		// MONSTER6 at difficulty 2 gets 7000, or 2333 on level 13 after integer division.
		case MONSTER6:
			hp = 5000 + Main.difficult*1000;
			if(Main.level == 13)
			{
				hp /= 3;
			}
			break;
		case BOSS3:
			hp = 80000 + Main.difficult*20000;
			break;
		// A cactus whose scale matches none of the three values keeps the hp setType gave it.
		case CACTUS:
			if(scale == 0.5f)
			{
				hp = 1000 + Main.difficult*300;
			}else if(scale == 2)
			{
				hp = 2000 + Main.difficult*500;
			}else if(scale == 2.5f)
			{
				hp = 20000 + Main.difficult*7500;
			}
			break;
		case CACTUS_FLY:
			hp = 1500 + Main.difficult*500;
			break;
		case BOSS5:		
			hp = 150000 + Main.difficult*30000;
			break;
		case BOSS4:		
			hp = 300000 + Main.difficult*50000;
			break;
		case MONSTER7:	
			hp = 1000 + Main.difficult*300;
			break;
		default:
			// Every unlisted kind (roots, electric, plasma beam, acid ball and others) ends at
			// 20 hp.
			hp = 20;
			break;
		}
		maxHp = hp;
		setHp(hp);
	}
	/// <summary>
	/// Difficulty-based damage. MONSTER1 starts from a size value, 10 by default, and multiplies it
	/// by difficulty plus one. For example, scale 1.5 at difficulty 2 gives 20 × 3 = 60.
	/// </summary>
	void setDamage()
	{
		switch(type)
		{
		case MONSTER1:
			damage = 10;
			if(scale == 0.5f)
			{
				damage = 5;
			}else if(scale == 1.5f)
			{
				damage = 20;	
			}else if(scale == 2.5f)
			{
				damage = 50;
			}
			damage *= (Main.difficult + 1);
			break;
		case MONSTER2:
			if(isShoot)
				damage = 15 + Main.difficult * 7;
			else
				damage = 20 + Main.difficult * 15;
			break;
		// Percentages here use integer math. At difficulty 1, 40 becomes 60 for the large variant
		// and then 78 on level 17.
		case MONSTER3:
			damage = 30 + Main.difficult * 10;
			if(transform.localScale.x >= 10)
				damage += damage * 50 / 100;
			if(Main.level == 17)
				damage += damage * 30 / 100;
			break;
		case MONSTER4:
			// The halving is an integer division: difficulty 0 or 1 gives 1, and difficulty 2
			// gives 2.
			damage = 1 + Main.difficult/2;
			break;
		// Non-shooters get 10 more. Shooters on level 8 are multiplied by (5 + difficulty), for
		// example 20 × 6 = 120 at difficulty 1.
		case BOMBER:
			damage = 15 + Main.difficult * 5;
			if(!isShoot)
				damage += 10;
			else
				if(Main.level == 8)
			{
				damage *= 5 + Main.difficult;
			}
			
			break;
		case BOSS0:
			damage = 50 + Main.difficult*50;
			break;
		case BOSS2:
			damage = 50 + Main.difficult*25;
			break;
		case PLASMA_BEAM:
			damage = 40 + Main.difficult * 10;
			break;
		case ROOT2:
		case BOSS1_HAND:
			damage = 40 + Main.difficult * 15;
			break;
		case ELECTRIC:
			damage = 15 + Main.difficult * 3;
			break;
		case MONSTER5:
			damage = 60 + Main.difficult * 10;
			break;
		case MONSTER6:
			damage = 40 + Main.difficult * 10;
			break;
		case BOSS3:
			damage = 200 + Main.difficult * 70;
			break;
		case CACTUS:
			damage = 90 + Main.difficult * 25;
			break;
		case CACTUS_FLY:
			damage = 150 + Main.difficult * 40;
			break;
		case MONSTER7:
			damage = 100 + Main.difficult * 25;
			break;
		case BOSS5:		
			damage = 350 + Main.difficult*100;
			break;
		case BOSS4:		
			damage = 500 + Main.difficult*150;
			break;
		case ACID_BALL:
			damage = 30 + Main.difficult*10;
			break;
		default:
			damage = 10;
			break;
		}
	}
	/// <summary>
	/// Public switch read by ROOT and ROOT2, including in setType. Following roots chase Main.p;
	/// the others go straight ahead or to a fixed point.
	/// </summary>
	public bool isFollow;

	/// <summary>
	/// Seconds since setType for MONSTER5 and CACTUS. Their speed ramp starts once it passes a
	/// threshold.
	/// </summary>
	float timeMove = 0;
	Transform head;
	/// <summary>
	/// Hold time counted down at the top of Update. While it is positive, no per-kind update runs.
	/// </summary>
	float timeDelay;
	/// <summary>
	/// Enters state p and applies its entry effects for the current kind. Asking for the state
	/// already held does nothing, so update methods can call this every frame without restarting
	/// clips. Some update methods write action directly to skip these effects. Kinds without a
	/// branch here only cross-fade to "idle".
	/// </summary>
	public void setAction(int p)
	{
		if(action == p)
			return;
		action = p;
		if(type == BOSS5)
		{
			anim.speed = 1;
			timeAction = 0;
			if(action == 0)
			{
				anim.speed = 0.5f;
				crossFadeTo("rotate");
				lastForward = transform.forward;
			}
			if(action ==1)
			{
				crossFadeTo("idle");
			}
			// The BOSS5 attack speeds up as health falls: at or below 30% of maxHp the clip plays
			// at 2, and at or below 60% at 1.5. The clip name, "attack1" to "attack8", follows the
			// hand chosen in updateBoss5.
			if(action ==2)
			{
				if(hp <= maxHp*30/100)
				{
					anim.speed = 2;
				}else if(hp <= maxHp*60/100)
				{
					anim.speed = 1.5f;
				}else
				{
					anim.speed = 1;
				}
				crossFadeTo("attack" + (indexAnim+1));
				Main.sound.PlaySound(45);
			}
		}
		else if(type == CACTUS_FLY)
		{
			timeRate = 0;
			timeShoot = 0;
			timeSound = 0;
			if(action == -1)
			{
				transform.Find("shadow").gameObject.SetActive(false);
				anim.Play("idle");
			}
			if(action == 0)
			{
				moveChildSpeed = 15;
				rotateChildSpeed = 3;
				anim.Play("idle");
				setSpeed(7);
			}
			if(action == 1)
			{
				moveChildSpeed = 100;
				rotateChildSpeed = 35;
				timeAction = 0;
				setSpeed(80);
			}
		}
		else if(type == CACTUS)
		{
			timeAction = 0;
			if(action == 0)
			{
				lastPos = transform.position;
				playAnimTo("attack");
				transform.position -= transform.up * 5 * scale;
				child.transform.position = transform.position;
				GameObject e = Main.pool.getEffectPool(7);
				e.transform.position = lastPos;
				e.transform.rotation = transform.rotation;
			}
			if(action == 1)
			{
				playAnimTo("run");
			}
			if(action == 2)
			{
				playAnimTo("attack");
			}
			if(action == 3)
			{
				moveChildSpeed = 20;
				rotateChildSpeed = 5;
				playAnimTo("attack");
			}
		}
		else if(type == BOSS4)
		{
			anim.speed = 1;
			timeAction = 0;
			if(action == 0)
			{
				crossFadeTo("run");
			}
			if(action == 1)
			{
				crossFadeTo("idle");
			}
			if(action == 2)
			{
				anim.speed = 1;
				playAnimTo("attack");
			}
			if(action == 3)
			{
				// The climb clears hitCount, turns the root 45° and records lastForward. When the
				// climb ends, updateBoss4 faces the boss back along lastForward.
				hitCount = 0;
				playAnimTo("climp");
				transform.Rotate(0,45,0);
				lastForward = transform.forward;
			}
			if(action == 4)
			{
				anim.speed = 1;
				anim.Play("run");lastAnim = "run";
				setSeeker();
				rotateSpeed = 1;
			}
			if(action == 5)
			{
				anim.Play("attack"); lastAnim = "attack";
			}
			if(action == 6)
			{
				// Entering the web state with hitCount at 5 restarts both the count and the web
				// timer.
				if(hitCount == 5)
				{
					hitCount = 0;
					timeBoss0Shoot = 0;
				}
				anim.speed = 0.3f;
				anim.Play("web"); lastAnim = "web";
			}
			if(action == 7)
			{
				anim.Play("run"); lastAnim = "run";
			}
		}
		else if(type == MONSTER7)
		{
			if(action == 0)
			{
				anim.speed = 2;
				setSpeed(5);
				transform.gameObject.transform.Find("shadow").gameObject.SetActive(false);
			}
			if(action == 1)
			{
				transform.gameObject.transform.Find("shadow").gameObject.SetActive(true);
				setSeeker();
			}
			if(action == 2)
			{
				// The spider's leap freezes the animation and stores up and start position.
				// updateSpider uses them to keep the orientation and to return to lastPos.
				anim.speed = 0;
				lastUp = transform.up;
				lastPos = transform.position;
			}
		}
		else if(type == BOSS3)
		{
			// Below 70% health BOSS3 moves ten waypoints per step. Action 1 reads that step size
			// to play its walk at double speed.
			if(hp < maxHp * 70 /100)
			{
				pathStep = 10;
			}
			timeAction =0;
			animEvent.isThrow = false;animEvent.isAttack = false; animEvent.isFinish = false;
			anim.speed = 1;
			if(action == 0)
			{
				// A bullet released by a throw is put back under lastParent at its stored local
				// pose. Before the first throw lastParent is null and this is skipped.
				if(Main.getInstance().bossBullet != null && lastParent != null)
				{
					Main.getInstance().bossBullet.transform.SetParent(lastParent);
					Main.getInstance().bossBullet.transform.localPosition = lastLocalBullet;
					Main.getInstance().bossBullet.transform.localEulerAngles = lastLocalAngleBullet;
				}
				if(hp < maxHp * 30 /100)
				{
					anim.speed = 1.7f;
				}
				anim.Play("Grab");
			}
			if(action == 1)
			{
				if(pathStep == 10)
				{
					anim.speed = 2;
				}
				anim.Play("Walk");
			}
			if(action == 2)
			{
				anim.Play("Throw");
				if(hp < maxHp * 30 /100)
				{
					anim.speed = 2;
				}
			}
			if(action == 3)
			{
				anim.Play("Throw");
				if(hp < maxHp * 30 /100)
				{
					anim.speed = 2;
				}
			}
			if(action == 4)
			{
				if(hp < maxHp / 2)
				{
					anim.speed = 2;
				}
				anim.Play("Smash");
			}
			if(action == 5)
			{
				anim.Play("Walk2");
				pointIn = getNearestPoint();
			}
		}
		else if(type == MONSTER6)
		{
			anim.speed = 1;
			// MONSTER6 states: in 0 it is hidden, with its collider off and the hide clip held at
			// its end. In 1 it rises, because updateMonster6 plays the hide clip backwards from
			// timeAction 1. In 2 it shoots with the collider on, and in 3 it hides again.
			if(action == 0)
			{
				GetComponentInChildren<BoxCollider>().enabled = false;
				anim.Play("hide", 0, 1);
				transform.GetChild(1).gameObject.SetActive(true);
			}
			if(action == 1)
			{
				GetComponentInChildren<BoxCollider>().enabled = true;
				timeAction = 1;
			}
			if(action == 2)
			{
				anim.speed = 0.3f;
				anim.Play("shoot");
				GetComponentInChildren<BoxCollider>().enabled = true;
			}
			if(action == 3)
			{
				anim.Play("hide");
				transform.GetChild(1).gameObject.SetActive(false);
				GetComponentInChildren<BoxCollider>().enabled = false;
			}
		}
		else if(type == BOSS0){
			// BOSS0 state entries restart timeBoss0Shoot, which each state then uses as its own
			// timer.
			anim.speed = 1;
			timeBoss0Shoot = 0;
			if(action ==-1)
			{
				anim.CrossFade("idle", 0.5f);
			}
			if(action ==0)
			{
				anim.CrossFade("run", 0.5f);
			}
			if(action ==1)
			{
				anim.CrossFade("idle", 0.5f);
				anim.speed = 3;
			}
			if(action ==2)
			{
				anim.CrossFade("run", 0.5f);
				anim.speed = 2;
				setSpeed(50);
			}
			if(action ==3)
			{
				anim.speed = 1;
				anim.CrossFade("run", 0.5f);
				anim.speed = 0.5f;
			}
		}else if(type == BOSS1){
			timeSound = 0;
			timeBoss0Shoot = 0;
			if(action ==-1)
			{
				anim.CrossFade("idle", 0.5f);
			}
			// The BOSS1 root attack shows the Enemy on Main's bossTransform and reconfigures it as
			// ROOT2. The root is therefore a separate enemy, driven by updateRoot2.
			if(action ==2)
			{
				anim.CrossFade("attack", 0.5f);
				Main.getInstance().bossTransform.gameObject.SetActive(true);
				Main.getInstance().bossTransform.gameObject.GetComponent<Enemy>().child.gameObject.SetActive(true);
				Main.getInstance().bossTransform.gameObject.GetComponent<Enemy>().setType(ROOT2);
			}
			if(action ==4)
			{
				anim.Play("attack");
			}
		}else if(type == BOMBER){
			if(action ==0)
			{
				if(isShoot)
				{
					anim.speed = 6;
				}else
				{
					anim.speed = 12;
				}
				if(Main.level == 27)
				{
					anim.speed = 4;
				}
				anim.Play("run");
			}
			if(action == 1)
			{
				anim.speed = 1;
				anim.Play("attack");
			}
		}else if(type == MONSTER4)
		{
			// The laser's line renderer is 20 wide while attacking and 4 while hunting.
			if(action == 0)
			{
				anim.speed = 1;
				anim.Play("attack");
				child.gameObject.transform.GetChild(0).GetChild(1).GetComponent<LineRenderer>().widthMultiplier = 20;
			}
			if(action == 1)
			{
				anim.speed = 2;
				anim.Play("run");
				child.gameObject.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
				child.gameObject.transform.GetChild(0).GetChild(1).GetComponent<LineRenderer>().widthMultiplier = 4;
			}
			if(action == 2)
			{
				anim.speed = 1;
				anim.Play("attack");
				child.gameObject.transform.GetChild(0).GetChild(1).GetComponent<LineRenderer>().widthMultiplier = 20;
			}
			if(action == 3)
			{
				setSpeed(10);
				anim.speed = 1;
				anim.Play("run");
			}
		}
		else if(type == BOSS2)
		{			
			// Every BOSS2 state entry resets the timer, hides the first child of child and sets
			// the turn rate back to 10.
			timeAction = 0;
			child.GetChild(0).gameObject.SetActive(false);
			rotateSpeed = 10;
			if(action == 0)
			{
				if(Main.hintID == 2)
				{
					Main.hintID = 1;
				}
				Main.setHintBoss(2, 2);
				speedPath = 10;
				anim.Play("fly");
				transform.Find("collider").GetComponent<BoxCollider>().enabled = true;
				ParticleSystem[] vPS = child.Find("root").GetComponentsInChildren<ParticleSystem>();
				for(int i =0;i<vPS.Length;i++)
				{
					vPS[i].loop = true;
					vPS[i].Play();
				}
				Main.sound.PlayerLoopingSound(30);
			}
			if(action == 1)
			{
				setSeeker();
				anim.Play("fly");
				transform.Find("collider").GetComponent<BoxCollider>().enabled = false;
			}
			if(action == 2)
			{
				anim.Play("flyShoot");
				speedPath = 15;
				rotateSpeed = 1;
				Main.sound.PlayerLoopingSound(32);
			}
			if(action == 3)
			{
				anim.Play("fly");
				child.GetChild(0).gameObject.SetActive(true);
				transform.Find("collider").GetComponent<BoxCollider>().enabled = true;
			}
			if(action == 4)
			{
				speedPath = 10;
				rotateSpeed = 1;
				anim.Play("flyShoot");
			}
			if(action == 5)
			{
				GameObject g = Main.pool.getBulletPool(12);
				g.transform.SetParent(child);
				g.transform.eulerAngles = Vector3.zero;
				g.transform.localScale = Vector3.one/5;
				g.transform.localPosition = new Vector3(0, 1.2f, 0);
				g.transform.forward = child.forward;
				g.GetComponent<Bullet>().setLife(10);
				g.GetComponent<Bullet>().setPool(true);
				g.GetComponent<Bullet>().setType(Bullet.LASER_MONSTER);
				ParticleSystem[] vPS = child.Find("root").GetComponentsInChildren<ParticleSystem>();
				anim.Play("run");
				for(int i =0;i<vPS.Length;i++)
				{
					vPS[i].loop = false;
					vPS[i].Stop();
				}
				Main.sound.StopSound(30);
			}
		}else if(type == MONSTER5)
		{
			anim.speed = 1;
			if(isShoot)
			{
				anim.speed = 2;
			}
			// Only the spin state (2) sets notUpdateChild. updateMonster5 then drives child
			// itself.
			notUpdateChild = false;
			if(action == 0)
			{
				anim.Play("run", 0, 0);
				child.Find("smoke").GetComponent<ParticleSystem>().Stop();
			}
			if(action == 1)
			{
				child.Find("smoke").GetComponent<ParticleSystem>().Stop();
				anim.Play("roll", 0, 0);
			}
			if(action == 2)
			{
				notUpdateChild = true;
				anim.Play("spin", 0, 0);
				child.Find("smoke").GetComponent<ParticleSystem>().Play();
			}
			if(action == 3)
			{
				child.Find("smoke").GetComponent<ParticleSystem>().Stop();
			}
		}
		else{ if(anim != null)
			anim.CrossFade("idle", 0.5f);}
	}
	/// <summary>
	/// Any id other than -1 turns on haveBlood. The blood effect is loaded once and hidden until
	/// hitHp shows it, so later calls with another id keep the first effect.
	/// </summary>
	public void setBlood(int bloodID)
	{
		if(bloodID != -1)
		haveBlood = true;
		if(haveBlood && blood == null)
		{
			blood = Lib.loadGameObj(LoadResources.blood[bloodID]);
			blood.SetActive(false);
		}
	}
	
	public int getHp()
	{
		return hp;
	}
	public GameObject getExplodeEff()
	{
		return explodeEff;
	}
	int exID;
	/// <summary>
	/// exID is stored even when the effect already exists or id is -1. explode later parents the
	/// effect under deadExplodeParent[exID].
	/// </summary>
	public void setExplodeEff(int id)
	{
		exID = id;
		if(id == -1)
			return;
		if(explodeEff != null)
			return;
		explodeEff = Lib.loadGameObj(LoadResources.deadExplode[id]);
		explodeEff.SetActive(false);	
	}
	float lastScale;
	float lastChildScale;
	/// <summary>
	/// Replaces the base scales that setType restores, for both the root and child.
	/// </summary>
	public void setLastScale(float sc)
	{
		lastScale = sc;
		lastChildScale = sc;
	}
	/// <summary>
	/// The prefab's scales become the base that setType restores on every reuse.
	/// </summary>
	void Awake(){
		init();
		lastScale = transform.localScale.x;
		lastChildScale = child.transform.localScale.x;
	}
	public void setTimeDelay(float t){
		timeDelay = t;
	}
	Vector3 node;
	float randomCount;

	int index;
	float repeatRate;
	RaycastHit hit;
	public bool isBoss;
	GraphNode lastNode;
	
	bool notLock;
	float rate;
	float timeFinding;
	/// <summary>
	/// Makes the single node stored by lockNode walkable again. Bosses, BOSS0, MONSTER4 and objects
	/// with notLock never lock nodes, so they return early.
	/// </summary>
	void releaseNode()
	{
		if(notLock)
			return;
		if (isBoss) {
			return;
		}
		if(type == BOSS0)
		{
			return;
		}
		if(type == MONSTER4)
			return;
		if(lastNode != null)
		if(!lastNode.Walkable)
			lastNode.Walkable = true;
	}
	/// <summary>
	/// Marks the current path node as not walkable, so other walkers' paths avoid it. Only a node
	/// strictly past pathStep and before the last one is locked, so neither the start nor the goal
	/// is blocked. Only one node is remembered, and releaseNode frees it before each new path or
	/// step.
	/// </summary>
	void lockNode()
	{
		if(notLock)
			return;
		if(type == MONSTER4)
			return;
		if(type == BOSS0)
		{
			return;
		}
		if (isBoss) {
			return;
		}
		if (currP != null && index > pathStep && index < currP.path.Count - 1) {
			if (currP.path [index].Walkable) {
				currP.path [index].Walkable = false;
				lastNode = currP.path [index];
			}
		}
	}
	Vector3 posTo;
	/// <summary>
	/// Moves one frame along vPath toward targetPosition. In order, it waits for a path, handles
	/// arrival at the target per kind, advances past reached waypoints, requests a new path on a
	/// timer, then steps the root onto the ground below and eases child after it. A null
	/// Main.target drops the enemy into state -1.
	/// </summary>
	void pathFinding(Vector3 targetPosition) {
		if(Main.target == null && anim != null)
		{
			setAction(-1);
			return;
		}
		
		// While no path is held, only the timer runs. With timeRePath 1, a target 10 units away is
		// asked for again every 2 seconds, and one 20 units away every 4.
		if (vPath.Count == 0) {
			float rateRePath = timeRePath;
			float d = Vector3.Distance(transform.position, targetPosition);
			if(d > 8 && d < 16)
				rateRePath *= 2;
			if(d >= 16)
				rateRePath *= 4;
			repeatRate += Time.deltaTime;
			if (repeatRate > rateRePath) {
				repeatRate = 0;
				
				releaseNode();
				seeker.StartPath (transform.position, targetPosition);
			}
			return;
		}
		
		// A shield on Main.p raises the reach distance to at least 6.
		float distDie = distanceToDie;
		if(Main.p.haveShield() && distDie < 6)
		{
			distDie = 6;
			
		}
		// On arrival, MONSTER7 and CACTUS switch to their attack state. Roots and bosses request a
		// path from here to the target. MONSTER4, MONSTER5 and PLASMA_BEAM request a path to
		// Main.p. Every other kind damages the Player on Main.target and dies.
		if (Vector3.Distance (transform.position, targetPosition) <= distDie) {
			releaseNode();
			if(type == MONSTER7)
			{
				setAction(2);
			}else if(type == CACTUS)
			{
				setAction(2);
			}else
			{
				if(type == ROOT || isBoss || type == ROOT2)
				{
					currP = null;
					repeatRate = 0;
					seeker.StartPath (transform.position, targetPosition);
				}else{
					if(type == MONSTER4 || type == MONSTER5 || type == PLASMA_BEAM || type == MONSTER5)
					{

						seeker.StartPath (transform.position, Main.p.transform.position);

					}else{
						currP = null;
						Main.target.GetComponent<Player>().hitHp(damage, hit.point, transform.rotation);
						die(transform.position, transform.up);
					}
				}
				return;
			}
		}
		// The index is clamped because a new path can be shorter than the index left from the
		// previous one.
		if (index > vPath.Count - 1)
			index = vPath.Count - 1;
		node = vPath[index];

		// Within reach of the waypoint, the enemy jumps pathStep waypoints ahead. Running past the
		// end clears vPath and asks for a new path, and this frame has no movement.
		if (Vector3.Distance (node, transform.position) <= distanceToDie) {
			releaseNode();
			index+=pathStep;
			if (index > vPath.Count - 1) {
				vPath.Clear();
				seeker.StartPath (transform.position, targetPosition);
				return;
			}
			lockNode();
		}
		// This is the same distance-scaled timer as above, applied while a path is held, so moving
		// targets keep being followed.
		float distDie2 = timeRePath;
		float dTarget = Vector3.Distance(transform.position, targetPosition);
		if(dTarget > 8 && dTarget < 16)
			distDie2 *= 2;
		if(dTarget >= 16)
			distDie2 *= 4;
		repeatRate += Time.deltaTime;
		if (repeatRate > distDie2) {
			repeatRate = 0;
			
			releaseNode();
			seeker.StartPath (transform.position, targetPosition);
		}
		// vNext is this frame's step toward the waypoint, and vNextOut is the same point one unit
		// higher along up.
		Vector3 vNextOut = delta + transform.position + transform.up + (node - transform.position).normalized * speedPath * Time.deltaTime ;
		Vector3 vNext = delta+transform.position  + (node - transform.position).normalized * speedPath * Time.deltaTime;
		
		LayerMask layerNew = getNearLayerByUp(vNext);
		Vector3 newFor = vNext - transform.position;
		Vector3 newUp = transform.up;
		rate += Time.deltaTime;
		rate = 0;
		// The ray runs from vNextOut along -up for 3 units on the layer chosen for this step. A
		// hit puts the root on that surface and turns it to the surface normal. A miss resets the
		// layer check and moves the root freely to vNext.
		if (Physics.Raycast (vNextOut, vNext - vNextOut, out hit, 3, layerNew)) {
			newFor = hit.point - transform.position;
			newUp = hit.normal;
			transform.position = hit.point;
		} else {
			resetLayerCheck();
			transform.position = vNext;
		}
		// Forward is turned first and up second, so the surface normal wins over the heading.
		transform.rotation = Quaternion.FromToRotation (transform.forward, newFor) * transform.rotation;
		transform.rotation = Quaternion.FromToRotation (transform.up, newUp) * transform.rotation;
		child.rotation = Quaternion.Slerp (child.rotation, transform.rotation, Time.deltaTime * rotateSpeed);
		
		// child chases the step point plus vChildTo at moveSpeed, and snaps onto it once within
		// 0.5 units.
		Vector3 p2To = vNext + vChildTo;
		if(Vector3.Distance(child.transform.position, p2To) > 0.5f)
		child.position = Vector3.MoveTowards(child.position, p2To, moveSpeed * Time.deltaTime);
		else
			child.position = p2To;
		// Near Main's boss, MONSTER1 dies within 3.5 units, and MONSTER2 within 5 units unless
		// that boss's Enemy is shooting.
		if(Main.getInstance().bossTransform != null)
		{
			if(type == MONSTER1 && Vector3.Distance(Main.getInstance().bossTransform.position, transform.position) <= 3.5f)
			{
			if(type == MONSTER1)
				die(transform.position, transform.up);
			}
			if(type == MONSTER2 && Vector3.Distance(Main.getInstance().bossTransform.position, transform.position) <= 5)
			{
			if(!Main.getInstance().bossTransform.GetComponentInChildren<Enemy>().isShoot)
					die(transform.position, transform.up);
			}
		}
	}
	Vector3 lastPos;
	/// <summary>
	/// ROOT in action 0 creeps toward Main.p: directly when following and within 10 units, along a
	/// path beyond that, and straight ahead when not following or while Main.p has a shield.
	/// Getting within 3 units of an unshielded Main.p starts a grab. Action -1 holds the grab.
	/// </summary>
	void updateRoot()
	{
		if(Main.target == null)
			return;
		if(action == 0)
		{
			
			if(isFollow && !Main.p.haveShield())
			{
				if(Vector3.Distance(transform.position, Main.p.transform.position)<10)
				{
				updateMoveToDirection(Main.p.transform.position - transform.position);
				}else
				{
					pathFinding(Main.p.transform.position);
				}
			}
			else
			{
				updateMoveToDirection(transform.forward);
			}
			// If Main.p is not stopped yet, this root grabs: it stops its particles, shows its
			// effect on Main.p, sets stopMove and switches to -1 directly, so setAction runs
			// nothing.
			if(Vector3.Distance(transform.position, Main.p.transform.position)<= 3 && !Main.p.haveShield())
			{
				if(!Main.p.stopMove)
				{
					action = -1;
					EllipsoidParticleEmitter[] es = child.GetComponentsInChildren<EllipsoidParticleEmitter>();
					for(int i = 0;i<es.Length;i++)
					{
						es[i].emit = false;
					}
					explodeEff.SetActive(true);
					explodeEff.GetComponentInChildren<Animation>().Play("begin");
					explodeEff.transform.position = Main.p.transform.position;
					explodeEff.transform.rotation = Main.p.transform.rotation;
					Main.p.stopMove = true;
					Main.sound.PlaySound(21);
				}
				else
				{
					// If Main.p is already stopped, a following root goes back to lastPos,
					// re-emits and waits 5 seconds.
					if(isFollow)
					{
					transform.position = lastPos;
					child.transform.position = lastPos;
					action = 0;
					EllipsoidParticleEmitter[] es = child.GetComponentsInChildren<EllipsoidParticleEmitter>();
					for(int i = 0;i<es.Length;i++)
					{
						es[i].emit = true;
					}	
					timeDelay = 5;
					}
				}
					
			}
		}
		// The grab lasts 3 seconds. Then the effect plays "end", the root returns to lastPos,
		// Main.p.stopMove is cleared and the root waits another 3 seconds.
		if(action == -1)
		{
			timeShoot += Time.deltaTime;
			if(timeShoot > 3)
			{
				timeShoot = 0;
				explodeEff.GetComponent<Animation>().Play("end");
				transform.position = lastPos;
				child.transform.position = lastPos;
				action = 0;
				Main.p.stopMove = false;
				EllipsoidParticleEmitter[] es = child.GetComponentsInChildren<EllipsoidParticleEmitter>();
				for(int i = 0;i<es.Length;i++)
				{
					es[i].emit = true;
				}
				timeDelay = 3;
			}
		}
	}
	/// <summary>
	/// Turret cycle for MONSTER6: rise (1), shoot (2), hide (3), rise again after 6 seconds. On
	/// level 13 the first rise starts almost at once. In state 2 it also gives contact damage and,
	/// on level 12, opens a MONSTER5 portal after 10 seconds.
	/// </summary>
	void updateMonster6()
	{
		if(Main.p == null)
			return;
		if(action == 0 && Main.level == 13)
		{
			timeAction +=Time.deltaTime;
			if(timeAction > 0.01f)
			{
				timeAction = 0;
				setAction(1);
			}

		}
		if(action == 1)
		{
			// timeAction starts at 1 on entry and counts down, so the hide clip plays backwards to
			// 0, and the shooting state follows.
			timeAction -= Time.deltaTime;
			anim.Play("hide", 0, timeAction);
			if(timeAction <= 0)
			{
				timeAction = 0;
				setAction(2);
			}
		}
		if(action == 2)
		{
			// The forward and up corrections are applied twice. Each up correction partly undoes
			// the forward turn, so the second pair leaves child facing closer to Main.p with the
			// same up.
			Vector3  targetPosition = child.up;
			child.rotation = Quaternion.FromToRotation (child.forward, Main.p.transform.position - child.transform.position) * child.rotation;
			child.rotation = Quaternion.FromToRotation (child.up, targetPosition) * child.rotation;
			child.rotation = Quaternion.FromToRotation (child.forward, Main.p.transform.position - child.transform.position) * child.rotation;
			child.rotation = Quaternion.FromToRotation (child.up, targetPosition) * child.rotation;
				// The attack event from the clip fires one rolling rock from bullet pool 16, aimed
				// along this enemy's up and carrying its damage.
				if(animEvent.isAttack)
				{
					animEvent.isAttack = false;
					GameObject acidBall = Main.pool.getBulletPool(16);
					int speedBullet = 15;
					acidBall.GetComponent<Bullet>().setSpeed(speedBullet);
					acidBall.GetComponent<Bullet>().setLife(10);
					acidBall.GetComponent<Bullet>().setPool(true);
					acidBall.GetComponent<Bullet>().setPlayerHit();
					acidBall.transform.position = child.transform.position + child.transform.forward + child.transform.right + child.transform.up*2 ;
					acidBall.transform.rotation = child.transform.rotation;
					acidBall.transform.rotation = Quaternion.FromToRotation(acidBall.transform.forward, transform.up) * acidBall.transform.rotation;
					acidBall.GetComponent<Bullet>().setChild();
					acidBall.GetComponent<Bullet>().setType(Bullet.ROCK_ROLL);
					acidBall.GetComponent<Bullet>().damage = damage;
					if(Main.inPlayerRange(gameObject))
					Main.sound.PlaySound(13);
				}
			timeAction+= Time.deltaTime;
			// On level 12, after 10 seconds of shooting, the portal child of the planet's "Portal"
			// with this object's sibling index spawns MONSTER5. Higher difficulty gives a shorter
			// timeLive and a larger max: 2.5 and 4 at difficulty 0, 1.5 and 6 at difficulty 2.
			if(Main.level == 12  && timeAction > 10)
			{
				timeAction = 0;
				float timeLive = 2.5f;
				int max = 4;
				if(Main.difficult == 1)
				{
					timeLive = 2;
					max = 5;
				}
				if(Main.difficult == 2)
				{
					timeLive = 1.5f;
					max = 6;
				}
				Transform HoldPortal = Main.planet.Find("Portal");
				RandomCreate.createMonterPortal(HoldPortal.GetChild(transform.GetSiblingIndex()), 2,MONSTER5, timeLive, max ,true);
				setAction(3);
			}
			// Every 0.3 seconds, Main.p within 3 units takes a fixed 10 damage and is pushed back.
			timeShoot +=Time.deltaTime;
			if(timeShoot > 0.3f)
			{
				timeShoot = 0;
				if(Vector3.Distance(gameObject.transform.position, Main.p.transform.position) <= 3)
				{
					Main.p.hitHp(10, hit.point, Main.p.transform.rotation);
					Main.getInstance().moveBack(-(Main.p.transform.position - transform.position), 0.25f);
				}

			}
		}
		if(action == 3)
		{
			timeAction+=Time.deltaTime;
			if(timeAction > 6)
			{
				timeAction = 0;
				setAction(1);
			}
		}
	}
	
	float timeSound;
	float timeSound2;
	/// <summary>
	/// MONSTER5 chases, then charges: after 1 second within 30 units a non-shooter winds up for 1
	/// second (action 1) and rolls straight ahead (action 2). It recovers in action 3 and runs
	/// again. Contact damage ticks every 0.3 seconds outside the roll.
	/// </summary>
	void updateMonster5()
	{
		timeMove += Time.deltaTime;
		// Speed ramp: after t1 seconds alive, every t2 seconds speedPath grows by 1 and the clip
		// speed by the same ratio, until speedPath reaches 13. For example, 4 at clip speed 1
		// becomes 5 at 1.25. Level 29 starts the ramp at once and steps every 4 seconds.
		if(speedPath < 13)
		{
			float t1 = 10;
			float t2 = 8;
			if(Main.level == 29)
			{
				t1 = 0;
				t2 =  4;
			}
			if(timeMove > t1)
			{
			timeFinding +=Time.deltaTime;
				if(timeFinding > t2)
				{
					timeFinding = 0;
					float lastSpeed = speedPath;
					float lastAnimSpeed = anim.speed;
					speedPath ++;
					anim.speed = (speedPath/lastSpeed)*lastAnimSpeed;
				}
			}
		}
		if(Main.p == null)
			return;
		if(action == 0 || action ==1 || action == 3)
		{
			timeShoot +=Time.deltaTime;
			if(timeShoot > 0.3f)
			{
				timeShoot = 0;
				if(Vector3.Distance(gameObject.transform.position, Main.p.transform.position) <= 3)
				{
					Main.p.hitHp(damage, hit.point, Main.p.transform.rotation);
					Main.getInstance().moveBack(-(Main.p.transform.position - transform.position), 0.25f);
				}
			}
		}
		if(action == 0)
		{
			pathFinding(Main.p.transform.position);
			if(Vector3.Distance(transform.position, Main.p.transform.position) <=30 && !isShoot)
			{
				timeAction +=Time.deltaTime;
				if(timeAction > 1)
				{
					timeAction = 0;
					setAction(1);
				}
			}
		}
		if(action == 1)
		{
			Quaternion vTo = Quaternion.FromToRotation(child.transform.up, transform.up) * child.transform.rotation;

			child.transform.rotation = Quaternion.Slerp(child.transform.rotation, vTo, Time.deltaTime * 35);
			timeAction+= Time.deltaTime;
			if(timeAction >= 1)
			{
				timeAction = 0;
				setAction(2);
				timeSound = 0.5f;
			}
		}
		if(action == 2)
		{
			updateMoveToDirection(transform.forward);
			Quaternion vTo = Quaternion.FromToRotation(child.transform.up, transform.up) * child.transform.rotation;
			child.rotation = Quaternion.Slerp(child.transform.rotation, vTo, Time.deltaTime * 35);
			child.position = Vector3.MoveTowards(child.position, transform.position, 60 * Time.deltaTime);
			// Two one-unit rays, one to each side of the body, look ahead. When the hit object's
			// layer is 9, Main.p takes damage and is knocked back, and the roll ends in action 3.
			// Any other surface kills the roller.
			Ray r = new Ray(transform.position+transform.right, transform.forward);
			timeSound += Time.deltaTime;
			if(timeSound > 0.5f)
			{
				timeSound = 0;
				if(Main.inPlayerRange(gameObject))
				Main.sound.PlaySound(33);
			}
			RaycastHit hit;
			if(Physics.Raycast(r, out hit, 1, layerPlayer | layerPlanet2))
			{
				if(hit.transform.gameObject.layer == 9)
				{
					Main.p.hitHp(damage, this.hit.point, Main.p.transform.rotation);
					Main.getInstance().moveBack(-transform.forward, 0.5f);
					child.GetChild(3).GetComponent<ParticleSystem>().Play();
					setAction(3);
					timeAction = 1;
					Main.sound.PlaySound(28);
				}else
				{
					die(transform.position, transform.up);
				}
			}else
			{
				Ray r2 = new Ray(transform.position-transform.right, transform.forward);
				RaycastHit hit2;
				if(Physics.Raycast(r2, out hit2, 1, layerPlayer | layerPlanet2))
				{
					if(hit2.transform.gameObject.layer == 9)
					{
						Main.p.hitHp(damage, hit2.point, Main.p.transform.rotation);
						Main.getInstance().moveBack(-transform.forward, 0.5f);
						child.GetChild(3).GetComponent<ParticleSystem>().Play();
						setAction(3);
						timeAction = 1;
						Main.sound.PlaySound(28);
					}else
					{
						die(transform.position, transform.up);
					}
				}
			}
			
			// A roll that hits nothing ends after 10 seconds.
			timeAction += Time.deltaTime;
			if(timeAction > 10)
			{
				timeAction = 1;
				setAction(3);
			}
		}
		if(action == 3)
		{
			Quaternion vTo = Quaternion.FromToRotation(child.transform.up, transform.up) * child.transform.rotation;
			child.rotation = Quaternion.Slerp(child.transform.rotation, vTo, Time.deltaTime * 35);
			// Recovery plays the roll clip backwards at a third of real time, so going from 1 to 0
			// takes 3 seconds before running resumes.
			anim.Play("roll", 0,timeAction);
			timeAction -= Time.deltaTime/3;
			if(timeAction <= 0)
			{
				timeAction = 0;
				setAction(0);
			}
		}
	}
	/// <summary>
	/// MONSTER4 hunts Main.p along paths (action 1) and stops to fire a laser once a forward ray,
	/// cast from one unit to its left, meets layerPlayer within 30 units (action 0). Action 2 is a
	/// stationary variant that fires for a long time, and action 3 then strafes sideways with the
	/// laser on.
	/// </summary>
	void updateMonster4()
	{
		if(Main.p == null)
			return;
		if(action == 0 )
		{
			// The attack event turns on child's second child as a laser bullet with a 5-second
			// life and freezes the clip. After 5 seconds the clip resumes at 0.3, and its finish
			// event returns to the hunt.
			if(animEvent.isAttack)
			{
				animEvent.isAttack = false;
				child.GetChild(1).gameObject.SetActive(true);
				anim.speed = 0;
				GameObject laser = child.GetChild(1).gameObject;
				laser.GetComponent<Bullet>().setLife(5);
				laser.GetComponent<Bullet>().setPool(true);
				laser.GetComponent<Bullet>().setType(Bullet.LASER_MONSTER);
				
			}
			timeShoot +=Time.deltaTime;
			if(timeShoot > 5)
			{
				anim.speed = 0.3f;
			}
			timeSound += Time.deltaTime;
			if(timeSound > 0.5f)
			{
				timeSound = 0;
				Main.sound.PlaySound(29);
			}
			if(animEvent.isFinish)
			{
				timeShoot = 0;
				animEvent.isFinish = false;
				anim.speed = 1;
				setAction(1);
			}
			// The root turns slowly toward Main.p at rate 1.5 and keeps its up, and child copies
			// the result.
			Vector3  targetPosition = transform.up;
			var rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
			transform.rotation = Quaternion.Slerp (transform.rotation, rotation, 1.5f * Time.deltaTime);
			transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
			child.rotation = transform.rotation;
			
		}
		if(action == 1)
		{
			posTo = Main.p.transform.position;
			pathFinding(Main.p.transform.position);
			Ray r = new Ray(transform.position-transform.right	, transform.forward);
			Ray r2 = new Ray(transform.position-transform.right	, transform.forward);
			timeSound +=Time.deltaTime;
			if(timeSound > 0.4f)
			{
				timeSound = 0;
				if(Main.inPlayerRange(gameObject))
				Main.sound.PlaySound(18);
			}
			if(Physics.Raycast(r, out hit, 30, layerPlayer))
			{
				
				
				Vector3  targetPosition = transform.up;
				var rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
				transform.rotation = Quaternion.Slerp (transform.rotation, rotation,  3 * Time.deltaTime);
		
				transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
				child.rotation = transform.rotation;
				setAction(0);
				
			}else if(Physics.Raycast(r2, out hit, 30, layerPlayer))
			{
				
				
				Vector3  targetPosition = transform.up;
				var rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
				transform.rotation = Quaternion.Slerp (transform.rotation, rotation,  3 * Time.deltaTime);
		
				transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
				child.rotation = transform.rotation;
				setAction(0);
				
			}
		}
		if(action == 2)
		{
			if(animEvent.isAttack)
			{
				animEvent.isAttack = false;
				anim.speed = 0;
			}
			timeShoot +=Time.deltaTime;
			// One second into action 2, the short beam is swapped for the laser bullet with a
			// 5000-second life, and the enemy starts strafing.
			if(timeShoot > 1f)
			{
				timeShoot = 0;
				child.GetChild(0).GetChild(1).gameObject.SetActive(false);
				child.GetChild(1).gameObject.SetActive(true);
				GameObject laser = child.GetChild(1).gameObject;
				laser.GetComponent<Bullet>().setLife(5000);
				laser.GetComponent<Bullet>().setPool(true);
				laser.GetComponent<Bullet>().setType(Bullet.LASER_MONSTER);
					anim.Play("run");
				setAction(3);
			}
		}
		
		if(action ==3)
		{
			timeSound +=Time.deltaTime;
			if(timeSound > 0.45f)
			{
				timeSound = 0;
				Main.sound.PlaySound(29);
			}
			updateMoveToDirection(transform.right);
		}
	}
	
	Vector3 lastForward;
	public float getTimeAction()
	{
		return timeAction;
	}
	public int getAction()
	{
		return action;
	}
	int hitCount;
	bool isUp;
	bool isDown;
	Transform lastParent;
	/// <summary>
	/// Per-frame driver. In order, it checks the ship phase, a missing or dead Main.p, ship action
	/// 4 or more, the hold time and the lifetime, and then runs the update method for the kind. For
	/// bosses it then eases the health bar toward currFillHp. An exception anywhere inside is
	/// caught and discarded, which ends this enemy's work for that frame only.
	/// </summary>
	void Update(){
		try{
			// While Main.startShip holds and Main.shipAction is 2 or less, only plasma beams
			// update. BOSS3 is exempt and runs normally.
			if(type != BOSS3 && (Main.startShip && Main.shipAction <= 2))
			{
				if(type == PLASMA_BEAM)
				{
					updatePlasmaBeam();
				}
				return;
			}
			// With Main.p missing or at no health, and again from Main.shipAction 4, enemies slow
			// their clip to 0.1 and fade to idle.
			if(Main.p == null || Main.p.getHp() <= 0)
			{
				if(anim != null)
				{
					anim.speed = 0.1f;
				}
				crossFadeTo("idle");
				return;
			}
			if(Main.shipAction >= 4)
			{
				if(anim != null)
				{
					anim.speed = 0.1f;
				}
				crossFadeTo("idle");
				return;
			}
			// While the hold time runs, BOSS4 shows boss hint (3,0), and (3,1) in the last 2
			// seconds. When it ends, ROOT2 starts emitting and BOSS2 requests its first path.
			if(timeDelay > 0)
			{
				timeDelay -= Time.deltaTime;
				if(type == BOSS4)
				{
					Main.setHintBoss(3,0);
					if(timeDelay < 2)
					{
						Main.setHintBoss(3,1);
					}
				}
				if(timeDelay <= 0)
				{
					if(type == ROOT2)
					{
						EllipsoidParticleEmitter[] es = child.GetComponentsInChildren<EllipsoidParticleEmitter>();
						for(int i = 0;i<es.Length;i++)
						{
							es[i].emit = true;
						}	
					}
					if(type == BOSS2)
					{
						posTo = Main.p.transform.position;
						setSeeker();
					}
				}
				return;
			}
			if(timeLive > 0)
			{
				timeLive-=Time.deltaTime;
				if(timeLive <= 0)
				{
					explode();
				}
			}
			switch(type)
			{
			
			case CACTUS_FLY:
				updateCactusFly();
				break;
			case CACTUS:
				updateCactus();
				break;
			case PLASMA_BEAM:
				updatePlasmaBeam();
				break;
			case MONSTER5:
				updateMonster5();
				break;
			case MONSTER4:
				updateMonster4();
				break;
			case ROOT:
				updateRoot();
				break;
			case MONSTER7:
				updateSpider();
				break;
			case MONSTER1:
			case MONSTER2:
				if(Main.p!=null)
				pathFinding(Main.p.transform.position);
				updateShootNormal();
				break;
			case MONSTER3:
				updateShootAround(transform.localScale.x < 10?0.3f:0.2f, 10);
				break;
			case ELECTRIC:
				updateMoveToDirection(transform.forward);
				break;
			case BOSS0:
				updateBoss0();
				break;
			case ROOT2:
				updateRoot2();
				break;
			case BOSS1:
				updateBoss1();
				break;
			case BOMBER:
				updateBomber();
				break;
			case BOSS2:
				updateBoss2();
				break;
			case MONSTER6:
				updateMonster6();
				break;
			case BOSS3:
				updateBoss3();
				break;
			case ACID_BALL:
				updateAcidBall();
				break;
			case BOSS4:
				updateBoss4();
				break;
			case BOSS5:
				updateBoss5();
				break;
			}
			if(isBoss)
			{
				// The boss bar moves 5 × deltaTime of the remaining gap each frame and stops once
				// within 0.01 of currFillHp.
				if(Mathf.Abs(Main.imgBossHp.fillAmount - currFillHp) > 0.01f)
				{
					Main.imgBossHp.fillAmount = Mathf.Lerp(Main.imgBossHp.fillAmount, currFillHp, 5 * Time.deltaTime);
				}
			}
			updateSound();
		}catch
		{
			
		}
	}
	/// <summary>
	/// The acid ball flies straight. Within 3 units of Main.p it dies first, which hides it through
	/// explode, and then damages Main.p.
	/// </summary>
	void updateAcidBall()
	{
		updateMoveToDirection(transform.forward);
		if(Main.p != null)
		{
			if(Vector3.Distance(Main.p.transform.position, transform.position) <= 3)
			{
				die(transform.position, transform.up);
				Main.p.hitHp(damage, transform.position, transform.rotation);
				
			}
		}
	}
	/// <summary>
	/// Spider states: 0 walks forward until a downward ray meets a collider surface other than
	/// "colliderIn". 1 follows a path. 2 leaps at a point 4 units above Main.p at 30 units per
	/// second and damages it on arrival. 3 returns to lastPos at 25 units per second, damaging
	/// Main.p again when it gets there.
	/// </summary>
	void updateSpider()
	{
		if(Main.p == null)
			return;
		if(action == 0)
		{
			Ray r = new Ray(transform.position + transform.up, -transform.up);
			if(Physics.Raycast(r, out hit, 10, getNearLayerByUp(transform.position)))
			{
				if(isColliderLayer(hit.transform.gameObject))
				{
					if(hit.transform.gameObject.name != "colliderIn")
					{
						if(Vector3.Distance(transform.position, Main.p.transform.position) <= 3)
						{
							setAction(2);
						}
						else{
							setAction(1);
						}
					}else{
						updateMoveToDirection(transform.forward);
					}
				}else
				{
					updateMoveToDirection(transform.forward);
				}
			}else
			{
				updateMoveToDirection(transform.forward);
			}
			
		}
		if(action == 1)
		{
			if(Vector3.Distance(transform.position, Main.p.transform.position) <= 5)
			{
				setAction(2);
			}else
			{
				pathFinding(Main.p.transform.position);
			}
		}
		if(action == 2)
		{
			transform.position = Vector3.MoveTowards(transform.position, Main.p.transform.position + Main.p.transform.up * 4, 30 * Time.deltaTime);
			child.transform.position = transform.position;
			child.transform.rotation = Quaternion.FromToRotation(child.transform.forward, Main.p.transform.position - transform.position) * child.transform.rotation;
			child.transform.rotation = Quaternion.FromToRotation(child.transform.up, lastUp) * child.transform.rotation;
			if(Vector3.Distance(transform.position, Main.p.transform.position + Main.p.transform.up * 4) <= 0.5f)
			{
				setAction(3);
				Main.target.GetComponent<Player>().hitHp(damage, transform.position, transform.rotation);
			}
		}
		if(action == 3)
		{
			transform.position = Vector3.MoveTowards(transform.position, lastPos, 25 * Time.deltaTime);
			child.transform.position = transform.position;
			child.transform.rotation = Quaternion.FromToRotation(child.transform.forward, Main.p.transform.position - transform.position) * child.transform.rotation;
			child.transform.rotation = Quaternion.FromToRotation(child.transform.up, lastUp) * child.transform.rotation;
			if(Vector3.Distance(transform.position, lastPos) <= 0.1f)
			{
				transform.position = lastPos;
				child.transform.position = transform.position;
				setAction(0);
				Main.target.GetComponent<Player>().hitHp(damage, hit.point, transform.rotation);
			}
		}
	}
	string lastAnim;
	/// <summary>
	/// Skips the fade when animStr is already the last requested clip, so calling this every frame
	/// keeps one clip playing. setType clears lastAnim, so the first request after reuse always
	/// plays.
	/// </summary>
	void crossFadeTo(string animStr)
	{
		if(anim == null)
			return;
		if(lastAnim != animStr)
		{
			lastAnim = animStr;
			anim.CrossFade(animStr, 0.1f);
		}
	}
	/// <summary>
	/// Same deduplication as crossFadeTo, but a hard Play and without a null check on anim.
	/// </summary>
	void playAnimTo(string animStr)
	{
		if(lastAnim != animStr)
		{
			lastAnim = animStr;
			anim.Play(animStr);
		}
	}
	int indexAnim;
	float timeHint;
	float delayAttack;
	/// <summary>
	/// At zero health BOSS5 enters -100 once: the dead clip, sound, showing the twelfth "root"
	/// child again and Mission.killBoss. While alive it idles (1), then slams the hand nearest
	/// Main.p (2). A finished rotate clip (0) flips it to the other side of the ground.
	/// </summary>
	void updateBoss5()
	{
		if(hp <= 0)
		{
			if(action != -100)
			{
				action = -100;
				anim.CrossFade("dead", 0.5f);
				Main.sound.PlaySound(46);
				child.Find("root").GetChild(11).gameObject.SetActive(true);
				Mission.killBoss();
			}
			return;
		}
		if(action == 0 && animEvent.isFinish)
		{
			animEvent.isFinish = false;
			// Up is inverted and the forward is set against lastForward, so the boss stands on the
			// opposite side of the surface it rotated over.
			transform.up = -transform.up;
			Main.setGroundTransform(transform.gameObject);
			transform.rotation = Quaternion.FromToRotation(transform.forward, -lastForward) * transform.rotation;
			child.position = transform.position;
			child.rotation = transform.rotation;
			setAction(1);
		}
		if(action == 1)
		{
			timeAction+= Time.deltaTime;
			float t = 2;
			// The idle wait is 2 seconds, or 1 second below 80% health. The nearest of the first
			// eight hands to Main.p then sets indexAnim.
			if(hp <= maxHp*80/100)
			{
				t = 1;
			}
			if(timeAction > t)
			{
				timeAction = 0;
				float max = 100000;
				indexAnim = 0;
				for(int i = 0;i<8;i++)
				{
					float d = Vector3.Distance(Main.p.transform.position, hands[i].position);
					if(d < max)
					{
						max = d;
						indexAnim = i;
					}
				}
				setAction(2);
			}
		}
		if(action ==2)
		{
			if(animEvent.isAttack)
			{
				animEvent.isAttack = false;
				GameObject eff = Main.pool.getEffectPool(9);
				Transform node = hands[indexAnim].GetChild(0).GetChild(0).GetChild(0).GetChild(0);
				eff.transform.position = node.transform.position;
				eff.transform.eulerAngles = node.eulerAngles;
				Main.shaking = 1;
				// At 15% health or more, the clip is slowed to a fifth after the slam lands,
				// holding the hand down. Below 15% the clip plays at normal speed.
				if(hp >= maxHp*15/100)
				{
					anim.speed /= 5;
				}
				else
				{
					anim.speed = 1;
				}
				BoxCollider[] vCol = hands[indexAnim].GetComponentsInChildren<BoxCollider>();
				Main.sound.PlaySound(26);
				// Every box collider in the slamming hand damages other enemies within 6 units for
				// 10000 and hurts Main.p within 10 units. Colliders from the fourth on also leave
				// a ground effect, and from the fifth on a second effect as well.
				for(int i =0;i<vCol.Length;i++){
					if(i >= 3)
					{
						GameObject ge = Main.pool.getEffectPool(11);
						ge.transform.position = vCol[i].transform.position;
						ge.transform.up = vCol[i].transform.up;
						Main.setGroundTransform(ge);
					}
					if(i >= 4)
					{
						GameObject ge = Main.pool.getEffectPool(12);
						ge.transform.position = vCol[i].transform.position;
						ge.transform.up = vCol[i].transform.up;
						Main.setGroundTransform(ge);
						ge.transform.position += ge.transform.up * 0.1f;
					}
					hitAllEnemyInDistance(vCol[i].transform.position, 6, 10000, false);
					if(Vector3.Distance(vCol[i].transform.position, Main.p.transform.position) <= 10)
					{
						Main.p.hitHp(damage, Main.p.transform.position, Main.p.transform.rotation);
						Main.getInstance().moveBack(vCol[i].transform.position - Main.p.transform.position, 0.5f);
					}
				}
			}
			if(animEvent.isFinish)
			{
				animEvent.isFinish = false;
				setAction(1);
			}
		}
		// Below half health, a bullet from pool 22 drops from 8 units below the boss every 5
		// seconds. While Main.p's world y is negative, it takes a tenth of damage every half
		// second after a first 5.5-second wait. At damage 450 that tick is 45.
		if(hp <= maxHp*50/100)
		{
			timeShoot +=Time.deltaTime;
			if(timeShoot > 5)
			{
				timeShoot = 0;
				GameObject g =Main.pool.getBulletPool(22);
				g.transform.position = transform.position - transform.up * 8;
				g.transform.up = -transform.up;
				g.GetComponent<Bullet>().setPool(true);
				g.GetComponent<Bullet>().setLife(10);
			}
			if(Main.p.transform.position.y < 0)
			{
				timeBoss0Shoot += Time.deltaTime;
				if(timeBoss0Shoot > 5.5f)
				{
					timeBoss0Shoot = 5;
					Main.p.hitHp(damage/10, Main.p.transform.position, Main.p.transform.rotation);
				}
			}
		}
	}
	/// <summary>
	/// BOSS4 wanders between the planet's "Pos1" and "Pos2" (action 0) and strikes when Main.p is
	/// close away from both (1 then 2). At some health bands it climbs through a hole (3) to chase
	/// on the other side (4), where it spawns spiders, melees (5) and shoots webs (6). Action 7
	/// walks back to "Pos1" to climb again.
	/// </summary>
	void updateBoss4()
	{
		if(hp <= 0)
		{
			if(action != -100)
			{
				action = -100;
				anim.CrossFade("dead", 0.5f);
				Mission.killBoss();
			}
			return;
		}
		if(action == 0)
		{
			updateMoveToDirection(transform.forward);
			bool up = false;
			Vector3 vPos1 = Main.planet.Find("Pos1").position;
			Vector3 vPos2 = Main.planet.Find("Pos2").position;
			// A strike is allowed only away from both holes, more than 25 units from each, and
			// only when the boss is not waiting to climb.
			if(Vector3.Distance(transform.position, vPos1) > 25 && Vector3.Distance(transform.position, vPos2) > 25)
			{
				up = true;
			}
			if(up && Vector3.Distance(transform.position, Main.p.transform.position) < 10 && !isUp)
			{
				setAction(1);
				lastForward = transform.forward;
				lastUp = transform.up;
			}
			
			timeSound+=Time.deltaTime;
			if(timeSound > 0.25f)
			{
				timeSound = 0;
				if(Main.inPlayerRange(gameObject))
				Main.sound.PlaySound(39);
			}
			timeSound2+=Time.deltaTime;
			if(timeSound2 > 4)
			{
				timeSound2 = UnityEngine.Random.Range(1,2);
				if(Main.inPlayerRange(gameObject))
				Main.sound.PlaySound(40);
			}
			// After 5 seconds, a boss standing within 2 units of a hole snaps onto it and takes
			// one of four headings: r of 0, 1 or 2 turns 90°, 180° or 270°, and 3 keeps 0°. If it
			// is waiting to climb, it starts climbing.
			timeAction += Time.deltaTime;
			if(timeAction > 5)
			{
				if(Vector3.Distance(transform.position, vPos1)<= 2 || Vector3.Distance(transform.position, vPos2) <= 2)
				{
					
					transform.position = Vector3.Distance(transform.position, vPos1)<= 2?vPos1:vPos2;
					
					transform.forward = Vector3.Distance(transform.position, vPos1)<= 2?Main.planet.Find("Pos1").forward:Main.planet.Find("Pos2").forward;
					transform.up = Vector3.Distance(transform.position, vPos1)<= 2?Main.planet.Find("Pos1").up:Main.planet.Find("Pos2").up;
					int r = UnityEngine.Random.Range(0,4);
					int angle = 0;
					if(r == 0)
					{
						angle = 90;
					}if(r == 1)
					{
						angle = 180;
					}if(r == 2)
					{
						angle = 270;
					}
					
					transform.Rotate(0,angle,0);
					timeAction = 0;
					if(isUp)
					{
						isUp = false;
						setAction(3);
					}
				}
			}
			
		}
		if(action == 1)
		{
			Quaternion vTo = Quaternion.FromToRotation(child.transform.forward, Main.p.transform.position - child.transform.position) * child.transform.rotation;
			vTo = Quaternion.FromToRotation(child.transform.up, lastUp) * vTo;
			child.rotation = Quaternion.RotateTowards(child.transform.rotation, vTo, Time.deltaTime * 500);
			crossFadeTo("run");
			delayAttack+=Time.deltaTime;
			if(delayAttack > 0.5f)
			{
				delayAttack = 0;
				setAction(2);
			}
		}
		if(action == 2)
		{
			if(animEvent.isFinish)
			{
				animEvent.isFinish = false;
				setAction(0);
			}
			if(animEvent.isThrow)
			{
				animEvent.isThrow = false;
				hitCount++;
				// Each throw event adds to hitCount. Every third throw, and every throw while
				// health is at 90% or more, freezes the clip. The freeze is lifted after 2 seconds
				// below.
				if(hitCount % 3 == 0 || hp >= maxHp*90/100)
				{
					anim.speed = 0;
				}
				Main.setHintBoss(3,2);
			}
			if(animEvent.isAttack)
			{
				animEvent.isAttack = false;
				GameObject g = Lib.loadGameObj(LoadResources.spiderAttackEff);
				Vector3 vPos = child.GetComponentInChildren<BoxCollider>().gameObject.transform.position;
				g.transform.position = vPos;
				g.transform.up = Main.p.transform.up;
				Main.setGroundTransform(g);
				GameObject g2 = Main.pool.getEffectPool(6);
				g2.transform.localScale = Vector3.one * 5;
				g2.transform.up = Main.p.transform.up;
				g2.transform.position = vPos;
				g2.GetComponent<HideEffect>().timeEffect = 5f;
				Main.setGroundTransform(g2);
				Main.sound.PlaySound(28);
				Main.sound.PlaySound(40);
				if(Vector3.Distance(vPos, Main.p.transform.position) <= 10)
				{
					Main.getInstance().moveBack(vPos - Main.p.transform.position, 0.8f);
					Main.p.hitHp(damage, Main.p.transform.position, Main.p.transform.rotation);
				}
				Main.shaking = 0.5f;
			}
			if(anim.speed == 0)
			{
				delayAttack+=Time.deltaTime;
				if(delayAttack > 2)
				{
					delayAttack = 0;
					anim.speed = 1;
				}
			}
			// Climbing is armed between 60% and 80% health or below 40%. With maxHp 350000 that is
			// hp between 210000 and 280000, or under 140000.
			if((hp > maxHp*60/100 && hp <maxHp*80/100)||hp < maxHp*40/100)
			{
				isUp = true;
			}
		}
		if(action == 3)
		{
			timeSound+=Time.deltaTime;
			if(timeSound > 0.4f)
			{
				timeSound = 0;
				if(Main.inPlayerRange(gameObject))
				Main.sound.PlaySound(39);
			}
			child.rotation = Quaternion.RotateTowards(child.transform.rotation, transform.rotation, Time.deltaTime * 500);
			if(animEvent.isAttack)
			{
				animEvent.isAttack = false;
					
			}
			if(animEvent.isFinish)
			{
				animEvent.isFinish = false;
				// When the climb clip finishes, the boss drops 5 units and its up is inverted,
				// which moves it to the far side. Without a pending return it chases in action 4.
				// With one, it resets its yaw to 0 and walks again in action 0.
				transform.position -= transform.up * 5;
				transform.up = -transform.up;
				Main.setGroundTransform(transform.gameObject);
				transform.rotation = Quaternion.FromToRotation(transform.forward, -lastForward) * transform.rotation;
				child.position = transform.position;
				child.rotation = transform.rotation;
				
				
				if(!isDown){
				setAction(4);
				}
				else{
					anim.Play("run"); lastAnim = "run";
					isDown = false;
					transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0, transform.eulerAngles.z);
					child.eulerAngles = transform.eulerAngles;
					setAction(0);
				}
			}
			
		}
		if(action == 4)
		{
			pathFinding(Main.p.transform.position);
			Vector3 vPos = child.GetComponentInChildren<BoxCollider>().gameObject.transform.position;
			// A spider spawns every 2 seconds while chasing, or every 0.85 seconds when the boss
			// is close to Main.p but its front, 8 units ahead of child, is more than 5 units from
			// it.
			float rate = 2;
			if(Vector3.Distance(transform.position, Main.p.transform.position) <= distanceToDie+1)
			{
				
				if(Vector3.Distance(child.position+child.forward*8, Main.p.transform.position) <= 5)
				{
					setAction(5);
				}else
				{
					crossFadeTo("idle");
					rate = 0.85f;
				}
			}else
			{
				timeSound+=Time.deltaTime;
				if(timeSound > 0.5f)
				{
					timeSound = 0;
					if(Main.inPlayerRange(gameObject))
					Main.sound.PlaySound(39);
				}
				playAnimTo("run");
			}
			timeAction+=Time.deltaTime;
			if(timeAction > rate)
			{
				timeAction = 0;
				GameObject spider = Main.pool.getEnemyPool(MONSTER7);
				spider.transform.rotation = transform.rotation;
				spider.transform.position = transform.position + transform.up*2;
				spider.GetComponent<Enemy>().setType(MONSTER7);
			}
			// Below 40% health, after more than 10 seconds, a ray from head decides on a web shot.
			// It fires only if the ray hits neither the planet layer nor any walker layer within
			// 50 units, but does hit layerPlayer.
			if(hp <= maxHp*40/100)
			{
				timeBoss0Shoot += Time.deltaTime;
				if(timeBoss0Shoot > 10)
				{	
					Vector3 origin = head.transform.position;
					Vector3 to = Main.p.transform.position + Main.p.transform.up*2;
					Ray r = new Ray(origin, to-origin);
					RaycastHit hit;
					if(Physics.Raycast(r, out hit, 50, layerPlanet2 ))
					{
						
					}else if(Physics.Raycast(r, out hit, 50, NormalWalker.getAllLayer() ))
					{
						
					}else if(Physics.Raycast(r, out hit, 50, layerPlayer))
					{
						lastUp = child.transform.up;
						setAction(6);
					}
					
				}
				
			}
			// Between 40% and 60% health the boss marks a return and heads for "Pos1" in action 7.
			// The climb there then ends in action 0.
			if(hp < maxHp*60/100 && hp > maxHp*40/100)
			{
				isDown = true;
				setAction(7);
			}
			
		}
		if(action == 7)
		{
			timeAction += Time.deltaTime;
			if(timeAction > 1)
			{
				timeAction = 0;
				GameObject spider = Main.pool.getEnemyPool(MONSTER7);
				spider.transform.rotation = transform.rotation;
				spider.transform.position = transform.position + transform.up*2;
				spider.GetComponent<Enemy>().setType(MONSTER7);
			}
			timeSound+=Time.deltaTime;
			if(timeSound > 0.5f)
			{
				timeSound = 0;
				if(Main.inPlayerRange(gameObject))
				Main.sound.PlaySound(39);
			}
			Vector3 posIn = Main.planet.Find("Pos1").position;
			if(Vector3.Distance(posIn, transform.position) <= 10)
			{
				if(Vector3.Distance(posIn, transform.position) <= 0.5f)
				{
					transform.position = posIn;
					child.position = posIn;
					setAction(3);
				}else
				{
					transform.position = Vector3.MoveTowards(transform.position, posIn, getSpeed()*Time.deltaTime);
					child.position = transform.position;
				}
			}else
			{
				pathFinding(posIn);
			}
		}
		if(action == 6)
		{
			timeAction += Time.deltaTime;
			timeShoot +=Time.deltaTime;
			if(timeShoot > 0.5f)
			{
				timeShoot = 0;
				GameObject spider = Main.pool.getEnemyPool(MONSTER7);
				spider.transform.rotation = transform.rotation;
				spider.transform.position = transform.position + transform.up*2;
				spider.GetComponent<Enemy>().setType(MONSTER7);
			}
			// For the first half second of the web state, the root is aimed at Main.p and the boss
			// idles. After that the web clip plays, and its attack event launches a web bullet
			// from head toward Main.p.
			if(timeAction < 0.5f)
			{
			Vector3  targetPosition = child.up;
				transform.rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
				transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
				transform.rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
				transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
				child.rotation = Quaternion.RotateTowards(child.rotation, transform.rotation, Time.deltaTime*200);
				crossFadeTo("idle");
			}else
			{
						playAnimTo("web");
				if(animEvent.isAttack)
				{
					Main.sound.PlaySound(40);
					animEvent.isAttack = false;
					
					GameObject web = Lib.loadGameObj(LoadResources.web);
					web.transform.position = head.transform.position;
					web.transform.SetParent(GameObject.Find("Web").transform);
					web.GetComponent<Bullet>().setType(Bullet.WEB);
					web.GetComponent<Bullet>().setTo(Main.p.transform.position + Main.p.transform.up*2);
				}
				if(animEvent.isFinish)
				{
					animEvent.isFinish = false;
					timeAction = 0;
					setAction(4);
					hitCount++;
				}
			}
			
		}
		// The melee clip runs at 0.2 speed at first, at normal speed from 0.6 to 1 second, at 0.2
		// again from 1 to 1.5 seconds, and at normal speed after 2.2 seconds. That holds the swing
		// before it lands.
		if(action == 5)
		{
			timeAction+=Time.deltaTime;
			if(timeAction < 1)
			{
				anim.speed = 0.2f;
			}
			if(timeAction >= 0.6 && timeAction <= 1)
			{
				anim.speed = 1;
			}
			if(timeAction > 1 && timeAction < 1.5f)
			{
				anim.speed = 0.2f;
			}
			if(timeAction > 2.2f)
			{
				anim.speed = 1;
			}
			if(animEvent.isAttack)
			{
				animEvent.isAttack = false;
				Vector3 vPos = child.GetComponentInChildren<BoxCollider>().gameObject.transform.position;
				if(Vector3.Distance(vPos, Main.p.transform.position) <= 8)
				{
					Main.getInstance().moveBack(transform.position - Main.p.transform.position, 0.8f);
					Main.p.hitHp(damage, Main.p.transform.position, Main.p.transform.rotation);
				}
				Main.sound.PlaySound(4);
				Main.sound.PlaySound(40);
			}
			if(animEvent.isFinish)
			{
				animEvent.isFinish = false;
				setAction(4);
			}
		}
	}
	/// <summary>
	/// On death BOSS3 plays the Dead clip once and reports the kill, with sounds on its events.
	/// While alive it grabs a boulder (0), walks toward Main.p (1), smashes within 15 units (2) or
	/// throws when it has a clear line (3), and from 70% health down uses a ground slam (4). Action
	/// 5 walks back to a stand point.
	/// </summary>
	void updateBoss3()
	{
		if(hp <= 0)
		{
			if(animEvent.isAttack)
			{
				animEvent.isAttack = false;
				Main.sound.PlaySound(26);
				
			}
			if(animEvent.isFinish)
			{
				Main.sound.PlaySound(10);
				animEvent.isFinish = false;
			}
			if(action != -100)
			{
				action = -100;
				anim.speed = 1;
				anim.CrossFade("Dead", 0.5f);
				Mission.killBoss();
			}
			return;
		}
		if(action == 5)
		{
			pathFinding(pointIn);
			if(!outPointStand())
			{
				if(hp > maxHp * 70/100)
				{
					setAction(0);
				}else
				{
					setAction(4);
				}
			}
		}
		if(action == 0)
		{
			if(animEvent.isAttack)
			{
				animEvent.isAttack = false;
				Main.getInstance().bossBullet.gameObject.SetActive(true);
				Main.getInstance().bossBullet.child.gameObject.SetActive(true);
				Main.getInstance().bossBullet.notUpdate = true;
				GameObject g = Main.pool.getEffectPool(6);
				g.transform.localScale = Vector3.one*10;
				g.transform.rotation = child.transform.rotation;
				g.transform.position = child.transform.position + child.transform.forward*5;
				g.GetComponent<HideEffect>().timeEffect = 5f;
				Main.setGroundTransform(g);
				Main.sound.PlaySound(37);
			}
			if(animEvent.isFinish)
			{
				animEvent.isFinish = false;
				setAction(1);	
				setSeeker();
			}
		}
		if(action == 1)
		{
			if(animEvent.isFinish)
			{
				animEvent.isFinish = false;
			}
			
			pathFinding(Main.p.gameObject.transform.position);
			if(animEvent.isAttack)
			{
				animEvent.isAttack = false;
				Main.shaking = 0.1f;
				Main.sound.PlaySound(10);
			}
			if(Vector3.Distance(gameObject.transform.position, Main.p.transform.position) <= 15)
			{
				setAction(2);
			}else
			{
				Vector3 from = transform.position + transform.up*15;
				Vector3 to = Main.p.transform.position + Main.p.transform.up*2;
				Ray r = new Ray(from, to-from);
				// The line of sight runs from 15 units above the boss to 2 units above Main.p. If
				// the first thing hit is on layer 9 and not a collider layer, the boss throws.
				if(Physics.Raycast(r, out hit, 100, getAllLayer() | layerPlayer))
				{
					if(isColliderLayer(hit.transform.gameObject))
					{
					
					}else
					{
						if(hit.transform.gameObject.layer == 9)
						{
							setAction(3);
						}
					}
				}
			}
		}
		if(action == 2)
		{
			Vector3  targetPosition = child.up;
			transform.rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
			transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
			transform.rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
			transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
			
			child.rotation = Quaternion.RotateTowards(child.transform.rotation, transform.rotation, Time.deltaTime * 200);
			if(animEvent.isAttack)
			{
				animEvent.isAttack = false;
				Main.getInstance().bossBullet.getExplodeEff().transform.rotation = child.transform.rotation;
				Main.getInstance().bossBullet.explode();
				GameObject g = Main.pool.getEffectPool(6);
				g.GetComponent<HideEffect>().timeEffect = 5;
				g.transform.localScale = Vector3.one*6;
				g.transform.position = child.position;
				g.transform.rotation = child.rotation;
				Main.shaking = 0.5f;
				Main.sound.PlaySound(26);
				Main.sound.PlaySound(34);
				// The smash deals three times damage to Main.p within 17 units, and also to
				// enemies within 17 units, including Main's boss.
				if(Vector3.Distance(transform.position, Main.p.transform.position) <= 17)
				{
					Main.getInstance().moveBack(transform.position - Main.p.transform.position, 0.8f);
					Main.p.hitHp(damage*3, Main.p.transform.position, Main.p.transform.rotation);
				}
					hitAllEnemyInDistance(transform.position, 17, damage*3, true);
			}
			if(animEvent.isFinish)
			{
				animEvent.isFinish = false;
				if(outPointStand())
				{
					setAction(5);
					return;
				}
				setAction(0);
			}
		}
		if(action == 3)
		{
			Vector3  targetPosition = child.up;
			transform.rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
			transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
			transform.rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
			transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
			child.rotation = Quaternion.RotateTowards(child.transform.rotation, transform.rotation, Time.deltaTime*400);
			if(animEvent.isAttack)
			{
				animEvent.isAttack = false;
			}
			
			// The throw event launches Main's boss bullet at Main.p at speed 500, or 750 while the
			// clip runs at speed 2. The bullet is detached from its parent, which is saved in
			// lastParent for reattaching in action 0.
			if(animEvent.isThrow)
			{
				animEvent.isThrow = false;
				Main.getInstance().bossBullet.notUpdate = false;
				animEvent.isThrow = false;
				Main.getInstance().bossBullet.setTo(Main.p.transform.position);
				Main.getInstance().bossBullet.setSpeed(500);
				if(anim.speed == 2)
				{
					Main.getInstance().bossBullet.setSpeed(500*1.5f);
				}
				lastParent = Main.getInstance().bossBullet.transform.parent;
								Main.getInstance().bossBullet.transform.parent = null;
				Main.sound.PlaySound(13);
			}
			if(animEvent.isFinish)
			{
				animEvent.isFinish = false;
			}
				// Three seconds after a throw, the bullet is frozen again. The boss walks back if
				// outside the stand area, and otherwise grabs again above 70% health or slams
				// below it.
				timeAction += Time.deltaTime;
				if(timeAction > 3)
				{
					timeAction = 0;
					Main.getInstance().bossBullet.notUpdate = true;
					if(outPointStand())
					{
						setAction(5);
					}else if(hp > maxHp * 70/100)
					{
						setAction(0);
					}else
					{
						setAction(4);
					}
				}
		}
		if(action == 4)
		{
			Vector3  targetPosition = child.up;
			if(Vector3.Distance(transform.position, Main.p.transform.position) <= 25)
			{
				transform.rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
				transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
				transform.rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
				transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
				child.rotation = Quaternion.RotateTowards(child.transform.rotation, transform.rotation, Time.deltaTime * 200);
			}
			if(animEvent.isAttack)
			{
				animEvent.isAttack = false;
				Main.sound.PlaySound(26);
				GameObject g = Main.pool.getEffectPool(6);
				g.GetComponent<HideEffect>().timeEffect = 5;
				g.transform.localScale = Vector3.one*6;
				g.transform.position = child.position + child.forward*5 + child.right * 3;
				g.transform.rotation = child.rotation;
				Main.shaking = 1;
				if(Vector3.Distance(transform.position, Main.p.transform.position) <= 17)
				{
					Main.getInstance().moveBack(transform.position - Main.p.transform.position, 0.8f);
					Main.p.hitHp(damage*3, Main.p.transform.position, Main.p.transform.rotation);
				}
					hitAllEnemyInDistance(transform.position, 17, damage*3, true);
					// The slam also drops rocks from 30 units above Main.p, at rate 0.2 for 5
					// seconds, each with this boss's damage.
					GameObject g2 = Lib.loadGameObj(LoadResources.rockFall);
					g2.GetComponent<RockFall>().setRate(0.2f);
					g2.GetComponent<RockFall>().setTimeLive(5);
					g2.GetComponent<RockFall>().damage = damage;
					g2.transform.position = Main.p.transform.position + Main.p.transform.up * 30;
					g2.transform.forward = - Main.p.transform.up;
			}
			if(animEvent.isFinish)
			{
				animEvent.isFinish = false;
				// The boss grabs again only when Main.p is within 35 units. Otherwise it stays in
				// action 4.
				if(Vector3.Distance(transform.position, Main.p.transform.position) <= 35)
				{
					setAction(0);
				}
			}
		}
	}
	void updateSound()
	{
		switch(type)
		{
		case MONSTER1:
			timeSound +=Time.deltaTime;
			if(timeSound > 3)
			{
				timeSound = UnityEngine.Random.Range(0,1);
			}
			break;
		}
	}
	/// <summary>
	/// Bomber states: 0 follows a path, and a shooter switches to 1 within 15 units, or 30 when
	/// notMove. In 1 the bomber faces Main.p, throws a bomb on each attack event and self-destructs
	/// within 2 units, or 6 against a shield.
	/// </summary>
	void updateBomber()
	{
		if(Main.p==null)
			return;
		if(action == 0)
		{
			pathFinding(Main.p.transform.position);
			timeSound +=Time.deltaTime;
			if(timeSound > 0.4f)
			{
				timeSound = 0;
			}
			if(isShoot)
			{
				if(Vector3.Distance(Main.p.transform.position, transform.position) <= (notMove?30:15))
				{
					setAction(1);
				}
			}
		}
		if(action == 1)
		{
			float d = 2;
			if(Main.p.haveShield() && d < 6)
				d = 6;
			if(Vector3.Distance(Main.p.transform.position, transform.position) <= d)
			{
				
				die(transform.position, transform.up);
				animEvent.isFinish = false;
				animEvent.isAttack = false;
				return;
			}else
			{
				Vector3  targetPosition = transform.up;
				var rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
				transform.rotation = Quaternion.Slerp (transform.rotation, rotation, 6 * Time.deltaTime);
				transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
				child.rotation = transform.rotation; 
			}
			if(animEvent.isAttack)
			{
				animEvent.isAttack = false;
				GameObject boom = Main.pool.getBulletPool(13);
				
				boom.transform.localScale = Vector3.one;
				if(Main.level == 8)
				{
					boom.transform.localScale = Vector3.one*2;
				}
				Bullet b = boom.GetComponent<Bullet>();
				b.notUpdate = false;
				b.setType(Bullet.BOMB_THROW);
				b.setPlayerHit();
				b.setSpeed(notMove?30:25);
				b.setPool(true);
				b.damage = damage;
				boom.transform.position = transform.position;
				boom.transform.rotation = transform.rotation;
				boom.transform.rotation = Quaternion.FromToRotation(boom.transform.forward, transform.up) * boom.transform.rotation;
				Main.sound.PlaySound(13);
				timeAction = 0;
				
			}
			// After the throw clip finishes, the bomber idles for a second before running again.
			// The zero check plays idle only on the first finished frame, because timeAction grows
			// after that.
			if(animEvent.isFinish)
			{
				if(timeAction == 0)
				{
					anim.Play("idle");
				}
				timeAction+= Time.deltaTime;
				if(timeAction > 1)
				{
					animEvent.isFinish = false;
					setAction(0);
					timeAction = 0;
				}
			}
			
		}
	}
	/// <summary>
	/// Sweeps rays of length 15 across radius degrees centred on child's forward, three degrees
	/// apart, using a temporary GameObject as the turning origin. With radius 30 that is ten rays
	/// from -15° to +12°. The temporary object is destroyed on both return paths.
	/// </summary>
	bool inView(float radius, int layer)
	{
		Transform origin = new GameObject().transform;
		origin.position = child.transform.position;
		origin.rotation = child.transform.rotation;
		origin.RotateAround(origin.position, origin.up, -radius /2);
		for(int i = 0;i< radius /3;i++)
		{
			Ray r = new Ray(origin.position, origin.forward);
			if(Physics.Raycast(r, out hit, 15, layer))
			{
				Destroy(origin.gameObject);
				return true;
			}
			origin.RotateAround(origin.position, origin.up, 3);
		}
		Destroy(origin.gameObject);
		return false;
	}
	public void setNotMove()
	{
		notMove = true;
	}
	float timeBoss0Shoot;
	float timeHit;
	bool typeShoot;
	/// <summary>
	/// BOSS2 walks on the ground (0), rises and alternates a rapid stream (2) with a spread volley
	/// (4), and spins to search when Main.p is 32 units or more away (3). Once its first spin is
	/// over, a hit during the spin makes it chase for 10 seconds (5). Below 75% health it also
	/// places a plasma beam 10 units behind Main.p every 10 seconds.
	/// </summary>
	void updateBoss2()
	{
		if(hp <= 0)
		{
			if(action != -100)
			{
				action = -100;
			}
			return;
		}
		if(Main.p == null)
			return;
		if(hp <= maxHp*75/100)
		{
			timeBoss0Shoot += Time.deltaTime;
			if(timeBoss0Shoot > 10)
			{
				timeBoss0Shoot = 0;
				Vector3 vPos = Main.p.transform.position - Main.p.transform.forward*10;
				
				GameObject plasma = Main.pool.getEnemyPool(PLASMA_BEAM);
				plasma.transform.position = vPos;
				plasma.transform.rotation = Main.p.transform.rotation;
				Main.setGroundTransform(plasma);
				plasma.GetComponent<Enemy>().setType(PLASMA_BEAM);
				plasma.GetComponent<Enemy>().setTimeLive(-1);
			}
		}
		posTo = Main.p.transform.position;
		if(action == 0)
		{
			vChildTo = Vector3.zero;
			child.position = Vector3.MoveTowards(child.position, transform.position, 10* Time.deltaTime);
			if(Vector3.Distance(transform.position, child.position) < 0.5f)
			{
				child.position = transform.position;
			}
			transform.Find("collider").position = child.transform.position;
			float d = Vector3.Distance(transform.position, Main.p.transform.position);
			
			if(d > 8 & d < 32)
			{
				pathFinding(posTo);
			}else if(d >= 32){
				setAction(3);
			}
			// timeAction only grows while a bullet is inside the 30° cone, so 0.1 seconds of
			// bullets in view make the boss take off.
			if(inView(30, layerBullet))
			{
				timeAction += Time.deltaTime;
				if(timeAction >= 0.1f)
				{
					timeAction = 0;
					setAction(1);
				}
			}
		}
		if(action == 1)
		{
			vChildTo = Vector3.MoveTowards(vChildTo, transform.up * 6, 15 * Time.deltaTime);
			transform.Find("collider").position = child.transform.position;
			pathFinding(posTo);
			timeAction+= Time.deltaTime;
			if(timeAction > 1)
			{
				timeAction = 0;
				// typeShoot flips on every take-off, so stream and spread attacks alternate.
				typeShoot =!typeShoot;
				if(typeShoot)
				{
					setAction(2);
				}
				else
				{
					setAction(4);
				}
			}
			isFirst = false;
		}
		if(action == 3)
		{
			Main.setHintBoss(2,3);
			vChildTo = Vector3.zero;
			child.position = Vector3.MoveTowards(child.position, transform.position, 10* Time.deltaTime);
			if(Vector3.Distance(transform.position, child.position) < 0.5f)
			{
				child.position = transform.position;
			}
			transform.Find("collider").position = child.transform.position;
			// The first spin turns toward Main.p. Later spins rotate at 50° per second until a
			// bullet or Main.p enters a 5° cone.
			if(!isFirst)
			{
			transform.RotateAround(transform.position, transform.up, Time.deltaTime * 50);
			child.transform.rotation = transform.rotation;
			}
			else
			{
				Vector3  targetPosition = transform.up;
				transform.rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
				transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
				child.transform.rotation = transform.rotation;
			}
			if(inView(5, layerBullet))
			{
				isFirst = false;
				setAction(1);
				return;
			}
			if(inView(5, layerPlayer))
			{
				isFirst = false;
				setAction(0);
				return;
			}
		}
		
		if(action == 2)
		{
			Main.setHintBoss(2,1);
			vChildTo = Vector3.MoveTowards(vChildTo, transform.up * 6, 15 * Time.deltaTime);
			
			transform.Find("collider").position = child.transform.position;
			if(Vector3.Distance(transform.position, posTo) > 5)
			pathFinding(posTo);
			// The stream fires one bullet from pool 14 every 0.03 seconds. Each lives 0.8 seconds,
			// starts 4 units behind child along its aim, is moved to layer 0 and deals 3.
			timeShoot +=Time.deltaTime;
			if(timeShoot > 0.03f)
			{
				timeShoot = 0;
				GameObject g = Main.pool.getBulletPool(14);
				Bullet b = g.GetComponent<Bullet>();
				b.setLife(0.8f);
				b.setPool(true);
				b.setPlayerHit();
				g.transform.position = child.transform.position;
				g.transform.forward = Main.p.transform.position - child.transform.position;
				g.transform.position -= g.transform.forward * 4;
				g.layer = 0;
				b.child.gameObject.layer = 0;
				b.setChild();
				b.damage = 3;
			}
			timeAction+= Time.deltaTime;
			if(timeAction > 10)
			{
				timeAction = 0;
				Main.sound.StopSound(32);
				setAction(0);
			}
		}
		if(action == 4)
		{
			vChildTo = Vector3.MoveTowards(vChildTo, transform.up * 6, 15 * Time.deltaTime);
			transform.Find("collider").position = child.transform.position;
			if(Vector3.Distance(transform.position, posTo) > 5)
			pathFinding(posTo);
			timeShoot +=Time.deltaTime;
			// Every 0.3 seconds a bullet from pool 15 leaves upward, turned by up to 45° around
			// two axes.
			if(timeShoot > 0.3f)
			{
				timeShoot = 0;
				GameObject g = Main.pool.getBulletPool(15);
				Bullet b = g.GetComponent<Bullet>();
				b.setPlayerHit();
				b.setLife(5);
				b.setPool(true);
				g.transform.forward = transform.up;
					g.transform.position = child.transform.position;
					g.transform.RotateAround(g.transform.position, g.transform.up, UnityEngine.Random.Range(-45, 45));
					g.transform.RotateAround(g.transform.position, g.transform.right, UnityEngine.Random.Range(-45, 45));
					g.layer = 0;
				b.child.gameObject.layer = 0;
				b.damage = damage;
				Main.sound.PlaySound(31);
			}
			timeAction+= Time.deltaTime;
			if(timeAction > 10)
			{
				timeAction = 0;
				setAction(0);
			}
		}
		if(action == 5)
		{
			if(Vector3.Distance(transform.position, posTo) > 6)
			pathFinding(Main.p.transform.position);
			else
			{
				Vector3  targetPosition = transform.up;
				transform.rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
				transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
				child.transform.rotation = transform.rotation;
			}
			timeAction+= Time.deltaTime;
			if(timeAction > 10){
				timeAction = 0;
				setAction(0);
			}
			timeSound +=Time.deltaTime;
			if(timeSound > 0.325f)
			{
				timeSound = 0;
				Main.sound.PlaySound(29);
			}
		}
	}
	bool isFirst = true;
	/// <summary>
	/// On death BOSS1 plays its dead clip once. While alive it idles until Main.p is within 40
	/// units and a boss hint condition holds (-1). Then it faces Main.p (1) and either slams within
	/// 15 units (4) or launches roots every 3 seconds (2). The tired state (3) is entered from
	/// outside through setAction, once the root returns.
	/// </summary>
	void updateBoss1()
	{
		if(hp <= 0)
		{
			if(action != -100)
			{
				action = -100;
				anim.CrossFade("dead", 0.5f);
			
				Main.sound.PlaySound(23);
				Mission.killBoss();
			}
			return;
		}
		if(Main.p == null)
			return;
		if(action ==-1)
		{
			timeSound += Time.deltaTime;
			if(timeSound > 5)
			{
				timeSound = UnityEngine.Random.Range(-2, 0);
				Main.sound.PlaySound(22);
			}
			if(Main.p != null)
			if(Main.p.getTransform() != null )
			if(Vector3.Distance(transform.position, Main.p.getTransform().position)<40)
			{
				if(Main.bossInfo[1]!= -1)
				{
					setAction(1);
				}else
				{
					if(Main.hintID >= 1)
					{
						setAction(1);
					}
				}
			}
		}
		if(action == 1)
		{
			timeBoss0Shoot += Time.deltaTime;
			
			Vector3  targetPosition = transform.up;
			transform.rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
			transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
			child.transform.rotation = Quaternion.Slerp(child.transform.rotation, transform.rotation, Time.deltaTime * 10);
			
			if(Vector3.Distance(Main.p.transform.position, transform.position) <= 15)
			{
				setAction(4);
			}else
			{
				if(timeBoss0Shoot > 3)
				{
					timeBoss0Shoot = 0;
					setAction(2);
				}
			}
		}
		if(action == 2)
		{
			if(animEvent.isAttack)
			{
				animEvent.isAttack = false;
				Main.sound.PlaySound(25);
				Main.sound.PlaySound(26);
				// The attack event freezes the clip and shows child's first two children, set onto
				// the ground, while the root enemy works.
				anim.speed = 0;
				Main.shaking = 0.5f;
				child.transform.GetChild(0).gameObject.SetActive(true);
				child.transform.GetChild(1).gameObject.SetActive(true);
				Main.setGroundTransform(child.transform.GetChild(0).gameObject);
				Main.setGroundTransform(child.transform.GetChild(1).gameObject);
				Main.sound.PlaySound(27);
				Main.setHintBoss(1,2);
			}
		}
		if(action == 3)
		{
			if(anim.speed == 0)
			{
				child.transform.GetChild(0).gameObject.SetActive(false);
				child.transform.GetChild(1).gameObject.SetActive(false);
				anim.speed = 1;
			}
			// When the tired clip starts, every box collider below the boss moves to layer 22.
			// After 10 seconds they go back to layer 16 and the boss idles again.
			if(animEvent.isFinish)
			{
				animEvent.isFinish = false;
				Main.sound.PlaySound(23);
					anim.CrossFade("tired", 0.5f);
					BoxCollider[] vChildBox = GetComponentsInChildren<BoxCollider>();
					for(int i = 0;i< vChildBox.Length;i++)
					{
						vChildBox[i].gameObject.layer = 22;
					}
			}
			timeAction += Time.deltaTime;
			if(timeAction > 10)
			{
				timeAction = 0;
				setAction(-1);
				BoxCollider[] vChildBox = GetComponentsInChildren<BoxCollider>();
					for(int i = 0;i< vChildBox.Length;i++)
					{
						vChildBox[i].gameObject.layer = 16;
					}
			}
			timeSound += Time.deltaTime;
			if(timeSound > 4f)
			{
				timeSound = 0;
				Main.sound.PlaySound(24);
			}
		}
		if(action == 4)
		{
			Vector3  targetPosition = transform.up;
			transform.rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
			transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
			child.transform.rotation = Quaternion.Slerp(child.transform.rotation, transform.rotation, Time.deltaTime * 20);
						
			if(animEvent.isAttack)
			{
				animEvent.isAttack = false;
				Main.sound.PlaySound(25);		
				Main.sound.PlaySound(26);
				Main.shaking = 1;
				GameObject g2 = Lib.loadGameObj(LoadResources.EntangleEffect);
				Lib.ScaleParticleEmitter(g2, 7);
				g2.transform.position = transform.position;
				g2.transform.rotation = transform.rotation;
				g2.transform.position += transform.forward*8;
				g2.transform.position += transform.up*0.2f;
				Main.setGroundTransform(g2);
				GameObject g = Main.pool.getEffectPool(5);
				g.transform.localScale = Vector3.one*10;
				g.transform.position = g2.transform.GetChild(5).position;
				g.transform.rotation = g2.transform.GetChild(5).rotation;
				Main.setGroundTransform(g);
				// The slam deals a fixed 500, not damage, to Main.p within 20 units.
				if(Vector3.Distance(Main.p.transform.position, transform.position) <= 20)
				{
					Main.p.hitHp(500, Main.p.transform.position, Main.p.transform.rotation);
				}
			}
			if(animEvent.isFinish)
			{
				animEvent.isFinish = false;
				setAction(-1);
			}
		}
	}
	/// <summary>
	/// ROOT2 travels to Main.p (action 0) and erupts spikes when close (-1). After the eruption it
	/// either travels again or, once the nested spike enemy has no health left, returns to lastPos
	/// (2). There it hides itself and puts Main's "Boss" into its tired state.
	/// </summary>
	void updateRoot2()
	{
		bool hitPlayer = false;
		if(Main.target == null)
		return;
		if(action == 0)
		{
			if(isFollow)
			{
				pathStep = 2;
				speedPath = 30;
				pathFinding(Main.p.transform.position);
				if(Vector3.Distance(transform.position, Main.p.transform.position) <= 10)
				{
					timeShoot +=Time.deltaTime;
					if(timeShoot > 5)
					{
						hitPlayer = true;
						timeShoot = 0;
					}
					
				}
				float distance = 5;
				if(Main.p.haveShield() && distance < 7)
					distance = 7;
				if(Vector3.Distance(transform.position, Main.p.transform.position) <= distance)
				{
					hitPlayer = true;
				}
			}
			else
			{
				// A non-following root fixes its target on its first frame and erupts within 3
				// units of that point, even if Main.p has moved. A following root also erupts
				// every 5 seconds spent within 10 units.
				if(posTo == Vector3.zero)
				{
					posTo = Main.p.transform.position;
				}
				pathStep = 2;
				speedPath = 35;
				pathFinding(posTo);
				float distance = 3;
				if(Main.p.haveShield() && distance < 7)
					distance = 7;
				if(Vector3.Distance(transform.position, posTo) <= distance)
				{
					hitPlayer = true;
				}
			}
			if(hitPlayer)
			{
			action = -1;
				timeShoot = 0;
			EllipsoidParticleEmitter[] es = child.GetComponentsInChildren<EllipsoidParticleEmitter>();
			for(int i = 0;i<es.Length;i++)
			{
				es[i].emit = false;
			}
				explodeEff.SetActive(true);
			explodeEff.GetComponentInChildren<Animation>().Play();
			EllipsoidParticleEmitter[] es2 = explodeEff.GetComponentsInChildren<EllipsoidParticleEmitter>();
			for(int i = 0;i<es2.Length;i++)
			{
				es2[i].emit = true;
			}
				Main.shaking = 1;
			explodeEff.transform.position = transform.position;
			explodeEff.transform.rotation = transform.rotation;
			setShoot(false);
			GameObject go = Main.pool.getEffectPool(5);
			go.transform.localScale = Vector3.one * 10;
			go.transform.position = transform.position;
			go.transform.rotation = transform.rotation;
			Main.sound.StopSound(27);
			Main.sound.PlaySound(28);
			Main.setHintBoss(1,3);
			}
		}
		// A non-shooting root deals damage once, 0.2 seconds after erupting, to Main.p within 6.5
		// units. setShoot(true) then blocks further hits until the next eruption clears it.
		if(action == -1)
		{
			if(!isShoot)
			{
				timeHit +=Time.deltaTime;
				if(timeHit > 0.2f)
				{
					timeHit = 0;
					if(Vector3.Distance(transform.position, Main.p.transform.position) <= 10 - 3.5f)
					{
						Main.p.hitHp(damage, Main.p.transform.position, Main.p.transform.rotation);
						Main.getInstance().moveBack(transform.position- Main.p.transform.position, 0.5f);
					}
					setShoot(true);
				}
			}
			timeShoot += Time.deltaTime;
			if(timeShoot > 2)
			{
				timeShoot = 0;
				// The nested spike enemy is a BOSS1_HAND. While it still has health, the root goes
				// back to action 0 after a 2-second hold. Once its health is gone, the root
				// retreats.
				if(explodeEff.GetComponentInChildren<Enemy>() != null && explodeEff.GetComponentInChildren<Enemy>().hp > 0)
				{
				action = 0;
				Main.sound.PlaySound(27);
				}else
				{
					action = 2;
				}
				EllipsoidParticleEmitter[] es = explodeEff.GetComponentsInChildren<EllipsoidParticleEmitter>();
				for(int i = 0;i<es.Length;i++)
				{
					es[i].emit = false;
				}
				timeDelay = 2;
				posTo = Vector3.zero;
			}
		}
		if(action == 2)
		{
			pathFinding(lastPos);
			if(Vector3.Distance(transform.position, lastPos) <= 3)
			{
				EllipsoidParticleEmitter[] es = child.GetComponentsInChildren<EllipsoidParticleEmitter>();
				for(int i = 0;i<es.Length;i++)
				{
					es[i].emit = true;
				}
				EllipsoidParticleEmitter[] es2 = explodeEff.GetComponentsInChildren<EllipsoidParticleEmitter>();
				for(int i = 0;i<es2.Length;i++)
				{
					es2[i].emit = false;
				}
			// Each frame within 3 units of lastPos, the Enemy on "Boss" is asked for state 3,
			// which setAction ignores after the first time. After 3 seconds there the root hides
			// itself.
			timeShoot+=Time.deltaTime;
				if(timeShoot > 3)
				{
				gameObject.SetActive(false);
				child.gameObject.SetActive(false);
					posTo = Vector3.zero;
				}
				Enemy e = GameObject.Find("Boss").GetComponent<Enemy>();
				e.setAction(3);
			}
		}
	}
	/// <summary>
	/// CACTUS_FLY flies to vMoveTo (-1), hovers forward (0), and dives at Main.p (1). It enters the
	/// dive when a forward ray sees layer 9 or Main.p is within 8 units. A shooting cactus explodes
	/// at the end of the dive. The others bump Main.p once and hover again.
	/// </summary>
	void updateCactusFly()
	{
		if(action == -1)
		{
			transform.position = Vector3.MoveTowards(transform.position, vMoveTo, 16 * Time.deltaTime);
			// Within 20 units of the landing point the body levels out to the root's up; farther
			// away it faces the point.
			if(Vector3.Distance(transform.position, vMoveTo) < 20)
			{
				
				var rotation = Quaternion.FromToRotation (child.up, transform.up) * child.rotation;
				child.rotation = Quaternion.Slerp (child.rotation, rotation,  6* Time.deltaTime);
			}else
			{
				child.forward = vMoveTo - transform.position;
			}
			if(Vector3.Distance(transform.position, vMoveTo) < 0.5f)
			{
				transform.Find("shadow").gameObject.SetActive(true);
				setAction(0);
			}
		}
		if(action == 0)
		{
			Vector3 vToModelLocal = new Vector3(0,1,0);
			modelEnemy.localPosition = Vector3.MoveTowards(modelEnemy.localPosition, vToModelLocal, 2 * Time.deltaTime);
			updateMoveToDirection(transform.forward);
			colliderEnemy.position = modelEnemy.position;
			Vector3 origin = transform.position;
			
			Vector3 target =transform.position + transform.forward * 10;
			Ray r = new Ray(origin, target- origin);
			// Dive checks wait until the model has settled at local (0, 1, 0), which it approaches
			// at 2 units per second.
			if(Vector3.Distance(child.GetChild(0).localPosition, vToModelLocal) <= 0.1f){
			if(Physics.Raycast(r, out hit, 100, NormalWalker.getAllLayer() | NormalWalker.layerPlayer ))
			{
				if(isColliderLayer(hit.transform.gameObject))
				{
				}else if(hit.transform.gameObject.layer == 9)
				{
					setAction(1);
				}
			}
			if(Vector3.Distance(transform.position, Main.p.transform.position)<= 8)
			{
				setAction(1);
			}
			}
		}
		if(action == 1)
		{
			timeAction += Time.deltaTime;
			timeSound += Time.deltaTime;
			float rate =0.6f;
			if(isShoot)
			{
				rate = 0.3f;
			}
			// The aim at Main.p is locked during the first 0.6 seconds of the dive, or the first
			// 0.3 for shooters. Between 0.3 and 1.2 seconds the model flips forward.
			if(timeAction <= rate)
			{
				Vector3  targetPosition = transform.up;
				transform.rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
				transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
				transform.rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
				transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
			}
			if(timeAction < 0.3f)
			{
				child.transform.rotation = Quaternion.Slerp(child.transform.rotation, transform.rotation, Time.deltaTime * 10);
			}
			if(timeAction > 0.3f && timeAction <=1.2f)
			
{
				modelEnemy.transform.Rotate(-350 * Time.deltaTime, 0, 0);
				modelEnemy.transform.position += modelEnemy.transform.forward * 30 * Time.deltaTime;
			}
			if(timeAction >= 1.1f)
			{
				modelEnemy.localEulerAngles = 	Vector3.zero;
				if(timeSound > 1)
				{
					timeSound = -5;
					Main.sound.PlaySound(42);
				}
				// From 1.1 seconds the dive speed, set to 80 on entry, falls by 90 per second to a
				// floor of 10.
				float speed = getSpeed();
				speed -= Time.deltaTime * 90;
				if(speed < 10)
				{
					speed = 10;
				}
				setSpeed(speed);
				timeShoot +=Time.deltaTime;
				if(timeShoot > 1)
				{
					moveChildSpeed = 40;
					rotateChildSpeed = 25;
				}
				if(timeShoot < 2)
				{
					if(Vector3.Distance(modelEnemy.localPosition, Vector3.zero) > 0.2f)
					{
						modelEnemy.localPosition = Vector3.zero;
					}else
					{
						
					if(isShoot)
					{
						if(Main.inPlayerRange(gameObject))
						{
							Main.shaking = 0.5f;
							Main.sound.PlaySound(14);
						}
						hitAllEnemyInDistance(transform.position, 12, damage, true);
						if(Main.p != null)
						{
							float d = Vector3.Distance(Main.p.transform.position, transform.position);
							// Shooting cacti explode: 4× damage within 2 units, half that up to 6.
							int dam = damage * 4;
							// With damage 190, difficulty 1, the blast deals 760 within 2 units
							// and 380 between 2 and 6 units.
							if(d >=0  && d<= 2)
							{
								Main.p.hitHp(dam, Main.p.transform.position, Main.p.transform.rotation);
								Main.getInstance().moveBack(transform.position - Main.p.transform.position, 0.6f);
							}else if(d > 2  && d<= 6)
							{
								Main.p.hitHp(dam/2, Main.p.transform.position, Main.p.transform.rotation);
								Main.getInstance().moveBack(transform.position - Main.p.transform.position, 0.4f);
							}
						}
						die(transform.position, transform.up);
						return;
					}
					}
				}else
				{
					setAction(0);
				}
				updateMoveToDirection(child.forward);
				colliderEnemy.position = modelEnemy.position;	
				if(!isShoot)
				if(timeRate == 0)
				if(Vector3.Distance(transform.position, Main.p.transform.position) <= 3)
				{
					timeRate = 1;
					Main.getInstance().moveBack(transform.position - Main.p.transform.position, 0.3f);
					Main.p.hitHp(damage, Main.p.transform.position, Main.p.transform.rotation);
					
				}
			}
		}
	}
	/// <summary>
	/// CACTUS rises from its burrow (0), then chases (1) or, when shooting, rolls forward (3). It
	/// bites when pathFinding reports arrival or when a BOSS5 hand collider is within 4 units (2).
	/// Like MONSTER5, it speeds up by 1 every 3 seconds after 10 seconds, until speedPath reaches
	/// 17.
	/// </summary>
	void updateCactus()
	{
		timeMove += Time.deltaTime;
		if(speedPath < 17)
		{
			float t1 = 10;
			float t2 = 3;
			if(timeMove > t1)
			{
				timeFinding +=Time.deltaTime;
				if(timeFinding > t2)
				{
					timeFinding = 0;
					float lastSpeed = speedPath;
					float lastAnimSpeed = anim.speed;
					speedPath ++;
					anim.speed = (speedPath/lastSpeed)*lastAnimSpeed;
				}
			}
		}
		if(action == 0)
		{
			if(Vector3.Distance(transform.position, lastPos)  >= 0.5f)
			{
				transform.position = Vector3.MoveTowards(transform.position, lastPos,5*scale * Time.deltaTime);
			}else{
				transform.position = lastPos;
				if(!isShoot)
				{
					setAction(1);
				}else
				{
					setAction(3);
				}
			}					
			child.transform.position = transform.position;
		}
		if(action == 1)
		{	
			pathFinding(Main.p.transform.position);
	
			if(Main.getInstance().bossTransform != null)
			{
				Enemy e = Main.getInstance().bossTransform.GetComponent<Enemy>();
				if(e.hands != null)
				for(int i = 0;i<e.hands.Count; i++)
				{
					BoxCollider[] vChild = e.hands[i].GetComponentsInChildren<BoxCollider>();
					for(int j = 0;j<vChild.Length;j++)
					{
						if(Vector3.Distance(vChild[j].transform.position, transform.position) <= 4)
						{
							setAction(2);
						}
					}
				}
			}
		}
		if(action == 2 )
		{
				timeAction+=Time.deltaTime;
				if(timeAction > 0.2f)
				{
					timeAction = 0;
					Main.sound.PlaySound(41);
					
					// A bite deals damage to Main.p within 3.5 × scale units, only while
					// Main.timeBack is zero or less. At scale 2.5 the reach is 8.75 units and the
					// damage is five times as high.
					if(Vector3.Distance(gameObject.transform.position, Main.p.transform.position) <= 3.5f*scale)
					{
						if(Main.timeBack <= 0)
						{
							int d = damage;
							if(scale == 2.5f)
							{
								d *= 5;
							}
							Main.p.hitHp(d, (Main.p.transform.position), Main.p.transform.rotation);
							Main.getInstance().moveBack(-(Main.p.transform.position - transform.position), 0.25f);
						}
					}
					setAction(1);
				}
		}
		if(action == 3)
		{
			updateMoveToDirection(transform.forward);
			timeAction+=Time.deltaTime;
			timeSound += Time.deltaTime;
			if(timeSound > 0.25f && Main.inPlayerRange(gameObject))
			{
				timeSound = 0;
				Main.sound.PlaySound(41);
			}
			// The rolling variant deals twice damage every 0.25 seconds within 5 units and pushes
			// Main.p back hard.
			if(timeAction > 0.25f)
			{
				timeAction = 0;
				if(Vector3.Distance(gameObject.transform.position, Main.p.transform.position) <= 5)
				{
					Main.p.hitHp(damage*2, Main.p.transform.position, Main.p.transform.rotation);
					Main.getInstance().moveBack(-(Main.p.transform.position - transform.position), 0.7f);
				}
			}
		}
	}
	/// <summary>
	/// The beam moves forward and turns 1° per second. While its visual child is inactive, it deals
	/// no damage. Otherwise Main.p within 3 units is hit every 0.1 seconds, and on level 27 nearby
	/// enemies take 50 at the same rate.
	/// </summary>
	void updatePlasmaBeam()
	{
		updateMoveToDirection(transform.forward);
		transform.Rotate(0,Time.deltaTime,0);
		if(!child.GetChild(0).gameObject.activeSelf)
		{
			return;
		}
		if(Vector3.Distance(transform.position, Main.p.transform.position) <= 3)
		{
			timeAction+=Time.deltaTime;
			if(timeAction > 0.1f)
			{
				timeAction = 0;
				Main.target.GetComponent<Player>().hitHp(damage, transform.position, transform.rotation);
			}
		}
		if(Main.level == 27)
		{
			timeAction2+=Time.deltaTime;
			if(timeAction2 > 0.1f)
			{
				timeAction2 = 0;
				hitAllEnemyInDistance(transform.position, 3, 50, false);
			}
		}
		
	}
	
	
	/// <summary>
	/// Only shooting MONSTER2 fires: every 2 seconds, one plasma bullet from pool 11, starting 2
	/// units ahead, with speed 13, life 5 and this enemy's damage.
	/// </summary>
	void updateShootNormal()
	{
		if(!isShoot)
		{
			return;
		}
		switch(type)
		{
		case MONSTER2:
			timeShoot +=Time.deltaTime;
			if(timeShoot > 2f)
			{
				timeShoot = 0;
				GameObject bullet = Main.pool.getBulletPool(11);
				Bullet b = bullet.GetComponent<Bullet>();
				b.setSpeed(13);
				b.setLife(5);
				b.setPool(true);
				b.setPlayerHit();
				bullet.transform.position = transform.position;
				bullet.transform.rotation = transform.rotation;
				bullet.transform.position += bullet.transform.forward*2;
				b.setChild();
				b.setType(Bullet.BULLET_PLASMA);
				b.damage = damage;
				if(Main.inPlayerRange(bullet))
					{
						Main.sound.PlaySound(16);
					}
			}
			break;
		}
	}
	
	Transform bossEye;
	int indexEff;
	/// <summary>
	/// BOSS0 cycles through its states using timeAction as a phase flag. From idle (-1), a zero
	/// timeAction leads to a 5-second stare (1), a charge (2), then a 15-second walk that spawns
	/// lightning (0). That walk sets timeAction to 15 and ends in another charge, which returns to
	/// idle. A non-zero timeAction then leads to 15 seconds of spinning surround attacks (3), which
	/// reset it to zero.
	/// </summary>
	void updateBoss0()
	{
		if(Main.p == null)
			return;
		if(hp <= 0)
		{
			if(action != -100)
			{
				action = -100;
				Mission.killBoss();
				anim.CrossFade("dead", 0.5f);
				Main.sound.PlaySound(11);
			}
			// After death, the five children of "eff" fire in turn every 0.3 seconds. The index
			// wraps from 4 to 0, so the sequence keeps repeating.
			if(indexEff < 5)
			{
				timeAction += Time.deltaTime;
				if(timeAction > 0.3f)
				{
					timeAction = 0;
					Transform eff = transform.Find("eff").GetChild(indexEff);
					eff.gameObject.SetActive(true);
					eff.GetComponent<ParticleSystem>().Play(true);
					indexEff++;
					if(indexEff > 4)
					{
						indexEff = 0;
					}
				}
			}
			return;
		}
		if(action == 2)
		{
			timeSound += Time.deltaTime;
			if(timeSound > 0.25f)
			{
				timeSound = 0;
				if(Main.inPlayerRange(gameObject))
					Main.sound.PlaySound(63);
			}
		}else
		{
			if(animEvent != null && animEvent.isAttack)
			{
				animEvent.isAttack = false;
				if(Main.inPlayerRange(gameObject))
					Main.sound.PlaySound(63);
			}
		}
		if(action == -1)
		{
			timeSound += Time.deltaTime;
			if(timeSound > 8)
			{
				timeSound = UnityEngine.Random.Range(1, 3);
				Main.sound.PlaySound(11);
			}
			timeBoss0Shoot += Time.deltaTime;
			bool playerNear = Main.p != null && Main.p.getTransform() != null && Vector3.Distance(transform.position, Main.p.getTransform().position) < 30;
			if(playerNear || timeBoss0Shoot > 10)
			{
				Main.setHintBoss(0, 0);
				timeBoss0Shoot = 0;
				if(timeAction == 0)
				{
					setAction(1);
				}else
				{
					timeAction = 0;
					setAction(3);
				}
			}
		}
		if(action == 0)
		{
			pathFinding(Main.p.transform.position);
			timeBoss0Shoot += Time.deltaTime;
			if(timeBoss0Shoot > 1)
			{
				// Each second of walking spawns an ELECTRIC enemy at bossEye, heading along the
				// boss's forward. It has a 5-second life, speed 30 and no hold time.
				timeBoss0Shoot = 0;
				GameObject beam = Main.pool.getEnemyPool(ELECTRIC);
				beam.name = "LightningBeams";
				beam.transform.position = bossEye.position;
				beam.transform.rotation = transform.rotation;
				Enemy e = beam.GetComponent<Enemy>();
				e.setTimeLive(5);
				e.setPlayerHit();
				e.setSpeed(30);
				e.setWallHit();
				e.setPool(true);
				e.setType(ELECTRIC);
				e.setTimeDelay(0);
				if(Main.inPlayerRange(gameObject))
				{
					Main.sound.PlaySound(12);
					Main.sound.PlaySound(8);
				}
				Main.setHintBoss(0, 1);
			}
			timeAction += Time.deltaTime;
			if(timeAction > 15)
			{
				timeAction = 15;
				setAction(2);
			}
		}
		if(action == 1)
		{
			timeBoss0Shoot += Time.deltaTime;
			Vector3  targetPosition = transform.up;
			transform.rotation = Quaternion.FromToRotation (transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
			transform.rotation = Quaternion.FromToRotation (transform.up, targetPosition) * transform.rotation;
			child.rotation = Quaternion.Slerp(child.rotation, transform.rotation, Time.deltaTime * 10);
			timeSound += Time.deltaTime;
			if(timeSound > 8)
			{
				timeSound = UnityEngine.Random.Range(1, 3);
				Main.sound.PlaySound(11);
			}
			if(timeBoss0Shoot > 5)
			{
				timeBoss0Shoot = 0;
				setAction(2);
			}
		}
		if(action == 2)
		{
			updateMoveToDirection(transform.forward);
			timeBoss0Shoot += Time.deltaTime;
			if(timeBoss0Shoot > 6)
			{
				timeBoss0Shoot = 0;
				if(timeAction == 0)
				{
					setAction(0);
				}else
				{
					setAction(-1);
				}
			}
		}
		if(action == 3)
		{
			timeBoss0Shoot += Time.deltaTime;
			if(timeBoss0Shoot > 1)
			{
				timeBoss0Shoot = 0;
				RandomCreate.createSurround(transform, 30, 0, 5, 5, false, 8);
				Main.sound.PlaySound(12);
				Main.sound.PlaySound(8);
			}
			transform.Rotate(0, 30 * Time.deltaTime, 0);
			child.rotation = transform.rotation;
			timeAction += Time.deltaTime;
			if(timeAction > 15)
			{
				timeAction = 0;
				setAction(-1);
			}
		}
		if(Main.p == null)
			return;
		// While walking or charging, the boss hurts Main.p within 5 units every 0.1 seconds and
		// pushes it back.
		if(action == 0 || action == 2)
		{
			if(Vector3.Distance(Main.p.transform.position, transform.position) <= 5)
			{
				timeHit += Time.deltaTime;
				if(timeHit > 0.1f)
				{
					timeHit = 0;
					Main.p.hitHp(damage, Main.p.transform.position, transform.rotation);
					Main.getInstance().moveBack(-(Main.p.transform.position - transform.position), 0.5f);
				}
			}
		}
	}
	/// <summary>
	/// MONSTER3 fires only while Main.p is within 30 units. After every 5 seconds without firing,
	/// it spins at 100° per second for shootTime seconds and fires once every shootRate seconds. At
	/// 0.3 and 10 that is about 33 bullets a burst. Level 17 doubles the interval.
	/// </summary>
	void updateShootAround(float shootRate, float shootTime)
	{
		if(Main.p == null)
			return;
		if(Vector3.Distance(gameObject.transform.position, Main.p.transform.position) > 30)
		{
			return;
		}
		if(Main.level == 17)
		{
			shootRate *= 2;
		}
		if(!isShoot)
		{
			timDelay +=Time.deltaTime;
			if(timDelay > 5)
			{
				timDelay = 0;
				setShoot(true);
				anim.speed = 2;
				anim.Play("attack");
			}
		}
		if(isShoot)
		{
			timeRate+=Time.deltaTime;
			timeShoot +=Time.deltaTime;
			if(timeShoot > shootTime)
			{
				timeShoot = 0;
				setShoot(false);
				anim.speed = 1;
				anim.Play("idle");
			}
			
			transform.RotateAround(transform.position, transform.up, Time.deltaTime*100);
			child.transform.RotateAround(transform.position, transform.up, Time.deltaTime*100);
			if(timeRate > shootRate)
			{
				timeRate = 0;
				switch(type)
				{
				case MONSTER3:
					GameObject bullet = Main.pool.getBulletPool(9);
					if(Main.level == 5)
					{
						bullet.GetComponent<Bullet>().setSpeed(20 + Main.difficult*5);
					}else if(Main.level == 17)
					{
						bullet.GetComponent<Bullet>().setSpeed(30 + Main.difficult*5);
					}
					bullet.GetComponent<Bullet>().setLife(5);
					bullet.GetComponent<Bullet>().setPool(true);
					bullet.GetComponent<Bullet>().setPlayerHit();
					bullet.transform.position = transform.position;
					bullet.transform.rotation = transform.rotation;
					bullet.transform.position += bullet.transform.forward*2;
					bullet.GetComponent<Bullet>().setChild();
					bullet.GetComponent<Bullet>().damage = damage;
					// Enemies larger than 10 get bullets scaled 2 with particle start size 1.
					// Smaller ones get scale 3 and start size 1.5.
					if(transform.localScale.x > 10)
					{
						bullet.transform.localScale = Vector3.one * 2;
						bullet.GetComponent<Bullet>().child.GetComponentInChildren<ParticleSystem>().startSize = 1;
					}else
					{
						bullet.transform.localScale = Vector3.one * 3;
						bullet.GetComponent<Bullet>().child.GetComponentInChildren<ParticleSystem>().startSize = 1.5f;
					}
					if(Main.inPlayerRange(gameObject))
					{
						Main.sound.PlaySound(19);
					}
					break;
				}
			}
		}
	}
	/// <summary>
	/// timDelay starts at 5, so the first burst begins on the first frame in range.
	/// </summary>
	float timDelay = 5;
	/// <summary>
	/// Shows the death effect, unless this is a boss other than BOSS2, scaled by scale, under the
	/// parent chosen by exID. Then it runs the kind's teardown, which mostly deactivates the root
	/// and child so the pool can reuse them. Kinds without a case stay active.
	/// </summary>
	public void explode()
	{
		if(explodeEff != null)
		{
			if(!isBoss || isBoss && type == BOSS2)
			{
				explodeEff.transform.localScale = Vector3.one;
				explodeEff.transform.localScale *= scale;
				bool b = false;
				if(!b)
				{
					explodeEff.transform.SetParent(LoadResources.deadExplodeParent[exID].transform);
					Lib.reActiveParticle(explodeEff);
					explodeEff.SetActive(true);
					explodeEff.transform.position = transform.position;
					explodeEff.transform.rotation = transform.rotation;
				}
			}
		}
		switch(type)
		{
		case PLASMA_BEAM:
			gameObject.SetActive(false);
			child.gameObject.SetActive(false);
			break;
		case ACID_BALL:
			gameObject.SetActive(false);
			child.gameObject.SetActive(false);
			Main.sound.PlaySound(38);
			break;
		case CACTUS_FLY:
				gameObject.SetActive(false);
			child.gameObject.SetActive(false);
			if(Main.inPlayerRange(gameObject))
				{
					Main.sound.PlaySound(7);
				}
			break;
		case MONSTER1:
		case MONSTER2:
		case BOSS1_HAND:
		case MONSTER5:
		case MONSTER6:
		case MONSTER7:
		case CACTUS:
			gameObject.SetActive(false);
			child.gameObject.SetActive(false);
			
			// A destroyed hand gives boss hint (1,4) and writes action 2 straight into the Enemy
			// under Main's bossTransform, skipping setAction. That sends the root back to lastPos.
			if(type == BOSS1_HAND)
			{
				Main.setHintBoss(1,4);
				Main.getInstance().bossTransform.GetComponentInChildren<Enemy>().action = 2;
			}
			if(type == MONSTER1)
			{
				if(scale == 2.5f)
				{
					RandomCreate.createSurround(transform, 5, 0.01f, 1, 1, false, 0.01f);
					RandomCreate.createSurround(transform, 50, 0.1f, 10, 1, false, 5);
				}
			}	
			Main.sound.PlaySound(4);
			break;
		case MONSTER3:
			gameObject.SetActive(false);
			child.gameObject.SetActive(false);
			
		// A dead MONSTER3 activates the child of the planet's "Hold" that has the same sibling
		// index, facing Main.p and standing on this enemy's up.
		Transform Hold = Main.planet.Find("Hold");
		Transform aChild = Hold.GetChild(gameObject.transform.GetSiblingIndex());
		aChild.gameObject.SetActive(true);
		aChild.GetComponent<Enemy>().child.gameObject.SetActive(true);
		Vector3 up = gameObject.transform.up;
			aChild.rotation = Quaternion.FromToRotation(aChild.forward, Main.p.transform.position - aChild.position) * aChild.rotation;
			aChild.rotation = Quaternion.FromToRotation(aChild.up, up) * aChild.rotation;
			Main.sound.PlaySound(4);
			break;
		case MONSTER4:
			gameObject.SetActive(false);
			child.gameObject.SetActive(false);
		if(child.GetComponentInChildren<Bullet>() != null)
			child.GetComponentInChildren<Bullet>().destroy();
		animEvent.isAttack = false;
		animEvent.isFinish = false;
		Main.sound.PlaySound(4);
		timeShoot = 0;
			anim.Play("run");
			break;
		case BOSS2:
			gameObject.SetActive(false);
			child.gameObject.SetActive(false);
		if(child.GetComponentInChildren<Bullet>() != null)
			child.GetComponentInChildren<Bullet>().destroy();
		animEvent.isAttack = false;
		animEvent.isFinish = false;
		Mission.killBoss();
			Main.sound.PlaySound(4);
			break;
		case ELECTRIC:
			gameObject.SetActive(false);
			child.gameObject.SetActive(false);
			if(Vector3.Distance(transform.position, Main.target.transform.position) < 35)
			{
				Main.sound.PlaySound(7);
			}
			break;
		case BOMBER:
			// A bomber's death detonates a pooled bomb bullet one unit above it, carrying its
			// damage.
			GameObject ex = Main.pool.getBulletPool(13);
				ex.transform.position = transform.position;
				ex.transform.rotation = transform.rotation;
				ex.transform.position += transform.up;
				Bullet b = ex.GetComponent<Bullet>();
			b.setPlayerHit();
				b.setPool(true);
				b.setType(Bullet.BOMB_THROW);
				b.damage = damage;
				b.explode();
			gameObject.SetActive(false);
			child.gameObject.SetActive(false);
			if(Main.inPlayerRange(gameObject))
				{
					Main.sound.PlaySound(7);
				}
			break;
		}
	}
	bool havePool;
	
	/// <summary>
	/// Pooled objects are only hidden and moved to the end of their parent's children. Other
	/// objects are destroyed together with their explode effect.
	/// </summary>
	public void destroy()
	{
		if(havePool)
		{
			gameObject.SetActive(false);
			child.gameObject.SetActive(false);
			gameObject.transform.SetAsLastSibling();
			return;
		}
		Destroy(gameObject);
		if(explodeEff != null)
		{
			Destroy(explodeEff);
		}
	}
	public void setPool(bool p)
	{
		havePool = p;
	}
	
	int maxHp;
	/// <summary>
	/// Scatters pickups around the body, unless the level has run 180 seconds, or 120 in the
	/// tutorial. The base count of 0 to 2 grows by one on page 3, on level 8 (and again at
	/// difficulty 2), after a chainsaw kill, and for each special drop granted. A special drop
	/// happens when Main.r.Next(VT) equals VT/2 + 1, for example 101 of 200.
	/// </summary>
	void dropItemAndStar()
	{
		if(Main.isTutorial && Main.getInstance().getTotalTime() > 120f)
		{
			return;
		}
		if(Main.getInstance().getTotalTime() >= 180f)
		{
			return;
		}
		int r = UnityEngine.Random.Range(0, 3);
		if(Main.isTutorial)
		{
			r = UnityEngine.Random.Range(0, 3);
		}
		if(MainUI.currPage == 3)
		{
			r ++;
		}
		if(Main.level == 8)
		{
			r ++;
			if(Main.difficult == 2)
			{
				r ++;
			}
		}
		if(dieByChainsaw)
		{
			r ++;
		}
		bool bomb = false;
		if(Main.maxBombInLevel > 0){
			
			int VT_Bomb = 200;
			if(MainUI.currPage > 3)
			{
				VT_Bomb = 300;
			}
			int rBoom = Main.r.Next(VT_Bomb);
			if(rBoom == VT_Bomb/2 + 1)
			{
				r ++;
				bomb = true;
				Main.maxBombInLevel --;
			}
		}
		bool energy = false;
		if(Main.maxEnergyInLevel > 0 && MainUI.currPage >=2){
			
			int VT_Bomb = 300;
			if(MainUI.currPage > 3)
			{
				VT_Bomb = 400;
			}
			if(MainUI.currPage == 3)
			{
				VT_Bomb = 100;
			}
			if(Main.level == 29 ||Main.level == 12 ||Main.level == 13 ||Main.level == 11)
			{
				VT_Bomb = 50;
			}
			int rBoom = Main.r.Next(VT_Bomb);
			if(rBoom == VT_Bomb/2 + 1)
			{
				r ++;
				energy = true;
				Main.maxEnergyInLevel --;
			}
		}
		bool health = false;
		if(Main.maxHealthInLevel > 0){
			
			int VT_Bomb = 200;
			if(MainUI.currPage > 3)
			{
				VT_Bomb = 300;
			}
			int rHealth = Main.r.Next(VT_Bomb);
			if(rHealth == VT_Bomb/2 + 1)
			{
				r ++;
				health = true;
				Main.maxHealthInLevel --;
			}
		}
		bool shield = false;
		if(Main.maxShieldInLevel > 0 && !Main.isTutorial ){
			
			int VT_Bomb = 200;
			if(MainUI.currPage > 3)
			{
				VT_Bomb = 300;
			}
			if(MainUI.currPage == 3)
			{
				VT_Bomb = 70;		
			}
			int rShield = Main.r.Next(VT_Bomb);
			if(rShield == VT_Bomb/2 + 1)
			{
				r ++;
				shield = true;
				Main.maxShieldInLevel --;
			}
		}
		// Item i goes 72° × i around forward, 5 units out, placed through Main.canSetGround. A
		// slot it rejects is skipped, and pending special drops move on to the next slot. Specials
		// are handed out first, in the order bomb, health, shield, energy. The remaining slots
		// give money: 10 when r2 is 1 or 2, and 2 otherwise.
		for(int i =0; i < r;i++)
		{
			Vector3 rotatation = Quaternion.AngleAxis(i*360/5, transform.up)*transform.forward;
			Vector3[] vTo = Main.canSetGround(transform.position + rotatation*5, transform.up);
			if(vTo == null)
			{
				continue;
			}
			GameObject star = null;
			int sType = 0;
			if(bomb)
			{
				sType = 1;
				star = Main.pool.getEffectPool(15);
				bomb = false;
				star.transform.localScale = Vector3.one*14;
			}else if(health)
			{
				sType = 2;
				star = Main.pool.getEffectPool(16);
				health = false;
				star.transform.localScale = Vector3.one*14;
			}else if(shield)
			{
				sType = 3;
				star = Main.pool.getEffectPool(17);
				shield = false;
				star.transform.localScale = Vector3.one*14;
			}else if(energy)
			{
				sType = 4;
				star = Main.pool.getEffectPool(18);
				energy = false;
				star.transform.localScale = Vector3.one*14;
			}else
			{
				sType = 0;
				star = Main.pool.getEffectPool(4);
				int VT = 10;
				if(MainUI.currPage >=5)
				{
					VT = 4;
				}
				int r2 = Main.r.Next(0,VT);
				if(r2 == r2/2 + 1)
				{
					star.transform.localScale = Vector3.one*3.5f;
					star.GetComponent<ItemDrop>().setMoney(10);
					
				}else
				{
					star.transform.localScale = Vector3.one*2.5f;			
					star.GetComponent<ItemDrop>().setMoney(2);
				}	
			}
			star.transform.position = transform.position + transform.up*1;
			star.transform.rotation = transform.rotation;
			star.transform.rotation =  Quaternion.FromToRotation(star.transform.forward, rotatation) * star.transform.rotation;
			star.transform.rotation =  Quaternion.FromToRotation(star.transform.up, transform.up) * star.transform.rotation;
			star.transform.rotation =  Quaternion.FromToRotation(star.transform.forward, star.transform.up) * star.transform.rotation;
			star.GetComponent<ItemDrop>().initStar();
			star.GetComponent<ItemDrop>().setTo(vTo);
			star.GetComponent<ItemDrop>().setDelay(0.05f * (i+1));
			star.GetComponent<ItemDrop>().setType(sType);
			Main.maxStarInLevel --;
		}
	}
	
	/// <summary>
	/// Sets health to zero, drops items and plays a per-kind sound. For the listed kinds it calls
	/// explode. Bosses left out keep their object, and their update methods see hp at zero and play
	/// their death sequence. releaseNode frees any locked path node.
	/// </summary>
	public void die(Vector3 pos, Vector3 vUp)
	{
		setHp(0);
		dropItemAndStar();
		switch(type){
		case MONSTER1:
			Main.sound.PlaySound(3);
			break;
		case MONSTER2:
			break;
		case MONSTER4:
			Main.sound.PlaySound(59);
			break;
		case CACTUS:
		case CACTUS_FLY:
			Main.sound.PlaySound(57);
			break;
		case MONSTER7:
			Main.sound.PlaySound(60);
			break;
		case MONSTER6:
			Main.sound.PlaySound(34);
			break;
		}
		switch(type)
		{
		case BOSS1_HAND:
		case CACTUS_FLY:
		case CACTUS:
		case MONSTER1:
		case MONSTER2:
		case MONSTER3:
		case MONSTER4:
		case BOMBER:
		case BOSS2:
		case MONSTER5:
		case MONSTER6:
		case MONSTER7:
		case ACID_BALL:
			explode();
			break;
		}
		releaseNode();
	}
	
	public void Start(){
		
	}
	
	/// <summary>
	/// A successful path is passed through AlternativePath when that component is present, then
	/// copied into vPath, and walking restarts at index pathStep. For MONSTER4, posTo moves to the
	/// new path's end, or back to Main.p's position when the end did not change. A failed path
	/// resets the index and frees the locked node.
	/// </summary>
	void OnPathComplete (Path p) {
		if (!p.error) {
			if (currP != null) currP = null;
			if (GetComponent<AlternativePath>() != null) GetComponent<AlternativePath>().Apply(p);
			
			 index = pathStep;
			 currP = p;
			if(type == MONSTER4)
			{
				if(posTo != currP.vectorPath[currP.vectorPath.Count-1]){
					posTo = currP.vectorPath[currP.vectorPath.Count-1];
				}else
				{
					if(Main.p != null)
					{
					posTo = Main.p.transform.position;
					}
				}
			}
			vPath.Clear();
			for (int i = 0; i < currP.vectorPath.Count; i++) {
				vPath.Add(currP.vectorPath [i]);
			}
		}else
		{
			
			index = 0;
			releaseNode();
		}
	}

	/// <summary>
	/// The only place that updates currFillHp, the fraction the boss bar eases toward. maxHp must
	/// be set first.
	/// </summary>
	void setHp(int h)
	{
		hp = h;
		currFillHp = (float)hp/(float)maxHp;
	}
	float currFillHp;
	/// <summary>
	/// dieByChainsaw is set before the hit, so dropItemAndStar inside die already sees it.
	/// </summary>
	public void hitHpByChainsaw(int add, Vector3 pos, Quaternion rotation)
	{
			if(hp - add <= 0)
			{
				dieByChainsaw = true;
			}
			hitHp(add, pos, rotation);
	}
	/// <summary>
	/// A hit on an enemy already at zero health is ignored. Otherwise health drops through setHp,
	/// so the boss bar follows. A fatal hit calls die. A non-fatal one shows or restarts blood at
	/// pos, turned 180°, and flashes mColor. BOSS2 struck after its first spin starts its chase
	/// state with an explosion.
	/// </summary>
	public void hitHp(int add, Vector3 pos, Quaternion rotation){
		if(hp <= 0)
			return;
		setHp (hp - add);
		Main.sound.PlaySound(9);
		if (hp <= 0) {
			die (pos, Vector3.zero);
		} else {
			if(haveBlood)
			{
				if(!blood.activeSelf)
				{
					blood.SetActive(true);
				}else
				{
					Lib.reActiveParticle(blood);
				}
					blood.transform.position = pos;
					blood.transform.rotation = rotation;
				blood.transform.Rotate(0, -180, 0);
			}
			if(mColor != null)
			{
				mColor.active();
			}
			
			if(type == BOSS1)
			{
				Main.setHintBoss(1,5);
			}
			if(type == BOSS2 && action == 3 && isFirst == false )
			{
				setAction(5);
				GameObject boom = Lib.loadGameObj(LoadResources.explode[2]);
				Lib.ScaleParticle(boom, 3);
				boom.transform.position = transform.position;
				boom.transform.rotation = transform.rotation;
				
				Main.sound.PlaySound(14);
				Main.setHintBoss(2,4);
			}
		}
	}
	/// <summary>
	/// Subtracts directly without setHp, so currFillHp keeps its old value. The blood effect is
	/// turned so its up matches vUp. Health at zero or below after the hit calls die with vUp.
	/// </summary>
	public void hitHp(int add, Vector3 pos, Vector3 vUp){
		hp -= add;
		Main.sound.PlaySound(9);
		if (hp <= 0) {
			die (pos, vUp);
		} else {
			if(haveBlood)
			{
				if(!blood.activeSelf)
				{
					blood.SetActive(true);
				}else
				{
					Lib.reActiveParticle(blood);
				}
				blood.transform.position = pos;
				blood.transform.rotation = Quaternion.FromToRotation(blood.transform.up, vUp) * blood.transform.rotation;
			}
		}
	}
}
