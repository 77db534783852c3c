/*
 * Moves an object across collider surfaces and settles what happens when it strikes something.
 * Each frame the caller passes a direction to updateMoveToDirection. That method runs a few early
 * probes, then casts a ray from a point above and ahead of the object down toward its next
 * position. On a hit it aligns the object's up to the surface normal and sets the target point
 * vTo. Depending on the flags and the layer struck, it may instead damage an Enemy or the Player
 * and explode the Bullet or Enemy. updateChild then moves both the object and a separate child
 * transform toward vTo. The static masks must be filled by setLayerMask before any of these
 * raycasts run.
 */
using UnityEngine;

public class NormalWalker : MonoBehaviour {

	public bool isMe=false;
	private float speed;
	private Vector3 moveDirection=Vector3.zero;
	/// <summary>
	/// Added to vTo on every updateChild call, so a nonzero value shifts the target point each
	/// frame on top of the surface snap.
	/// </summary>
	public Vector3 delta=Vector3.zero;

	private float distanceHitLan;

	private RaycastHit hit;


	private Vector3 lastDirection;
	private bool isIn2Layer=false;
	public Transform child;
	public bool explodeHit=false;
	public bool playerHit=false;
	public bool enemySingleHit=false;
	public bool enemyLanHit=false;
	public bool wallHit=false;
	public int damage;
	/// <summary>
	/// Collider footprint from init: BoxCollider size times lossy scale on x and z. Both stay 0
	/// when no BoxCollider is found. They serve as the hit radius and height offset.
	/// </summary>
	private float w,h;
	private float angleRotate=0f;
	public static LayerMask layerPlanet;
	public static LayerMask layerPlanet2;
	public static LayerMask layerEnemy;
	public static LayerMask layerBoss;
	public static LayerMask layerEnemBoss;
	public static LayerMask layerWall;
	public static LayerMask layerWall2;
	public static LayerMask layerPlayer;
	public static LayerMask layerBullet;
	public static LayerMask layerChainsaw;

	private LayerMask layerCheck=1;
	private bool notExplodeBullet;
	private Transform follow=null;

	public float getSpeed(){
		return speed;
	}

	public void setIn2Layer(){
		isIn2Layer = true;
	}

	public bool passWall=false;


	public bool isWallHit=false;
	
	public float getW(){
		return w;
	}

	public void setW(float a){
		w=a;
	}
	
	public float getH(){
		return h;
	}


	private float tick=0;
	private float maxTick=0;

	/*
	 * use for enemy throw multi gun
	 **/
	public void setMultiTarget(float tickCount){
		notExplodeBullet=true;
		maxTick=tickCount;
		tick=maxTick;
	}

	public bool colliderNotCheck=false;

	/// <summary>
	/// Order matters here: layerEnemy folds in layerBoss and layerEnemBoss, and layerWall folds in
	/// layerWall2 and layerChainsaw, so those four must be assigned first.
	/// </summary>
	public static void setLayerMask(){
		layerPlanet = 1<<LayerMask.NameToLayer("Planet");
		layerPlanet2 = 1<<LayerMask.NameToLayer("PlanetOut");
		layerBoss = 1<<LayerMask.NameToLayer("Boss");
		layerEnemBoss = 1<<LayerMask.NameToLayer("EnemyBoss");
		layerChainsaw = 1<<LayerMask.NameToLayer("Chainsaw");
		layerEnemy = 1<<LayerMask.NameToLayer("Enemy") | layerBoss| layerEnemBoss;
		layerWall2 = 1<<LayerMask.NameToLayer("Wall2");
		layerWall = 1<<LayerMask.NameToLayer("Wall") | layerWall2 | layerChainsaw;
		layerPlayer = 1<<LayerMask.NameToLayer("Player");
		layerBullet = 1<<LayerMask.NameToLayer("Bullet");
	}


	public void setExplodeHit(bool ex){
		explodeHit=ex;
	}
	
	public void setPlayerHit(){
		playerHit=true;
	}
	
	public void setEnemySingleHit(){
		enemySingleHit=true;
	}

	public void setWallHit(){
		wallHit=true;
	}

	public void setEnemyLanHit(float d){
		distanceHitLan=d;
		enemyLanHit=true;
	}

	private float angleMore=0;
	private Quaternion rotation;
	public Vector3 vChildTo=Vector3.zero;

	private Vector3 vTo;
	private Vector3 lastHit;
	public bool notUpdateChild=false;

	public Transform getFollow(){
		return follow;
	}
	
	public void followTarget(Transform target){
		follow=target;
	}
	
	void Start () {
		init ();
	}

	public void setSpeed(float s){
		speed = s;
	}

	/// <summary>
	/// Non-me objects detach their first child so it can trail behind. The two named children
	/// return early, stay parented and leave vTo and angleRotate unset.
	/// </summary>
	public void init(){

		BoxCollider col = GetComponentInChildren<BoxCollider>();
		if(col!=null){
			w=col.size.x*col.gameObject.transform.lossyScale.x;
			h=col.size.z*col.gameObject.transform.lossyScale.z;
		}

		if (isMe) {
			child = Lib.loadGameObj(LoadResources.child).transform;
			child.GetChild(0).gameObject.layer=gameObject.layer;
			child.position=transform.position;
			child.eulerAngles=transform.eulerAngles;
			speed=15f;
			child.name="my child";
		} else {
			child = transform.GetChild(0);
			if(child.name.Equals("EarthSpike03")){
				return;
			}
			if(child.name.Equals("plasma_beam_muzzle_red")){
				return;
			}
			child.SetParent(null);
			child.position=transform.position;
			child.eulerAngles=transform.eulerAngles;
		}

	
		vTo = transform.position;
		// The int overload of Random.Range excludes its max, so it yields 0 or 1 and each sign is
		// equally likely.
		angleRotate = Random.Range(0,2)==0?5:-5;
	}

	public void resetLayerCheck(){
		layerCheck= 1;
	}

	/// <summary>
	/// This and the next three lookups return layerPlanet whatever position is passed.
	/// </summary>
	public static LayerMask getAllLayer(){
		return layerPlanet;
	}

	public LayerMask getNearLayerByUp(Vector3 pos){
		return layerPlanet;
	}
	
	public LayerMask getNearLayerByForward(Vector3 pos){
		return layerPlanet;
	}

	public static LayerMask getNearLayerOne(Vector3 pos){
		return layerPlanet;
	}

	public static LayerMask getNearLayerTwo(Vector3 pos){
		return layerPlanet;
	}

	/// <summary>
	/// True for layer 8 or any layer from 16 to 31 inclusive.
	/// </summary>
	public bool isColliderLayer(GameObject g){
		if(g.layer==8 || (g.layer>=16 && g.layer<=31)){
			return true;
		}
		return false;
	}


	/// <summary>
	/// Height above the object where the ground ray starts; the ray reaches up to three times this.
	/// </summary>
	public float maxRangeUp=3;
	public float rotateChildSpeed=25;
	public float moveChildSpeed=40;

	private Quaternion desiredRotation2;

	public void updateMoveToDirection(Vector3 direction){
		Vector3 up2 = transform.up;

		if (Main.level == 6) {
			// Probe starts half a unit up and one unit back along direction and reaches one frame
			// of travel plus 2. At speed 15 and a 0.02 s frame that is 2.3 units. Returning here
			// skips updateChild, so the object does not move this frame.
			if (Physics.Raycast (transform.position + transform.up * 0.5f - direction.normalized, direction, out hit, speed * Time.deltaTime + 2f, layerWall2)) {
				Main.setHintBoss(1,1);
				Bullet bu=GetComponent<Bullet>();
				if(bu!=null){
					bu.explode();
				}
				return;
			}
		}

		if(Main.level==4 && gameObject.layer==11){
			if (Physics.Raycast (transform.position + transform.up * 0.5f - direction.normalized,direction, out hit,  speed*Time.deltaTime+2f,layerWall)) {
				GetComponent<Bullet>().explode();
				return;
			}
		}

		// Blocks the player-controlled object with a 0.5-unit ray from two units above while a
		// boss exists.
		if (isMe && Main.getInstance().bossTransform != null) {
			float distance = speed * Time.deltaTime + 2f;
			if (Physics.Raycast (transform.position + up2*2, direction, out hit,0.5f,layerBoss| 
			                     1 << LayerMask.NameToLayer ("Wall") | layerWall2)) {
				return;
			}
		}

		isWallHit=false;

		if(follow!=null && follow.gameObject.activeSelf){


			Vector3 me = transform.position;
			Vector3 players1 = follow.position;
			Vector3 direction2 = players1-me;
			
			// Turns forward toward the target, then re-levels up to the previous up. The slerp at
			// 6×deltaTime then eases toward that rotation, and the movement direction becomes the
			// new forward.
			rotation = Quaternion.FromToRotation (transform.forward, direction2) * transform.rotation;
			rotation = Quaternion.FromToRotation (rotation * Vector3.up, up2) * rotation;
			
			transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime*6);
			direction=transform.forward.normalized;
		}


		// Forward probe for layer-11 bullets that damage a single enemy. If no Enemy is found in
		// the parents, the lookup falls back to the root's LinkParent.parent.
		if (gameObject.layer == 11 && enemySingleHit && notExplodeBullet == false) {
			if (Physics.Raycast (transform.position +transform.up * 0.5f - direction.normalized,direction, out hit, speed*Time.deltaTime+2f,layerEnemy | layerBoss)) {
				Enemy e = hit.transform.GetComponentInParent<Enemy>();

				if(e==null){
					e=hit.transform.transform.root.GetComponent<LinkParent>().parent.GetComponent<Enemy>();
				}

				if(e!=null){
					e.hitHp(damage,hit.point,transform.rotation);
				}

				if(e != null )
				{
					GetComponent<Bullet>().explode();
				}

				return;
			}
		}

		// Start point sits maxRangeUp above and 1.1 (layer 11) or 4 steps ahead. With maxRangeUp 3
		// and a 0.3 step, a non-11 object starts 1.2 ahead and 3 up, so the ray slants back and
		// down through nextPoint 0.3 ahead.
		Vector3 desiredRoatePoint = transform.position + transform.up.normalized * maxRangeUp + (gameObject.layer == 11 ? 1.1f : 4f) * (direction * speed * Time.deltaTime);
		Vector3 nextPoint = transform.position + direction * Time.deltaTime * speed;


			// Later checks override earlier ones, so isIn2Layer on layer 10 wins over playerHit.
			LayerMask lay=-1;
			if(colliderNotCheck){
				lay=layerPlanet2;
			}else{
				lay = layerPlanet;
			}


			if(gameObject.layer==11 || gameObject.layer==10){
				if(playerHit){
					lay = getNearLayerByUp(nextPoint) | layerPlayer | layerChainsaw;
				}
			}

			if(gameObject.layer==10 && isIn2Layer){
				lay = layerPlanet2;
			}


			Vector3 directionRay = nextPoint - desiredRoatePoint;
			if(Physics.Raycast(desiredRoatePoint, directionRay, out hit,maxRangeUp * 3, lay)) {


				GameObject g=hit.transform.gameObject;

				// Surface hit: the rotation snaps so up matches the normal. vTo sits 0.1 above the
				// hit point, and the actual move happens in updateChild.
				if(g.layer==15 || g.layer==8){

					rotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
					transform.rotation = rotation;
					vTo=hit.point;
					vTo += transform.up * 0.1f;
					
					if(isMe){
						angleMore = 0;
					}
					
					if(notExplodeBullet==true){
						tick+=Time.deltaTime*Main.scale();
						if(tick>=maxTick){
							tick=0;
							Vector3 vr0=transform.position +transform.up * 0.5f;
							Vector3 vr1=transform.position + transform.up * 0.5f + transform.forward.normalized;

							Ray rayR=new Ray(vr0,vr1-vr0);
							RaycastHit hitOfR;
							Enemy e=null;
							// One-unit forward ray from half a unit up against the boss masks. A
							// layer-17 hit damages that enemy and explodes at once.
							if(Physics.Raycast(rayR,out hitOfR,1,layerEnemBoss | layerBoss)){
								e=hitOfR.transform.GetComponentInParent<Enemy>();

								if(hitOfR.transform.gameObject.layer==17){
									e = hitOfR.transform.root.GetComponent<Enemy>();
									if(e==null){
										e=hitOfR.transform.root.GetComponent<LinkParent>().parent.GetComponent<Enemy>();
									}
									e.hitHp(damage,hitOfR.point,transform.rotation);
									GetComponent<Bullet>().explode();
									return;
								}

								if(e==null){
									e=hitOfR.transform.root.GetComponent<LinkParent>().parent.GetComponent<Enemy>();
								}

								if(e!=null){
									e.hitHp(damage,hitOfR.point,transform.rotation);
								}

								if(e!=null && e.isBoss==true){
									GetComponent<Bullet>().explode();
									return;
								}

								if(gameObject.layer==11){
									gameObject.GetComponent<Bullet>().runExplodeEff(hitOfR.point);
								}

							}

							// Scans active children of every pooled group within 10 units,
							// skipping the enemy already hit and the listed type/action cases.
							// Each remaining one within e1.w + w, and passing Main.inPlayerRange,
							// takes damage.
							for(int i=0;i<Main.pool.vEnemyPooling.Count;i++){
								GameObject ga=Main.pool.vEnemyPooling[i];
								for(int j=0;j<ga.transform.childCount;j++){
									Transform t=ga.transform.GetChild(j);
									if(t.gameObject.activeSelf==false){
										continue;
									}
									if(Vector3.Distance(t.position,transform.position) <=10){
										Enemy e1=t.GetComponent<Enemy>();
										if(e1==null){
											e1=t.transform.root.GetComponent<LinkParent>().parent.GetComponent<Enemy>();
										}
										if(e!=null&& (e1).Equals(e)){
											continue;
										}

										int tYpe=e1.getType();

										if(tYpe==16){
											continue;
										}

										if(tYpe==3){
											continue;
										}

										if(tYpe==5){
											continue;
										}

										if(tYpe==18){
											continue;
										}

										if(tYpe==15 && e1.getAction()==0){
											continue;
										}

										if(tYpe==13 && e1.getAction()!=2){
											continue;
										}

										if(tYpe==20 && !(e1.getAction()==1 && e1.getTimeAction() >1.1f)){
											continue;
										}

										float dis=Vector3.Distance(transform.position,e1.transform.position);
										if(dis <=e1.w+w && Main.inPlayerRange(gameObject)){
											// Impact point is half the enemy's width from its
											// centre toward this object, raised by half its
											// height. With e1.w 2 and e1.h 4, that is 1 unit
											// toward it and 2 up.
											Vector3 pos=e1.transform.position+(transform.position-e1.transform.position).normalized*e1.w/2;
											pos+=e1.transform.up*e1.h/2;

											e1.hitHp(damage,pos, transform.rotation);

											//grenade
											if(gameObject.layer==11){
												gameObject.GetComponent<Bullet>().runExplodeEff(pos);
											}
										}
									}
								}

							}

						}
					}

				}else if(g.layer==10 || g.layer==17){

						// Impact point: the hit point raised by h/2, then pulled back along the
						// ray by w minus its distance to the struck object's pivot.
						if (enemySingleHit) {
						Vector3 vec=hit.point;
						vec.y+=h/2;
						vec -=directionRay.normalized*(w - Vector3.Distance(g.transform.position,vec));

						if(!notExplodeBullet){
							Enemy e2=g.GetComponentInParent<Enemy>();
							if(e2==null){
								e2=g.transform.root.GetComponent<LinkParent>().parent.GetComponent<Enemy>();
							}

							if(e2!=null){
								e2.hitHp(damage,vec,transform.rotation);
							}

							if(e2!=null){
								GetComponent<Bullet>().explode();
							}

						}
					}
				}else if(hit.transform.gameObject.layer == 9){
					Vector3 vec=hit.point;
					vec.y+=h/2;
					vec -=directionRay.normalized*(w - Vector3.Distance(g.transform.position,vec));

					// Damages the Player on Main.target and explodes whichever of Bullet or Enemy
					// this object carries.
					if(playerHit){
						if(GetComponent<Bullet>()!=null){
							Main.target.GetComponent<Player>().hitHp(damage, vec, transform.rotation);
							GetComponent<Bullet>().explode();
						}

						if(GetComponent<Enemy>()!=null){
							Main.target.GetComponent<Player>().hitHp(damage, vec, transform.rotation);
							GetComponent<Enemy>().explode();
						}
						return;
					}
				}else if (hit.transform.gameObject.layer == 20) {

						// This branch explodes the object regardless of any hit flag.
						if(GetComponent<Bullet>()!=null){
							GetComponent<Bullet>().explode();
						}
						
						if(GetComponent<Enemy>()!=null){
							GetComponent<Enemy>().explode();
						}
						return;
				}
			} else {
				// Nothing hit under the object. Exploding bullets explode, and Bullet type 1 also
				// calls IExplode first. wallHit enemies are destroyed. passWall objects keep
				// moving straight ahead; otherwise vTo keeps its old value, so the object holds
				// its place.
				if (explodeHit) {
					if (layerCheck != 1) {
						resetLayerCheck();
						return;
					}else{
						Bullet bu=GetComponent<Bullet>();
						if(bu.getType()==1){
							bu.IExplode();
						}
						bu.explode();
						return;
					}
				} else {
					if (wallHit) {
						GetComponent<Enemy> ().destroy ();
						return;
					} else {
						if (passWall) {
							transform.position += direction * speed * Time.deltaTime;
							vTo = transform.position;
							resetLayerCheck();
						} else {
							if(isMe){
								angleMore = (Vector3.Dot(transform.forward,direction));
							}
							resetLayerCheck();
						}
						if(gameObject.layer==10){
							Enemy e=GetComponent<Enemy>();
							if(e!=null){
								// Spins layer-10 enemies at 300 degrees per second while they are
								// off any surface.
								transform.Rotate(0, 300 * Time.deltaTime, 0);
							}
						}
					}
				}
			}
	
	
		// Area hit: every child of Main.enemy within distanceHitLan takes a fixed 10 at the
		// bullet's position. The bullet explodes if any enemy was hit.
		if(enemyLanHit){
			bool isHit=false;
			int dem=0;
			for(int i=0;i<Main.enemy.childCount;i++){
					
				Transform f=Main.enemy.GetChild(i);
				if(Vector3.Distance(f.position ,transform.position) <= distanceHitLan){
					f.GetComponentInParent<Enemy>().hitHp(10,transform.position, transform.up);
					isHit=true;
					dem++;
				}
			}

			if(isHit) {
				GetComponent<Bullet>().explode();
			}

		}
		// Reached only when no branch above returned, so an early exit also freezes the child for
		// that frame.
		updateChild ();
	}

	/// <summary>
	/// hit is shared by every raycast in updateMoveToDirection, so the child aligns to whichever
	/// ray last wrote it.
	/// </summary>
	public void updateChild(){
		vTo+=delta;
		if(notUpdateChild==false){
			if(isMe==true){
				desiredRotation2 = Quaternion.FromToRotation (child.up, hit.normal) * child.rotation;
				child.rotation= Quaternion.Slerp (child.rotation, desiredRotation2, Time.deltaTime*3*Main.scale());

				// The player's child eases toward vTo at a fixed 20 units per second, scaled by
				// Main.scale().
				child.position = Vector3.MoveTowards(child.position, vTo, 20 * Time.deltaTime*Main.scale());
			} else if (child != null && moveChildSpeed<1000) {

				desiredRotation2 = Quaternion.FromToRotation (child.up, hit.normal) * child.rotation;
				desiredRotation2 = Quaternion.FromToRotation(child.forward,transform.forward) * desiredRotation2;

				child.rotation= Quaternion.Slerp (child.rotation, desiredRotation2, Time.deltaTime*rotateChildSpeed*Main.scale());
				child.position = Vector3.MoveTowards(child.position, vTo + vChildTo, moveChildSpeed * Time.deltaTime*Main.scale());
			} else {
				child.rotation=transform.rotation;
				child.position = vTo+ vChildTo;
			}
		}
		// The object jumps straight to vTo while its child follows more smoothly.
		transform.position = vTo;
	}


}
