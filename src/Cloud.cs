/*
 * Fades a cloud's mesh material in. Start saves the _TintColor alpha and sets it to 0. Update then
 * eases the alpha toward the saved value, and after 10 seconds it stops changing it.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {
    Color color;
    float lastAlpha;
    float t;
    // Use this for initialization
    void Start () {
        color = GetComponent<MeshRenderer>().material.GetColor("_TintColor");
        lastAlpha = color.a;
        color = new Color(color.r, color.g, color.b, 0);
        GetComponent<MeshRenderer>().material.SetColor("_TintColor", color);
        t = 0;
    }
	
	// Update is called once per frame
	void Update () {
        if (t > 10)
        {
            return;
        }
        t += Time.deltaTime;
        color = new Color(color.r, color.g, color.b, Mathf.Lerp(color.a, lastAlpha, 0.15f * Time.deltaTime));
        GetComponent<MeshRenderer>().material.SetColor("_TintColor", color);
    }
}
