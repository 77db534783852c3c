using UnityEngine;

public class WaterEff : MonoBehaviour {
	Material ma;
	float dx, dy;
	// Use this for initialization
	void Start () {
		ma = GetComponent<MeshRenderer>().material;
	}

	// Update is called once per frame
	void Update () {

		// Each offset wraps to 0 at 1, one texture repeat per 1000 frames.
		dx += 0.001f;
		if (dx >= 1)
			dx = 0;
		dy += 0.001f;
		if (dy >= 1)
			dy = 0;
		
		ma.SetTextureOffset("_MainTex", new Vector2(dx, dy));
	}

}
