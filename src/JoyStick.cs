/*
 * Turns pointer input on a UI control into a direction vector and a knob position. The pointer
 * events only record the press state and the pointer position. Update derives direction as that
 * position minus the base child, places the knob child clamped to a radius, and eases the knob
 * back after release. Controls under a parent named item also act as throw controls: pressing one
 * disables the shooting stick's input and hides MainGun, and releasing restores both and calls
 * ButtonEvent.throwBomb if the knob was pulled at least 70. The control named Stick2 instead
 * blocks input to the item controls while it is held.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JoyStick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IDragHandler
{

    private RectTransform stick;
    private RectTransform main;
    private GameObject itemHide;


    private int inputID;
    /// <summary>
    /// Pointer position minus the base position, and zero while not pressed. Unlike the knob, it is
    /// not clamped.
    /// </summary>
    public Vector3 direction;
    /// <summary>
    /// Latest pointer position, written by OnPointerDown or OnDrag.
    /// </summary>
    public Vector3 dragDirection;
    private bool isDown;

    public JoyStick()
    {
        
    }

    void Start()
    {
        this.main = this.transform.GetChild(0).GetComponent<RectTransform>();
        this.stick = this.transform.GetChild(1).GetComponent<RectTransform>();
        // The third child is a marker that is handled only for controls under a parent named item;
        // everywhere else itemHide stays null.
        if(this.transform.childCount==3 && this.transform.parent.name.Equals("item"))
        {
            this.itemHide = this.transform.GetChild(2).gameObject;
        }
    }

    public Vector3 getDirection()
    {
        return this.direction;
    }

    public void resetPos()
    {
        this.direction = Vector3.zero;
        this.stick.position = this.main.position;
    }

    /// <summary>
    /// Angle of direction in degrees, from -180 to 180. 0 points along positive x and 90 along
    /// positive y, and a zero direction gives 0.
    /// </summary>
    public float getAngleJoy()
    {
        Vector2 a = new Vector2(0, 0);
        Vector2 b = new Vector2(this.getDirection().x, this.getDirection().y);
        float angle = Mathf.Atan2(b.y - a.y, b.x - a.x) * 180 / Mathf.PI;
        return angle;
    }

    void Update()
    {
        if(isDown)
        {
            Vector3 t = this.dragDirection;
            Vector3 o = this.main.position;
            direction = t - o;
            Vector3 newPos = direction;
            // Beyond width/15 the knob stays on that circle.
            if(Vector3.Distance(t,o)>Screen.width/15)
            {
                // Screen.width / 15 is integer division, so a 1920 pixel wide screen gives 128.
                newPos = direction.normalized * Screen.width / 15;
            }
            
            this.stick.position = o + newPos;
        }
        else
        {
            direction = Vector3.zero;
            // Dividing by timeScale cancels the scaling built into deltaTime, so the knob returns
            // at the same real speed during slow motion.
            this.stick.position = Vector3.Lerp(this.stick.position, this.main.position, 30 * Time.deltaTime / Time.timeScale);
        }

        if(this.itemHide!=null)
        {
            float dis = Vector3.Distance((Vector3)main.position, (Vector3)this.stick.transform.position);
            // Uses the same 70 threshold as enoughDis and the release check: the marker shows only
            // while the knob is within 70 of the base.
            if (dis < 70)
            {
                this.itemHide.SetActive(true);
            }
            else
            {
                this.itemHide.SetActive(false);
            }
        }
    }

    /// <summary>
    /// True only when the knob is more than 70 from the base. The release check in OnPointerUp uses
    /// 70 or more, so a pull of exactly 70 throws but reads false here.
    /// </summary>
    public bool enoughDis()
    {
        float dis = Vector3.Distance((Vector3)main.position, (Vector3)this.stick.transform.position);
        if (dis > 70)
            return true;
        return false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // While Stick2 is held, every child of the sibling named item has its JoyStick disabled
        // and its images stop taking raycasts, so those controls cannot be grabbed. OnPointerUp
        // turns them back on.
        if (this.gameObject.name.Equals("Stick2"))
        {
            Transform listItemSelect = this.gameObject.transform.parent.Find("item");
            for(int i=0;i<listItemSelect.childCount;i++)
            {
                JoyStick js = listItemSelect.GetChild(i).GetComponent<JoyStick>();
                if(js!=null)
                {
                    js.enabled = false;
                }
                UnityEngine.UI.Image[] img = listItemSelect.GetChild(i).GetComponentsInChildren<UnityEngine.UI.Image>();
                for (int j = 0; j < img.Length; j++)
                {
                    img[j].raycastTarget = false;
                }
            }
            
        }
        else if (this.gameObject.transform.parent.gameObject.name.Equals("item"))
        {
            // Registers this control with Main, blocks the shooting stick the same way, and hides
            // MainGun, which sits beside this control's parent.
            Main.joyStickItem = this;
            Main.joyStickShoot.enabled = false;
            UnityEngine.UI.Image[] images = Main.joyStickShoot.gameObject.GetComponentsInChildren<UnityEngine.UI.Image>();
            for (int i = 0; i < images.Length; i++)
            {
                images[i].raycastTarget = false;
            }
            this.transform.parent.parent.Find("MainGun").gameObject.SetActive(false);
        }
        this.isDown = true;
        // inputID is 1 when exactly two touches are active at the press, and 0 otherwise.
        this.inputID = 0;

        if(Input.touchCount==2)
        {
            this.inputID = 1;
        }
        this.dragDirection = eventData.position; 
	}

    public void OnPointerUp(PointerEventData eventData)
    {
       if(this.gameObject.name.Equals("Stick2"))
        {
            Transform listItemSelect = this.gameObject.transform.parent.Find("item");
            for (int i = 0; i < listItemSelect.childCount; i++)
            {
                JoyStick js = listItemSelect.GetChild(i).GetComponent<JoyStick>();
                if (js != null)
                {
                    js.enabled = true;
                }
                UnityEngine.UI.Image[] img = listItemSelect.GetChild(i).GetComponentsInChildren<UnityEngine.UI.Image>();
                for (int j = 0; j < img.Length; j++)
                {
                    img[j].raycastTarget = true;
                }
            }
        }
       else if(this.gameObject.transform.parent.gameObject.name.Equals("item"))
        {
            
            // Restores the shooting stick. Main.joyStickItem still points at this control
            // afterwards.
            Main.joyStickShoot.enabled = true;
            UnityEngine.UI.Image[] images = Main.joyStickShoot.gameObject.GetComponentsInChildren<UnityEngine.UI.Image>();
            for(int i=0;i<images.Length;i++)
            {
                images[i].raycastTarget = true;
            }

            // On release the distance in the same units as the indicator and enoughDis decides the
            // throw. Pulling at least 70 fires throwBomb.
            float dis = Vector3.Distance((Vector3)this.main.position, (Vector3)this.stick.transform.position);
            if(dis>=70&&this.GetComponent<ButtonEvent>()!=null)
            {
                this.GetComponent<ButtonEvent>().throwBomb();
            }

            this.transform.parent.parent.Find("MainGun").gameObject.SetActive(true);
        }
        // Cleared last, so Update starts easing the knob back on the next frame. The throw
        // distance above reads the knob before it moves.
        this.isDown = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        this.dragDirection = eventData.position;
        
    }


}
