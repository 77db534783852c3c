using UnityEngine;

using UnityEngine.SceneManagement;
/// <summary>
/// Startup scene: sets the frame rate, then immediately hands off to another scene.
/// </summary>
public class Wait : MonoBehaviour {

	public int type = 0; 
	float timeT;

	// Use this for initialization
	void Start () {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{

			Application.targetFrameRate = 60;

		}
		else
		{
			Application.targetFrameRate = 60;
		}
		// type 0 opens the main menu; any other value loads level0 directly.
		if(type==0)
			SceneManager.LoadScene("main");
		else
			SceneManager.LoadScene("level0");
			
	}
	// Update is called once per frame
	void Update () {

	}

}
