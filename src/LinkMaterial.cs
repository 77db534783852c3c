/*
 * Fades the assigned materials toward white for about two seconds after clear switches on the
 * child object found at boneUI/ground/monster.
 */
using UnityEngine;

public class LinkMaterial : MonoBehaviour {
	public Material[] material;
	bool isClear;
	float timeClear;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (isClear) {
			timeClear+=Time.deltaTime;
			if (timeClear>2) {
				isClear = false;
			} else {
				for(int i=0;i<material.Length;i++) {
					material[i].color = Color.Lerp(material[i].color,Color.white,5*Time.deltaTime);
				}
			}
		}
	}

	public void clear() {
		// A missing path leaves Find returning null, so this line throws.
		GameObject go=transform.Find("boneUI/ground/monster").gameObject;
		go.SetActive(true);
		isClear = true;
	}
}
