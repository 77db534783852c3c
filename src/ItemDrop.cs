/*
 * Moves a dropped pickup, either star money or one of four item types, from spawn to collection or
 * expiry. After an optional hidden delay, updateCurved flies it to the landing point to[0] and
 * turns its up axis toward to[1]; setting notUpdate skips that flight. Once landed it counts down
 * timeLive, and when the player is within magnet range it is pulled in; at 1 unit it is collected,
 * awarding money or calling Main's receiveItem. If timeLive runs out first it shrinks away, and a
 * star that had landed counts as a missed gem. initStar resets the flight state, and each end
 * deactivates the object with scale 2 restored.
 */
using UnityEngine;

public class ItemDrop : NormalWalker
{
    private GameObject glowEff;
    private float timeLive;
    private bool isUpdate;
    private Vector3 lastScale;
    private int type;
    /// <summary>
    /// Set by setTo. Index 0 is the landing position and index 1 is the direction the up axis is
    /// turned toward.
    /// </summary>
    private Vector3[] to;
    /// <summary>
    /// Drop types, which differ from Item ids. Collection maps BOMB, HEAL, SHIELD and ENERGY to
    /// Item.BOMB, Item.HEAL, Item.SHIELD and Item.ENERGY_BOMB.
    /// </summary>
    public const int STAR = 0;
    public const int BOMB = 1;
    public const int HEAL = 2;
    public const int SHIELD = 3;
    public const int ENERGY = 4;
    private bool isHomming;
    private float timeHomming;
    private bool starDie;
    /// <summary>
    /// Pull speed toward the player. It grows by 0.5 per frame while the player is in range and is
    /// capped at 100.
    /// </summary>
    private float detalV = 10;
    private bool flyIn;
    private float timeFall;
    private RaycastHit hit;
    private bool starOnGround;
    private float delay;
    private bool way;
    private float tWay;
    private int money;
    /// <summary>
    /// When true, the landing flight is skipped and initStar keeps the current timeLive and
    /// rotation.
    /// </summary>
    internal bool notUpdate;

    public ItemDrop()
    {
        this.timeLive = 25;
        this.isUpdate = true;
        this.detalV = 10;
    }

    public void setType(int t)
    {
        this.type = t;
    }

    public void setTo(Vector3[] vTo)
    {
        this.to = vTo;

    }
    /// <summary>
    /// The glow effect is loaded once and stays inactive until a pickup restarts and shows it.
    /// </summary>
    private void Awake()
    {
        this.glowEff = Lib.loadGameObj(LoadResources.glow);
        this.glowEff.SetActive(false);
    }
	void Start () {
        this.initStar();
    }

    /// <summary>
    /// Each frame this turns the up axis toward to[1]. It moves along up for the first 0.2 seconds
    /// and against up afterwards, then steps at most 20 units per second toward to[0], which
    /// produces the arc. Within 0.2 units it snaps onto the target, stops updating and marks the
    /// pickup as landed.
    /// </summary>
    public void updateCurved()
    {
        if (!this.isUpdate)
            return;

        this.timeFall += Time.deltaTime;

        this.transform.rotation = Quaternion.FromToRotation(this.transform.up, this.to[1]) * this.transform.rotation;

        if (!this.isHomming)
        {
            this.transform.position += this.transform.up * 10 * Time.deltaTime;
            this.timeHomming += Time.deltaTime;
            if (this.timeHomming > 0.2f)
            {
                this.isHomming = true;
            }
        }
        else
        {
            this.transform.position -= this.transform.up * 10 * Time.deltaTime;
        }

        

        this.transform.position= Vector3.MoveTowards(this.transform.position, this.to[0], Time.deltaTime * 20);

        if(Vector3.Distance(this.transform.position, this.to[0])<=0.2f)
        {
            this.transform.position = this.to[0];
            this.transform.up = this.to[1];
            this.isUpdate = false;
            this.glowEff.transform.position = this.transform.position;
            this.glowEff.transform.rotation = this.transform.rotation;
            starOnGround = true;
        }
    }

    /// <summary>
    /// Hides the visual child until the delay ends. initStar sets delay to 0, so a delay set before
    /// Start runs is cleared.
    /// </summary>
    public void setDelay(float t)
    {
        this.delay = t;
        this.transform.GetChild(0).gameObject.SetActive(false);
    }

	// Update is called once per frame
	void Update () {

        // While delay is not negative, the frame only counts it down. Because initStar leaves
        // delay at 0, the first frame also lands here, shows the child and returns. setDelay(0.5)
        // keeps the child hidden for about half a second.
        if (delay >= 0)
        {
            delay -= Time.deltaTime;
            if (delay <= 0)
            {
                this.transform.GetChild(0).gameObject.SetActive(true);
            }
            return;
        }


        if (!gameObject.activeSelf)
            return;

        this.timeLive -= Time.deltaTime;
        
        if(!notUpdate)
        this.updateCurved();
        else
        {
            isUpdate = false;
        }

        // Nothing below runs until the flight has landed or was skipped.
        if(isUpdate)
        {
            return;
        }


        if(!this.starDie)
        {
            // Expiry is checked only after landing. Flight time still counts against timeLive, but
            // it cannot cut the flight short.
            if(this.timeLive<0)
            {
                this.timeLive = 0;
                this.starDie = true;
            }

            if (Main.p != null)
            {
                if (!this.flyIn)
                {
                    // The pickup radius grows with the magnet level: level 3 gives 5 + 3 = 8
                    // units. This needs Item.items to be initialized.
                    if (Vector3.Distance(Main.p.transform.position, this.transform.position) <= 5 + Item.getItem(Item.MAGNET).getLevel())
                    {
                        // At 1 unit the glow restarts at the pickup and the object is deactivated
                        // with scale 2 restored. The reward then depends on type.
                        if (Vector3.Distance(Main.p.transform.position, this.transform.position) <= 1&&!flyIn)
                        {
                            this.glowEff.transform.position = this.transform.position;
                            this.glowEff.transform.rotation = this.transform.rotation;
                            this.flyIn = true;
                            Lib.reActiveParticle(this.glowEff);
                            this.glowEff.SetActive(true);
                            this.gameObject.SetActive(false);
                            this.gameObject.transform.localScale = Vector3.one * 2;

                            if (this.type == STAR)
                            {
                                Main.addMoneyOnMap(this.money);
                                Main.sound.PlaySound(6);
                            }
                            if (this.type == BOMB)
                            {
                                Main.sound.PlaySound(61);
                                Main.getInstance().receiveItem(Item.BOMB);
                            }
                            if (this.type == HEAL)
                            {
                                Main.sound.PlaySound(61);
                                Main.getInstance().receiveItem(Item.HEAL);
                            }
                            if (this.type == SHIELD)
                            {
                                Main.sound.PlaySound(61);
                                Main.getInstance().receiveItem(Item.SHIELD);
                            }
                            if (this.type == ENERGY)
                            {
                                Main.sound.PlaySound(61);
                                Main.getInstance().receiveItem(Item.ENERGY_BOMB);
                            }
                        }

                        // Speed rises by 0.5 per frame from 10, so after 20 frames in range it is
                        // 20. It is capped at 100 and scaled by Main.scale().
                        detalV += 0.5f;
                        if (detalV > 100)
                        {
                            detalV = 100;
                        }
                        this.transform.position = Vector3.MoveTowards(this.transform.position, Main.p.transform.position, detalV * Time.deltaTime*Main.scale());
                        Main.setGroundTransform(this.gameObject);
                    }
                    else
                    {
                        // Out of range, a star's child swings about the vertical at 50 degrees per
                        // second and reverses direction every second.
                        if(this.type == STAR)
                        {
                            this.tWay += Time.deltaTime;
                            if (this.tWay>1)
                            {
                                tWay = 0;
                                this.way = !this.way;
                            }
                            this.transform.GetChild(0).RotateAround(this.transform.GetChild(0).position, Vector3.up, this.way? 50*Time.deltaTime: -50 * Time.deltaTime);
                        }
                  
                    }
                }
                else
                {
                    // The money UI position is in screen space. The added z of 12 tells
                    // ScreenToWorldPoint how far from the camera to place the target.
                    Vector3 pos = Main.moneyUI.transform.position + new Vector3(0, 0, 12);
                    Vector3 posFly = Camera.main.ScreenToWorldPoint(pos);
                    this.transform.position = Vector3.MoveTowards(this.transform.position, posFly, 50*Time.deltaTime);

                    if(Vector3.Distance(this.transform.position, posFly)<=0.2f)
                    {
                        gameObject.SetActive(false);
                        this.gameObject.transform.localScale = Vector3.one * 2;
                    }
                }
            }



        }
        else
        {
            // Each frame the scale moves about 5*deltaTime of the remaining way to zero. From
            // scale 2 at 60 frames per second, it reaches the 0.1 threshold after about 35 frames.
            this.transform.localScale = Vector3.Lerp(this.transform.localScale, Vector3.zero, Time.deltaTime*5);
            if(this.transform.localScale.x<=0.1f)
            {
                gameObject.SetActive(false);
                this.gameObject.transform.localScale = Vector3.one * 2;
                // Only a star that actually landed reports a missed gem.
                if(type==STAR&&starOnGround)
                {
                    Mission.missGem();
                }
            }
        }
    }

    public void setMoney(int m)
    {
        this.money = m;
    }
    public void setTimeLive(float t)
    {
        this.timeLive = t;
    }

    /// <summary>
    /// Resets the flight state and is called from Start. Unless notUpdate is set, it also restores
    /// a 25 second life and tilts the object by a random 0 to 59 degrees about x.
    /// </summary>
    public void initStar()
    {
        this.starOnGround = false;
        this.timeFall = 0;
        this.isHomming = false;
        this.delay = 0;
        this.timeHomming = 0;
        this.isUpdate = true;
        this.flyIn = false;
        this.starDie = false;
        if (!notUpdate)
        {
            this.setTimeLive(25);
            this.transform.Rotate(new Vector3(Random.Range(0, 60), 0, 0));
        }
        this.detalV = 10;
    }
}
