/*
 * A hold-to-open weapon menu button. Pressing grows the slot panel (child 0) and shrinks the
 * sibling "item" and "Money1" objects; releasing reverses that. On release, the slot in the static
 * index, set by WpChild hover, is picked unless it is locked. Shotgun and plasma also show a
 * cooldown fill on this button's Image. Start must run before pointer events, since they use item.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WeaponSelect : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler,IDragHandler
{

	/// <summary>
	/// True while the pointer is held or dragged; Update uses it to choose which way the panels
	/// animate.
	/// </summary>
	bool isDown;
	Transform main,item,money;

	/// <summary>
	/// Shared slot index written by WpChild on hover and read here on release.
	/// </summary>
	public static int index;

	bool isShotGun, isPlasma;
	float timeRunScale,timeRunScale2,fill;
	public void OnDrag (PointerEventData eventData)
	{
		this.isDown = true;
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		this.isDown = true;
		// The joystick under item stays off while the menu is open and is turned back on only by a
		// successful pick.
		item.GetComponentInChildren<JoyStick>().enabled = false;
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		this.isDown = false;
		// Child 1 of a slot is its lock marker; when it is active, the pick is refused with sound
		// 50.
		if(transform.GetChild(0).GetChild(index).GetChild(1).gameObject.activeSelf)
		{
			Main.sound.PlaySound(50);
		}
		else
		{
			item.GetComponentInChildren<JoyStick>().enabled = true;
			if(index == 0)
				gun1();
			if(index == 1)
				gun2();
			if(index == 2)
				gun3();
			if(index == 3)
				gun4();
			if(index == 4)
				gun5();
			
			MainUI.clickEff(transform);
			// Copies the chosen slot's icon onto this button's child 1.
			transform.GetChild(1).GetComponent<Image>().sprite = main.GetChild(index).GetChild(0).GetComponent<Image>().sprite;
		}
	}



	public void gun1()
	{
		isShotGun = false;
		isPlasma = false;
		Main.myGun = 0;
		Main.p.setWeapon(0);
		Main.sound.PlaySound(15);

	}
	public void gun2()
	{
		Main.sound.PlaySound(15);
		isShotGun = true;
		isPlasma = false;
		Main.myGun = 1;
		Main.p.setWeapon (1);
	}
	/// <summary>
	/// From here on the numbering differs: Main.myGun 3, 4 and 5 pair with setWeapon 2, 3 and 4.
	/// </summary>
	public void gun3()
	{
		
		Main.sound.PlaySound(15);
		isShotGun = false;
		isPlasma = false;
		Main.myGun = 3;
		Main.p.setWeapon (2);

	}
	public void gun4()
	{
		Main.sound.PlaySound(15);
		isShotGun = false;
		isPlasma = false;
		Main.myGun = 4;
		Main.p.setWeapon (3);

	}
	public void gun5()
	{
		Main.sound.PlaySound(15);
		isShotGun = false;
		isPlasma = true;
		Main.myGun = 5;
		Main.p.setWeapon (4);

	}

	// Use this for initialization
	void Start ()
	{
		main = transform.GetChild(0);
		// The panel starts hidden at zero scale.
		main.localScale = Vector3.zero;
		item = transform.parent.Find("item");
		money = transform.parent.Find("Money1");
		transform.GetChild(1).GetComponent<Image>().sprite = main.GetChild(0).GetChild(0).GetComponent<Image>().sprite;
	}

	// Update is called once per frame
	void Update ()
	{
		// A positive Main.timeShot resets the fill to 0, is kept as the refill duration and is
		// cleared. The fill then rises by deltaTime/fill each frame, so fill 0.5 refills in about
		// 0.5 s.
		if(isShotGun || isPlasma)
		{
			
			if(Main.timeShot>0)
			{
				GetComponent<Image>().fillAmount = 0;
				fill = Main.timeShot;
				Main.timeShot = 0;
			}
			if(GetComponent<Image>().fillAmount!=1)
				GetComponent<Image>().fillAmount+=1/fill*Time.deltaTime;
		}

		if (this.isDown) 
		{
			if(main.localScale!=Vector3.one)
			{
				// The step is divided by timeScale so the animation speed holds when game time is
				// slowed.
				main.localScale = Vector3.MoveTowards(main.localScale,Vector3.one,Time.deltaTime*20/Time.timeScale);
				timeRunScale+= Time.deltaTime;
				// A fallback timer snaps the scale to its target after 1 s held, or after 0.5 s
				// when released.
				if(timeRunScale>1)
				{
					timeRunScale = 0;
					main.localScale = Vector3.one;
				}
			}
			if(item.localScale!=Vector3.zero)
			{
				item.localScale = Vector3.MoveTowards(item.localScale,Vector3.zero,Time.deltaTime*20/Time.timeScale);
				timeRunScale2+= Time.deltaTime;
				if(timeRunScale2>1)
				{
					timeRunScale2 = 0;
					item.localScale = Vector3.zero;
				}
			}

			if(money.localScale!=Vector3.zero)
			{
				money.localScale = Vector3.MoveTowards(money.localScale,Vector3.zero,Time.deltaTime*20/Time.timeScale);
				// item and money share timeRunScale2, so both add to it in frames where both
				// animate.
				timeRunScale2+= Time.deltaTime;
				if(timeRunScale2>1)
				{
					timeRunScale2 = 0;
					money.localScale = Vector3.zero;
				}
			}

		}
		else 
		{

			if(main.localScale!=Vector3.zero)
			{
				main.localScale = Vector3.MoveTowards(main.localScale,Vector3.zero,Time.deltaTime*20/Time.timeScale);
				timeRunScale+= Time.deltaTime;
				if(timeRunScale>0.5f)
				{
					timeRunScale = 0;
					main.localScale = Vector3.zero;
				}
			}

			if(item.localScale!=Vector3.one)
			{
				item.localScale = Vector3.MoveTowards(item.localScale,Vector3.one,Time.deltaTime*20/Time.timeScale);
				timeRunScale2+= Time.deltaTime;
				if(timeRunScale2>0.5f)
				{
					timeRunScale2 = 0;
					item.localScale = Vector3.one;
				}
			}
			if(money.localScale!=Vector3.one)
			{
				money.localScale = Vector3.MoveTowards(money.localScale,Vector3.one,Time.deltaTime*20/Time.timeScale);
				timeRunScale2+= Time.deltaTime;
				if(timeRunScale2>0.5f)
				{
					timeRunScale2 = 0;
					money.localScale = Vector3.one;
				}
			}
		}
	}
}
