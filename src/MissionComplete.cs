/*
 * Fades the first child Image in at one alpha unit per second, holds it, and after five seconds
 * fades it out and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionComplete : MonoBehaviour
{
	Image img;
	float alpha;
	float timeLive=5;
	// Use this for initialization
	void Start ()
	{
		img = GetComponentInChildren<Image> ();
		alpha = 0;
		Lib.setAlpha (img, alpha);
	}
	
	// Update is called once per frame
	void Update ()
	{
		timeLive-= Time.deltaTime;
		if (timeLive<0) {
			alpha-=Time.deltaTime;
			if (alpha<0) {
				alpha = 0;
				Destroy (gameObject);
			}
			Lib.setAlpha (img, alpha);
		} else {
			alpha+=Time.deltaTime;
			if(alpha>1){
				alpha = 1;
			}
			Lib.setAlpha (img, alpha);
			}
	}
}
