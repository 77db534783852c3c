using UnityEngine;

public class Web : MonoBehaviour {


	float timeLive = 60;
	float scale = 1;
	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update ()
	{
		timeLive -= Time.deltaTime;
		// After 60 s it shrinks linearly for about one second, then destroys itself.
		if (timeLive < 0)
		{
			scale -= Time.deltaTime;
			transform.localScale = Vector3.one * scale;
			if (scale < 0)
				Destroy(gameObject);

		}
	}
}
