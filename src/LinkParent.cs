using UnityEngine;

public class LinkParent : MonoBehaviour {
	/// <summary>
	/// Only holds a parent Transform assigned from outside; this component has no behaviour.
	/// </summary>
	public Transform parent;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
