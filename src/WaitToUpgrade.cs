using UnityEngine;
using UnityEngine.UI;
public class WaitToUpgrade : MonoBehaviour {


	int waitID;
	long second;
	public Text textButton;

	/// <summary>
	/// Stores the wait id and duration; time widens to long.
	/// </summary>
	public void setWaitUpdate(int id, int time)
	{
		this.waitID = id;
		this.second = time;
	}


	// Use this for initialization
	void Start () {
		
	}

	public void active()
	{

	}

	// Update is called once per frame
	void Update () 
	{

	}
}
