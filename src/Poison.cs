/*
 * Every half second, calls Main.p.hitHp with damage whenever Main.p is within 5 units of this
 * object; while Main.p is null it does nothing.
 */
using UnityEngine;

public class Poison : MonoBehaviour
{
	int damage;

	public void setDamage (int d)
	{
		damage = d;
	}

	void Start ()
	{
	}

	float delay;

	void Update ()
	{
		if (Main.p == null) {
			return;
		}
		delay += Time.deltaTime;
		if (delay > 0.5f) {
			delay = 0;
			if (Vector3.Distance (Main.p.transform.position, transform.position) <= 5) {
				Main.p.hitHp (damage, Main.p.transform.position, Main.p.child.transform.rotation);
			}
		}
	}
}
