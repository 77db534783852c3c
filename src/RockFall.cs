using UnityEngine;

/// <summary>
/// Falling rocks: while its time to live lasts, a rock falls along this object's forward every
/// rate seconds, a little off its axis, and hurts the player it lands on by damage. With no time
/// to live set, it drops rocks for as long as it is active.
/// </summary>
public class RockFall : MonoBehaviour
{
    public int damage = 50;
    private float rate = 1;
    private float timeLive = -1;
    private float delay;

    public void setRate(float r)
    {
        rate = r;
    }

    public void setTimeLive(int t)
    {
        timeLive = t;
    }

    void Update()
    {
        if (timeLive != -1)
        {
            timeLive -= Time.deltaTime;
            if (timeLive <= 0)
            {
                Destroy(gameObject);
                return;
            }
        }
        delay += Time.deltaTime;
        if (delay > rate && Main.p != null)
        {
            delay = 0;
            Vector3 from = transform.position + transform.right * Random.Range(-1.5f, 1.5f) + transform.up * Random.Range(-1.5f, 1.5f);
            RaycastHit hit;
            if (Physics.Raycast(new Ray(from, transform.forward), out hit, 60, NormalWalker.layerPlayer | NormalWalker.layerPlanet))
            {
                if (hit.transform.gameObject.layer == 9)
                {
                    Main.p.hitHp(damage, hit.point, Main.p.transform.rotation);
                }
            }
        }
    }
}
