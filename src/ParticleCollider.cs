/*
 * When particles collide, the first collision point is checked against Main.p's position. Within 7
 * units, Main.p takes 10 damage and Main.moveBack is called. Main.shaking is always set to 0.3
 * whenever Main.p exists.
 */
using UnityEngine;

public class ParticleCollider : MonoBehaviour {

	private ParticleCollisionEvent[] collisionEvents = new ParticleCollisionEvent[3];
	void Start () {
		
	}
	
	void Update () {
		
	}

	
	void OnParticleCollision(GameObject other) {
		if (Main.p==null)
			return;
		int safeLength = GetComponent<ParticleSystem>().GetSafeCollisionEventSize();
		if (collisionEvents.Length < safeLength)
			collisionEvents = new ParticleCollisionEvent[safeLength];

		int numCollisionEvents = GetComponent<ParticleSystem>().GetCollisionEvents(other, collisionEvents);
				Vector3 pos = collisionEvents[0].intersection;
				float d=Vector3.Distance(Main.p.transform.position,pos);
				if(d<7){
						Main.p.hitHp(10,Main.p.transform.position+Main.p.transform.up*3, Main.p.transform.rotation);
						Main.getInstance().moveBack(Main.p.transform.forward,0.5f);
				}

		Main.shaking=0.3f;
	}



}
