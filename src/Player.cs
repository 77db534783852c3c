/*
 * Drives the local player character. Start places it at the planet's Pos marker, reads the saved
 * character level, works out max HP from it, builds the bullet and effect pools, and selects
 * weapon 0. Damage arrives through hitHp and healing through healing, and both go through setHp,
 * which clamps HP and sets a target fill that Update eases the HP bar toward each frame. At zero
 * HP, die scatters star pickups, destroys the player objects and starts endGame on Main's
 * instance. Equipment changes rebuild skinned meshes onto the model's skeleton by matching bone
 * names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Player : NormalWalker
{
	private UnityEngine.Animator anim;
	private Transform model;
	private Pooling pool;
	private float timeSound = 1;
	private GameObject blood;
	/// <summary>
	/// Set to true when weapon type 3 is selected.
	/// </summary>
	private bool haveSaw;
	public Transform chainsaw;
	public Transform eff;
	public Transform eff2;
	private AnimEvent animEvent;
	public Transform gunTransform;
	/// <summary>
	/// Target HP bar fill from 0 to 1; Update moves Main.imgHp toward it.
	/// </summary>
	private float currFillHp;

	/// <summary>
	/// Returns the pool made in setBulletPooling, which Start calls, so it is null before Start
	/// runs.
	/// </summary>
	public Pooling getPool ()
	{
		return pool;
	}

	void Start ()
	{
		isMe = true;
		// The spawn point and up axis come from the planet's child named Pos.
		transform.position = Main.planet.Find ("Pos").position;
		transform.up = Main.planet.Find ("Pos").up;

		level = Rms.loadRMSInt ("charLevel");
		// A negative saved level is clamped to 0 before it feeds the max HP formula.
		if (level<0) {
			level = 0;
		}
		init ();

		anim = child.GetComponentInChildren<UnityEngine.Animator> ();

		// model is a separate loaded instance that is kept aligned with this transform; weapons,
		// shield and equipment all hang off it.
		model = Lib.loadGameObj (LoadResources.player).transform;

		setBulletPooling ();

		child.transform.position = transform.position;
		child.transform.rotation = transform.rotation;
		blood = Lib.loadParticle (LoadResources.blood [0], 0.7f);
		blood.name = "MyBlood";
		blood.SetActive (false);
		// The Animator and AnimEvent driven by Update and crossFadeTo come from this loaded model.
		anim = model.GetComponent<Animator> ();
		animEvent = model.GetComponent<AnimEvent> ();
		anim.speed = 1;
		maxHp = 100;
		// Each level i adds 20*i to a base of 100. Level 2 gives 100 + 20 + 40 = 160, and level 0
		// stays at 100.
		for (int i = 1; i < level + 1; i++) {
			maxHp += 20 * i;
		}
		setHp (maxHp);

		// In the tutorial and the demo, max HP becomes 1000 and HP starts at 70% of it, which is
		// 700.
		if (Main.isTutorial || Main.isStartDemo) {
			maxHp = 1000;
			setHp (maxHp * 70 / 100);
		}
		model.transform.rotation = transform.rotation;
		model.transform.position = transform.position;
		stopMove = false;
		 
		Main.getInstance ().initLevel ();
		// setWeapon and initShield walk the model's child hierarchy, so they must run after the
		// model is loaded.
		setWeapon(0);
		initShield ();
	}

	/// <summary>
	/// Turns on only the child of the model's weapon point whose index equals type and turns off
	/// the rest. It does nothing once HP is 0 or below.
	/// </summary>
	public void setWeapon(int type){
		if (hp <= 0) {
			return;
		}
		
		Transform weaponPoint = model.GetChild (0).GetChild (1);
		for (int i = 0; i < weaponPoint.childCount; i++) {
			if (i == type) {
				weaponPoint.GetChild (i).gameObject.SetActive (true);
				gunTransform = weaponPoint.GetChild(i).Find ("weapon/wpPoint");
				// Types 3 and 4 register no shoot effect; every other type passes the first child
				// of wpPoint to BulletMn.
				if (type!= 3 && type!=4) {
					BulletMn.Instance ().setShootEff (gunTransform.GetChild (0));
				}

			} else {
				weaponPoint.GetChild (i).gameObject.SetActive (false);
			}
		}
		// For type 3, also caches the saw's pos, fire and blood transforms and stops their
		// particles until they are needed.
		if (type == 3) {
			haveSaw = true;
			chainsaw = weaponPoint.GetChild (type).Find ("weapon/pos");
			eff = weaponPoint.GetChild (type).Find ("weapon/FireVortex05");
			eff2 = weaponPoint.GetChild (type).Find ("weapon/blood");
			eff.GetComponentInChildren<ParticleSystem> ().Stop ();
			eff2.GetComponentInChildren<ParticleSystem> ().Stop ();
		}
	}

	/// <summary>
	/// Caps HP at maxHp. In the tutorial HP is never left below 100, so this path cannot reach die
	/// there. At 0 or below the bar empties at once and die runs; otherwise the target fill is
	/// hp/maxHp, for example 70/160 = 0.4375.
	/// </summary>
	public void setHp (int h)
	{
		hp = h;
		if (hp > maxHp) {
			hp = maxHp;
		}

		if (Main.isTutorial && hp<100)
			hp =100;
		
		if (hp <= 0) {
			hp = 0;
			currFillHp = 0;
			Main.imgHp.fillAmount = 0;
			die ();
		} else {
			currFillHp = (float)hp / maxHp;
		}
		
	}

	/// <summary>
	/// Registers bullet pools by id, each with a capacity, a prefab and a fourth argument, plus two
	/// effect pools. Id 18 is added only on levels 15 and 29.
	/// </summary>
	public void setBulletPooling ()
	{
		pool = new Pooling ();
		pool.setBulletPool (0, 100, LoadResources.bulletFire, 0);
		pool.setBulletPool (6, 200, LoadResources.bulletShotgun, 1); //single
		pool.setBulletPool (1, 100, LoadResources.frame, 12);
		pool.setBulletPool (26, 10, LoadResources.bomb, 5);
		pool.setBulletPool (2, 50, LoadResources.missileMe, 10);
		pool.setBulletPool (25, 10, LoadResources.plasmaMe, 11);
		pool.setBulletPool (27, 1, LoadResources.EnergyExplosion, -1);

		//effect
		pool.setEffectPool (10,20, LoadResources.plasmaFlare);
		pool.setEffectPool (13,20, LoadResources.plasmaEff);
		if (Main.level == 15 || Main.level == 29)
			pool.setBulletPool (18, 100, LoadResources.bulletFire, 1);
	}

	public Transform getTransform ()
	{
		return model;
	}

	/// <summary>
	/// Each frame this scales animation speed, consumes the AnimEvent flags, expires the shield,
	/// eases the HP bar and shrinks delta. The empty catch discards any exception, which ends that
	/// frame's remaining work.
	/// </summary>
	void Update ()
	{
        try {
		anim.speed = Main.scale ();
		// When the throw animation reports it has finished, throw is rewound on layer 1 and that
		// layer's weight is set to 0; crossFadeTo(7) raises it back to 1.
		if (animEvent.isFinish) {
			animEvent.isFinish = false;
			anim.Play ("throw", 1, 0);
			anim.SetLayerWeight (1, 0);
		}
		if (animEvent.isAttack) {
			animEvent.isAttack = false;
		}
		// The shield lasts for item 2's value in seconds, counted by adding up deltaTime.
		if (haveShield ()) {
			timeShield += Time.deltaTime;
			if (timeShield > Item.getItem (2).getValue ()) {
				timeShield = 0;
				closeShield ();
			}
		}
		if (hp < 0)
			hp = 0;
		
			// The bar closes 5*deltaTime of the gap per frame. Within 0.005 it snaps to the
			// target, is forced to exactly 1 at full HP, and calls die if HP is 0.
			if (Mathf.Abs (Main.imgHp.fillAmount - currFillHp) > 0.005f) {
				Main.imgHp.fillAmount = Mathf.Lerp (Main.imgHp.fillAmount, currFillHp, 5f * Time.deltaTime);
			} else {
				Main.imgHp.fillAmount = currFillHp;
			if (hp==maxHp) {
				Main.imgHp.fillAmount = 1;
			}
			if(hp <=0)
				die ();
			}
		// delta moves toward zero at 10 units per second and snaps to zero once within 0.1.
		if (delta != Vector3.zero) {
			delta = Vector3.MoveTowards (delta, Vector3.zero, 10 * Time.deltaTime);
			if (Vector3.Distance (delta, Vector3.zero) <=0.1f) {
				delta = Vector3.zero;
			}
		}
        }catch{ 
        }

	}

	/// <summary>
	/// Star count depends on map money: above 100 and below 500 gives 15, from 500 up to 1000 gives
	/// 30, from 1000 up to 3000 gives 40, and anything else gives none.
	/// </summary>
	void dropStar ()
	{
		int max = 0;
		float money = Main.getMoneyOnMap ();
		if (money>100 && money<500) {
			max = 15;
		}else if (money>=500 && money<1000) {
			max = 30;
		}else if(money>=1000 && money<3000){
			max = 40;
		}
		for (int i = 0; i < max; i++) {
			// Stars are spread at equal angles around Main.p's up axis using integer degrees. With
			// max 15 the step is 24 degrees, and with max 40 it is 9.
			Vector3 de = Quaternion.AngleAxis (i * 360 / max, Main.p.transform.up) * Main.p.transform.forward;
			// The landing point lies Main.r.Next(3, 10) units out along that direction; directions
			// where canSetGround returns null are skipped.
			Vector3[] pos = Main.canSetGround (Main.p.transform.position + de * Main.r.Next (3, 10), Main.p.transform.up);
			if (pos == null) {
				continue;
			}
			GameObject obj = null;
			int k = 0;
			k = 0;
			obj = Main.pool.getEffectPool (4);
			int v = Main.r.Next (0, 10);
			// A result of 9 makes a larger star worth 10; any other result makes a star worth 2.
			if (v == 9) {
				obj.transform.localScale = 3.5f * Vector3.one;
				obj.GetComponent<ItemDrop> ().setMoney (10);
			} else {
				obj.transform.localScale = 2.5f * Vector3.one;	
				obj.GetComponent<ItemDrop> ().setMoney (2);
			}
			// Each star starts one unit above Main.p. It is then turned so forward faces de, up
			// matches Main.p's up, and finally forward is rotated onto up.
			obj.transform.position = Main.p.transform.position + Main.p.transform.up * 1f;
			obj.transform.rotation = Main.p.transform.rotation;
			obj.transform.rotation = Quaternion.FromToRotation (obj.transform.forward, de) * obj.transform.rotation;
			obj.transform.rotation = Quaternion.FromToRotation (obj.transform.up, Main.p.transform.up) * obj.transform.rotation;
			obj.transform.rotation = Quaternion.FromToRotation (obj.transform.forward, obj.transform.up) * obj.transform.rotation;
			obj.GetComponent<ItemDrop> ().initStar ();
			obj.GetComponent<ItemDrop> ().setTo (pos);
			// Launches are staggered. With max 15, star i waits 0.1/15*(i+1), so the last one
			// waits 0.1 seconds.
			obj.GetComponent<ItemDrop> ().setDelay (0.1f / max * (i + 1));
			obj.GetComponent<ItemDrop> ().setType (k);
			// Each spawned star decrements Main.maxStarInLevel; skipped directions do not.
			Main.maxStarInLevel--;
		}
	}
	/// <summary>
	/// Counts deaths while ads are not removed. Every second such death loads the Admob prefab and
	/// resets the count.
	/// </summary>
	public static int deadCount;
	/// <summary>
	/// Waits 2 seconds of scaled time. If the end screen is not already active, it hides every
	/// child of Game except Cam and shows the end screen as a loss.
	/// </summary>
	IEnumerator endGame ()
	{
		yield return new WaitForSeconds (2);
		GameObject end = Main.getInstance ().end;
		if (!end.activeSelf) {
			GameObject obj = GameObject.Find ("Game");
			for (int i = 0; i < obj.transform.childCount; i++) {
				if (!obj.transform.GetChild (i).name.Equals ("Cam")) {
					obj.transform.GetChild (i).gameObject.SetActive (false);
				}
			}
			end.SetActive (true);

			end.name = "end";

			end.GetComponent<EndGame> ().setWin (false);
		}
		// Half the map money is both shown and added through Upgrade.addMoney. The cast runs
		// before the division, so 151.8 becomes 151 and then 75.
		end.GetComponent<EndGame> ().setMoney ((int)Main.getMoneyOnMap ()/2);
		Upgrade.addMoney ((int)Main.getMoneyOnMap ()/2);
		// Slows the game to a tenth of normal speed behind the end screen.
		Time.timeScale = 0.1f;
		Main.isInitShip = false;
		string[] missionInfo = null;
		int[] missionStatus = null;
		if (Main.isTutorial) {
			missionStatus = new int[4];
			missionInfo = Mission.missionNameArray ();
		} else {
			missionStatus = new int[4];
			missionInfo = Mission.missionNameArray ();
		}
		// Passes a four-element status array of zeros together with the mission names.
		Main.getInstance ().setMissionInfo (missionStatus, missionInfo);
		Main.sound.PlaySound (67);
		if (!InApp.alreadyRemoveAds) {
			deadCount++;
			if (deadCount == 2) {
				deadCount = 0;
				GameObject admob = Lib.loadGameObj (Lib.loadResource ("prefabs/Admob"));
				admob.name = "Admob";
				admob.GetComponent<Admob> ().setTimeLive (15);
				admob.GetComponent<Admob> ().showInternalAdmob ();
				// If ButtonEvent's own counter is at 3, it is lowered to 2.
				if (ButtonEvent.deadCount == 3) {
					ButtonEvent.deadCount--;
				}
			}
		}
	}

	/// <summary>
	/// Static, so it is shared by every Player. nextLevel saves it under charLevel, while setLevel
	/// changes it only in memory.
	/// </summary>
	private static int level;

	public static void nextLevel ()
	{
		level++;
		Rms.saveRMSInt ("charLevel", level);
	}

	public static void setLevel (int lv)
	{
		level = lv;
	}

	public static int getLevel ()
	{
		return level;
	}

	public int getHp ()
	{
		return hp;
	}

	public int getMaxHp ()
	{
		return maxHp;
	}
	/// <summary>
	/// The current equipment objects, created under model by ProcessBonedObject; each one is
	/// destroyed when its slot is refilled.
	/// </summary>
	private GameObject itemClothers;
	private GameObject itemHead;
	private GameObject itemHelm;
	private GameObject itemPants;
	private GameObject itemWeapon1;
	private GameObject itemWeapon2;
	private int hp;
	private int maxHp;
	/// <summary>
	/// Slot ids passed from the change methods through AddEquipment into ProcessBonedObject.
	/// </summary>
	private const int CLOTHER = 0;
	private const int HEAD = 1;
	private const int HAT = 2;
	private const int PANTS = 3;
	private const int WEAPON1 = 4;
	/// <summary>
	/// Animation state codes accepted by crossFadeTo.
	/// </summary>
	public const int STAND = 0;
	public const int MOVE = 1;
	public const int ATTACK = 2;
	public const int MOVEUP = 3;
	public const int MOVEDOWN  = 4;
	public const int MOVELEFT = 5;
	public const int MOVERIGHT = 6;
	public const int THROW = 7;
	public bool stopMove;

	/// <summary>
	/// The tutorial heals to full. Otherwise item 1's value, cut to an int, is added, and setHp
	/// caps the result at maxHp.
	/// </summary>
	public void healing ()
	{
		Main.sound.PlaySound (47);
		child.Find ("Heal").GetComponent<ParticleSystem> ().Play (false);
		if (Main.isTutorial) {
			setHp (maxHp);
		} else {
			setHp (hp + (int)Item.getItem (1).getValue ());
		}
		Main.bloodFlash.active ();
	}

	private bool isShield;
	private float timeShield;

	/// <summary>
	/// Shows the model's third child and swaps the capsule collider for the sphere collider. Update
	/// calls closeShield to reverse this once the shield time has run out.
	/// </summary>
	public void openShield ()
	{
		model.GetChild (2).gameObject.SetActive (true);
		GetComponent<CapsuleCollider> ().enabled = false;
		GetComponent<SphereCollider> ().enabled = true;
		isShield = true;
		Main.sound.PlaySound (48);
	}

	private Transform missileTransform;

	public Transform getMissile ()
	{
		return missileTransform;
	}

	/// <summary>
	/// Puts the unshielded colliders in place and shows the rocketbox only when gunUnlock is at
	/// least 3.
	/// </summary>
	private void initShield ()
	{
		model.GetChild (2).gameObject.SetActive (false);
		GetComponent<CapsuleCollider> ().enabled = true;
		GetComponent<SphereCollider> ().enabled = false;
		missileTransform = model.Find ("ALL/Root/Hip_up/Spine/rocketbox");
		if (gunUnlock >= 3) {
			missileTransform.gameObject.SetActive (true);
		} else {
			missileTransform.gameObject.SetActive (false);
		}
	}

	private void closeShield ()
	{
		model.GetChild (2).gameObject.SetActive (false);
		GetComponent<CapsuleCollider> ().enabled = true;
		GetComponent<SphereCollider> ().enabled = false;
		isShield = false;
		// The timer is reset so the next openShield gets the full duration.
		timeShield = 0;
		Main.sound.PlaySound (49);
	}

	private bool isDie;

	public void die ()
	{
		// Runs once: setHp and Update both call it when HP reaches zero.
		if (isDie)
			return;
		isDie = true;
		dropStar ();
		setLoopSound(false);
		Main.setHint (string.Empty);
		Main.sound.PlaySound (4);
		GameObject eff = Lib.loadGameObj (LoadResources.deadExplode [3]);
		eff.transform.position = transform.position;
		eff.transform.rotation = transform.rotation;
		// Destroys the root of the hierarchy this player sits in; child and model are also
		// destroyed explicitly.
		if (transform.root != null) {
			Destroy (transform.gameObject.transform.root.gameObject);
		}else{
			Destroy (gameObject);
		}
		Destroy (child.gameObject);
		Destroy (model.gameObject);
		// The coroutine runs on Main's instance because destroying this object would stop
		// coroutines it had started.
		Main.getInstance ().StartCoroutine (endGame ());
	}

	/// <summary>
	/// Static, and read by initShield to decide whether the rocketbox is shown.
	/// </summary>
	public static int gunUnlock;
	private bool fillBullet;

	public void shoot (int type, Transform gunTrs)
	{
		// BulletMn.fillBullet runs only once per Player, on the first shot, using that shot's
		// type.
		if (!fillBullet) {
			fillBullet = true;
			BulletMn.Instance ().fillBullet (type);
		}
		BulletMn.Instance ().shoot (type, gunTrs, pool);
	}

	public bool haveShield ()
	{
		return isShield;
	}

	public void setLoopSound(bool s){
		BulletMn.Instance ().setLoopSound (s);
	}

	private string lastStr = string.Empty;

	/// <summary>
	/// lastStr stops a state from being crossfaded into again while it is current. Code 7 instead
	/// raises layer 1's weight, always fades and leaves lastStr alone. Unknown codes do nothing,
	/// and so does a call made before Start assigns anim.
	/// </summary>
	public void crossFadeTo (int type)
	{
		if (anim == null) {
			return;
		}
		switch (type) {
		case 7:
			anim.SetLayerWeight (1, 1);
			anim.CrossFade ("throw", 0.2f, 1);
			break;
		case 0:
			if (lastStr != "idle") {
				anim.CrossFade ("idle", 0.5f);
			}
			lastStr = "idle";
			break;
		case 1:
			if (lastStr != "run") {
				anim.CrossFade ("run", 0.5f);
			}
			lastStr = "run";
			break;
		case 2:
			if (lastStr != "shoot") {
				anim.CrossFade ("idleAttack", 0.5f);
			}
			lastStr = "shoot";
			break;
		case 3:
			if (lastStr != "moveUp") {
				anim.CrossFade ("runUp", 0.5f);
			}
			lastStr = "moveUp";
			break;
		case 4:
			if (lastStr != "moveDown") {
				anim.CrossFade ("runBack", 0.5f);
			}
			lastStr = "moveDown";
			break;
		case 5:
			if (lastStr != "moveLeft") {
				anim.CrossFade ("runLeft", 0.5f);
			}
			lastStr = "moveLeft";
			break;
		case 6:
			if (lastStr != "moveRight") {
				anim.CrossFade ("runRight", 0.5f);
			}
			lastStr = "moveRight";
			break;
		}
	}


	/// <summary>
	/// Each change method destroys this object's child named for the slot, clones the part for
	/// level from Main's part library, and hands it to AddEquipment with the slot id.
	/// </summary>
	public void changeHat (int level)
	{
		Transform itemTrans = gameObject.transform.Find ("toc");
		if (itemTrans != null) {
			Destroy (itemTrans.gameObject);
		}
		GameObject	item = Lib.loadGameObj (Main.getInstance ().part.transform.Find ("toc/" + level).gameObject);
		AddEquipment (2, item);
	}

	public void changeHead (int level)
	{
		Transform itemTrans = gameObject.transform.Find ("dau");
		if (itemTrans != null) {
			Destroy (itemTrans.gameObject);
		}
		GameObject	item = Lib.loadGameObj (Main.getInstance ().part.transform.Find ("dau/" + level).gameObject);
		AddEquipment (1, item);
	}

	public void changeBody (int level)
	{
		Transform itemTrans = gameObject.transform.Find ("ao");
		if (itemTrans != null) {
			Destroy (itemTrans.gameObject);
		}
		GameObject	item = Lib.loadGameObj (Main.getInstance ().part.transform.Find ("ao/" + level).gameObject);
		AddEquipment (0, item);
	}

	public void changePan (int level)
	{
		Transform itemTrans = gameObject.transform.Find ("quan");
		if (itemTrans != null) {
			Destroy (itemTrans.gameObject);
		}
		GameObject	item = Lib.loadGameObj (Main.getInstance ().part.transform.Find ("quan/" + level).gameObject);
		AddEquipment (3, item);
	}

	/// <summary>
	/// Same pattern for slot 4, using vukhi.
	/// </summary>
	public void changeWeapon (int level)
	{
		Transform itemTrans = gameObject.transform.Find ("vukhi");
		if (itemTrans != null) {
			Destroy (itemTrans.gameObject);
		}
		GameObject	item = Lib.loadGameObj (Main.getInstance ().part.transform.Find ("vukhi/" + level).gameObject);
		AddEquipment (4, item);
	}

	/// <summary>
	/// Moves every skinned mesh in the clone onto new renderers under model, then destroys the
	/// clone. A null item only logs a message.
	/// </summary>
	private void AddEquipment (int ID, GameObject item)
	{
		if (item == null) {
			Debug.Log ("item = null");
			return;
		}
		SkinnedMeshRenderer[] children = item.GetComponentsInChildren<SkinnedMeshRenderer> ();
		foreach (SkinnedMeshRenderer smr in children) {
			ProcessBonedObject (ID, smr);
		}
		Destroy (item);
	}
	#region set weapons.
	/// <summary>
	/// Each call destroys the slot's previous object first, so when an item has several skinned
	/// meshes only the last one processed stays. The new object goes on layer 8 under model.
	/// </summary>
	private void ProcessBonedObject (int ID, SkinnedMeshRenderer ThisRenderer)
	{
		SkinnedMeshRenderer NewRenderer = null;
		switch (ID) {
		case CLOTHER:
			if (itemClothers != null) {
				Destroy (itemClothers.gameObject);
			}
			itemClothers = new GameObject (ThisRenderer.gameObject.name);
			itemClothers.name = "ao";
			itemClothers.transform.parent = model.transform;
			NewRenderer = itemClothers.AddComponent (typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
			itemClothers.layer = 8;
			break;
		case HEAD:
			if (itemHead != null) {
				Destroy (itemHead.gameObject);
			}
			itemHead = new GameObject (ThisRenderer.gameObject.name);
			itemHead.name = "dau";
			itemHead.transform.parent = model.transform;
			NewRenderer = itemHead.AddComponent (typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
			itemHead.layer = 8;
			break;
		case HAT:
			if (itemHelm != null) {
				Destroy (itemHelm.gameObject);
			}
			itemHelm = new GameObject (ThisRenderer.gameObject.name);
			itemHelm.name = "helm";
			itemHelm.transform.parent = model.transform;
			NewRenderer = itemHelm.AddComponent (typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
			itemHelm.layer = 8;
			break;
		case PANTS:
			if (itemPants != null) {
				Destroy (itemPants.gameObject);
			}

			itemPants = new GameObject (ThisRenderer.gameObject.name);
			itemPants.name = "quan";
			itemPants.transform.parent = model.transform;
			NewRenderer = itemPants.AddComponent (typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
			itemPants.layer = 8;
			break;			
		case WEAPON1:
			if (itemWeapon1 != null) {
				Destroy (itemWeapon1.gameObject);
			}
			
			itemWeapon1 = new GameObject (ThisRenderer.gameObject.name);
			itemWeapon1.name = "weapon1";
			itemWeapon1.transform.localPosition = new Vector3 (0, 0, 0);
			itemWeapon1.transform.parent = model.transform;
			NewRenderer = itemWeapon1.AddComponent (typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
			itemWeapon1.layer = 8;
			break;	
		}
		NewRenderer.material.shader = Shader.Find ("Ninja/TreeNoLight");

		// Each bone is matched by name to model's skeleton, so the mesh moves with the player's
		// animation.
		Transform[] NewBoneList = new Transform[ThisRenderer.bones.Length];
		for (int i = 0; i < ThisRenderer.bones.Length; i++) {
			NewBoneList [i] = FindChildByName (ThisRenderer.bones [i].name, model.transform);
			//only do following step when ThisRenderer bone is not found on our player, this normally occurs when we get something machanical on our body, like weapon.
			if (NewBoneList [i] == null) {
				NewBoneList [i] = ThisRenderer.bones [i];
				// The unmatched bone is placed under the model bone named like its old parent, so
				// it survives when AddEquipment destroys the clone.
				NewBoneList [i].parent = FindChildByName (ThisRenderer.bones [i].parent.name, model.transform);
			}
		}
		NewRenderer.bones = NewBoneList;
		NewRenderer.sharedMesh = ThisRenderer.sharedMesh;
		NewRenderer.materials = ThisRenderer.materials;

		// Set again because the materials assignment above replaces the material the first shader
		// was set on.
		NewRenderer.material.shader = Shader.Find ("Ninja/TreeNoLight");
	}

	/// <summary>
	/// Depth-first search that checks ThisGObj itself before its children and returns the first
	/// match, or null if there is none.
	/// </summary>
	private Transform FindChildByName (string ThisName, Transform ThisGObj)
	{
		if (ThisGObj.name == ThisName) {
			return ThisGObj.transform;
		}

		foreach (Transform child in ThisGObj) {
			Transform foundChild = FindChildByName (ThisName, child);
			if (foundChild != null) {
				return foundChild;
			}
		}
		return null;
	}
	#endregion
	/// <summary>
	/// Ignored while Main.shipAction is 4 or the shield is up. Otherwise it records lost HP for
	/// missions, replays blood at pos turned 180 degrees about y, and applies damage through setHp.
	/// </summary>
	public void hitHp (int p, Vector3 pos, Quaternion rotation)
	{
		if (Main.shipAction == 4) {
			return;
		}
		if (haveShield ()) {
			return;
		}
		Mission.lostHp ();
		if (!blood.activeSelf) {
			blood.SetActive (true);
		} else {
			Lib.reActiveParticle (blood);
		}
		blood.transform.position = pos;
		blood.transform.rotation = rotation;
		blood.transform.Rotate (0, 180, 0);
		setHp (hp - p);
		Main.bloodFlash.active ();
		Main.sound.PlaySound (9);
		// With maxHp 160, the threshold is 160*70/100 = 112, so HP below 112 reports hpUnder70.
		if (hp<maxHp*70/100) {
			Mission.hpUnder70();
		}
	}
}
