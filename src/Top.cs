/*
 * Closes by deactivating the topmost object of its hierarchy, not just itself.
 */
using DigitalRuby.SoundManagerNamespace;
using UnityEngine;
using UnityEngine.UI;

public class Top : MonoBehaviour {
    void Start () {
	
	}

    void Update () {
	
	}

    public void close() {        
        transform.root.gameObject.SetActive(false);
    }
}
