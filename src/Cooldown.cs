/*
 * Drives a cooldown fill on child 1's Image: setCoolDown resets the fill to 0, Update refills it
 * over cool seconds, and isWaiting reports true until it reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cooldown : MonoBehaviour {
     float cool;
     Image img;
     bool isWait;
     public bool isWaiting(){
         return isWait;
     }
     public void setCoolDown(float c){
         cool=c;
         img.fillAmount=0;
     }
	void Start () {
         img = transform.GetChild(1).GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		if(img!=null&&img.fillAmount!=1){   
            isWait=true;
            img.fillAmount += (1 / cool) * Time.deltaTime;
         }else{
             isWait=false;
         }
	}
}
