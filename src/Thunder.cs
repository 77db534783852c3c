/*
 * Acts as a timed strike. After 2 - 0.5 * Main.difficult seconds (1 s at difficulty 2), it spawns
 * pooled effect 8, damages the player if Main.target is within 3 units, plays sound 7 and
 * deactivates itself.
 */
using UnityEngine;

public class Thunder : MonoBehaviour {
    public float timeLive = 2;

	void Start () {
        timeLive = 2 - Main.difficult * 0.5f;
	}

    void Awake() {
        timeLive = 2 - Main.difficult * 0.5f;
    }

    void Update () {
        if (Main.target == null) {
            return;
        }
        timeLive -= Time.deltaTime;
        if (timeLive <= 0) {
            // Reset before deactivating, so a reactivated object starts with a full timer, since
            // Awake and Start run only once.
            timeLive = (2 - Main.difficult * 0.5f);
            GameObject boomA = Main.pool.getEffectPool(8);
            boomA.transform.position = transform.position;
            boomA.transform.rotation = transform.rotation;

            if (Vector3.Distance(transform.position, Main.target.transform.position) < 3f) {
                // Damage is 20 * (difficulty + 1), e.g. 60 at difficulty 2.
                Main.p.hitHp(20*(Main.difficult + 1), Main.p.transform.position, Main.p.transform.rotation);
                Main.getInstance().moveBack(-(Main.p.transform.position - transform.position), 0.25f);
            }
            Main.sound.PlaySound(7);
            gameObject.SetActive(false);
        }
    }
}
