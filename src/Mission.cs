/*
 * Tracks the four missions of a level, each marked with a type constant and a status of 1 (met) or
 * 0 (not met). setAllMisson must run first to build the static array. Game events then call the
 * static hooks, which look up the mission of that type, if present, and change its status through
 * setStatus. setStatus plays a sound outside the tutorial and updates any icon linked by
 * setTransform. "Don't" missions start at 1 and drop to 0 on the forbidden action, while goal
 * missions start at 0 and rise to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mission
{
	private int type;
	public const int SHIP_COMING = 0 ;
	public const int KILL_ALL_MONSTER = 1 ;
	public const int DONT_USEHP = 2 ;
	public const int DONT_MOVE = 3 ;
	public const int DONLOSTSTAR = 4;
	public const int KILL_BOSS  = 5;
	public const int DONT_LOSTHP = 6;
	public const int HP70 = 7; 
	public const int DONTUSEITEM = 8; 
	public const int DONTUSE_LUUDAN = 9; 
	public const int DONTUSE_SHIELD = 10; 
	public const int GETALL_STAR = 11; 




	/// <summary>
	/// Shared count of missed gems, reset when a DONLOSTSTAR or GETALL_STAR mission is set up.
	/// </summary>
	private static int gemCount;
	private int index;

	private static Mission[] allMisson;

	private int status;

	private string name;
	private Sprite img;

	/// <summary>
	/// Set once 20 gems are missed, which stops killAllMonster from granting DONLOSTSTAR. Only
	/// notHaveMission clears it.
	/// </summary>
	private static bool isMissGem = false;

	/// <summary>
	/// Returns false only when a KILL_BOSS mission exists and is still unmet. A level without one
	/// counts as the boss being dead.
	/// </summary>
	public static bool bossHasDie(){
		if (Mission.getMissionByType (Mission.KILL_BOSS) != null) {
			if (Mission.getMissionByType (Mission.KILL_BOSS).status == 1) {
				return true;
			}
		} else {
			return true;
		}
		return false;
	}

	public static void useLuudan(){
		if (Mission.getMissionByType (Mission.DONTUSE_LUUDAN) != null) {
			Mission.getMissionByType (Mission.DONTUSE_LUUDAN).setStatus(0);
		}
	}
	public static void getAllStar(){
		if (Mission.getMissionByType (Mission.GETALL_STAR) != null) {
			Mission.getMissionByType (Mission.GETALL_STAR).setStatus(1);
            Main.getInstance().setCurrMaxTime();
        }
	}
	public static void useShield(){
		if (Mission.getMissionByType (Mission.DONTUSE_SHIELD) != null) {
			Mission.getMissionByType (Mission.DONTUSE_SHIELD).setStatus(0);
		}
	}
	public static void useItem(){
		if (Mission.getMissionByType (Mission.DONTUSEITEM) != null) {
			Mission.getMissionByType (Mission.DONTUSEITEM).setStatus(0);
		}
	}
	public static void hpUnder70(){
		if (Mission.getMissionByType (Mission.HP70) != null) {
			Mission.getMissionByType (Mission.HP70).setStatus (0);
		}
	}
    public static void shipComing()
    {
        if (Mission.getMissionByType(Mission.SHIP_COMING) != null)
        {
            Mission.getMissionByType(Mission.SHIP_COMING).setStatus(1);
        }
    }
    public static void lostHp()
    {
        if (Mission.getMissionByType(Mission.DONT_LOSTHP) != null)
        {
            Mission.getMissionByType(Mission.DONT_LOSTHP).setStatus(0);
        }
    }
    public static void killAllMonster()
    {
        if (Mission.getMissionByType(Mission.KILL_ALL_MONSTER) != null)
            Mission.getMissionByType(Mission.KILL_ALL_MONSTER).setStatus(1);

        // DONLOSTSTAR is granted here only if fewer than 20 gems were missed and no star is left
        // on the map.
        if (!isMissGem)
        {
            if (!Main.pool.haveStarOnMap())
            {
                donLostStar();
            }
        }
    }
    public static void useHp()
    {
        if (Mission.getMissionByType(Mission.DONT_USEHP) != null)
        {
            Mission.getMissionByType(Mission.DONT_USEHP).setStatus(0);
        }
    }
    public static void killBoss()
    {
        if (Mission.getMissionByType(Mission.KILL_BOSS) != null)
        {
            Mission.getMissionByType(Mission.KILL_BOSS).setStatus(1);
            Main.getInstance().setCurrMaxTime();
			Main.imgBossHp.transform.parent.gameObject.SetActive (false);
 
        }
    }
    public static void donLostStar()
    {
        if (Mission.getMissionByType(Mission.DONLOSTSTAR) != null)
        {
            Mission.getMissionByType(Mission.DONLOSTSTAR).setStatus(1);
        }
    }
    public static void missGem()
    {
        if (Mission.getMissionByType(Mission.DONLOSTSTAR)!= null)
        {
            gemCount++;
            // The 20th miss fails the mission. Further misses keep counting, but setStatus returns
            // early because the status is unchanged.
            if (gemCount >=20)
            {
                isMissGem = true;
                Mission.getMissionByType(Mission.DONLOSTSTAR).setStatus(0);
            }
        }
    }
    public static void move()
    {
        if (Mission.getMissionByType(Mission.DONT_MOVE)!= null)
        {
            Mission.getMissionByType(Mission.DONT_MOVE).setStatus(0);
        }
    }
    /// <summary>
    /// Expects exactly four missions in slots 0 to 3, as built by setAllMisson.
    /// </summary>
    public static int[] missionStatusArray()
    {
        int m1 = getMissionByIndex(0).status;
        int m2 = getMissionByIndex(1).status;
        int m3 = getMissionByIndex(2).status;
        int m4 = getMissionByIndex(3).status;
        return new int[] { m1, m2, m3, m4 };
    }
    public static string[] missionNameArray()
    {
        string m1 = getMissionByIndex(0).name;
        string m2 = getMissionByIndex(1).name;
        string m3 = getMissionByIndex(2).name;
        string m4 = getMissionByIndex(3).name;
        return new string[] { m1, m2, m3, m4 };
    }

    private Transform imgTranform;
    
    public static bool notHaveMission()
    {
        // Side effect: the gem-miss flag is cleared on every call, even when missions already
        // exist.
        isMissGem = false;
        if (Mission.allMisson == null)
        {
            return true;
        }
        return false;
    }
    public static void setAllMisson(int m1, int m2, int m3 ,int m4){
		int[] ms = { m1, m2, m3, m4 };
		// Replaces the whole set of missions, and each slot's index records its position.
		allMisson = new Mission[4];
		for (int i=0; i<ms.Length; i++) {
			allMisson[i] = new Mission();
			allMisson [i].setMission (ms [i]);
			allMisson [i].index = i;
		}
	}

	/// <summary>
	/// Linear search that returns the first mission of the type, or null if none matches. It throws
	/// if setAllMisson has not run.
	/// </summary>
	public static Mission getMissionByType(int TYPE){
		for (int i=0; i<allMisson.Length; i++) {
			if (allMisson [i].type == TYPE) {
				return allMisson [i];
			}
		}
		return null;
	}

	public static Mission getMissionByIndex(int indx){
		return allMisson [indx];
	}

	public int getStatus(){
		return status;
	}
	public string getName(){
		return name;
	}
	public Sprite getImg(){
		return img;
	}

	public void setStatus(int s){
        // Repeating the current status does nothing, so no sound or icon effect plays twice.
        if (status == s) return;
        status = s;
		if (!Main.isTutorial) {
			// Success plays one clip for KILL_ALL_MONSTER and another for every other type, and
			// failure plays a third clip.
			if (status == 1) {
                if (type == KILL_ALL_MONSTER)
                {
                    Main.sound.PlaySound(73);
                }
                else
                {
                    Main.sound.PlaySound(69);
                }
			}
			if (status == 0) {
				Main.sound.PlaySound(70);
			}
		}

		// Child 0 is the failure mark and child 1 the success mark. The icon turns fully opaque,
		// red on 0 and white on 1, and any other status value changes nothing visible.
		if (imgTranform != null) {
            if (s == 0){
                imgTranform.GetChild(0).gameObject.SetActive(true);
				imgTranform.GetChild(0).GetComponent<FocusEff> ().setEffect ();
                imgTranform.GetChild (1).gameObject.SetActive (false);
				Lib.setAlpha (imgTranform.GetComponent<Image> (), 1);
				imgTranform.GetComponent<Image> ().color = Color.red;
			}
			if (s == 1) {
                imgTranform.GetChild(1).gameObject.SetActive(true);
				imgTranform.GetChild (1).GetComponent<FocusEff> ().setEffect ();
                imgTranform.GetChild(0).gameObject.SetActive(false);
				Lib.setAlpha (imgTranform.GetComponent<Image> (), 1);
				imgTranform.GetComponent<Image> ().color = Color.white;
			}
		}

		

	}

    /// <summary>
    /// Only sets transparency, half for status 0 and full otherwise. Later setStatus calls recolor
    /// this icon.
    /// </summary>
    public void setTransform(Transform t)
    {
        imgTranform = t;
        if (status == 0)
        {
            Lib.setAlpha(t.GetComponent<Image>(), 0.5f);
        }
        else
        {
            Lib.setAlpha(t.GetComponent<Image>(), 1);
        }
	}

	/// <summary>
	/// Sets type, name, sprite and starting status. A type missing from the switch keeps status 0
	/// with no name or sprite.
	/// </summary>
	private void setMission(int t){
		type = t;
		status = 0;
		switch (t) {
		case HP70:
			status = 1;
			name = AllText.TREN80;
			img = LoadResources.spriteMission[2];
			break;
		case SHIP_COMING:
			img = LoadResources.spriteMission[0];
			name = AllText.SONGSOT; 
			status = 0;
			break;
		case KILL_ALL_MONSTER:
			img = LoadResources.spriteMission[1];
			name = AllText.TIEUDIET; 
			status = 0;
			break;
		case DONTUSEITEM:
			img = LoadResources.spriteMission[8];
			name = AllText.DONUSEITEM; 
			status = 1;
			break;
		case DONTUSE_LUUDAN:
			img = LoadResources.spriteMission[10];
			name = AllText.DONUSELUUDA; 
			status = 1;
			break;
		case DONTUSE_SHIELD:
			img = LoadResources.spriteMission[9];
			name = AllText.DONUSESHIELD; 
			status = 1;
			break;
		case DONT_USEHP:
			img = LoadResources.spriteMission[3];
			name = AllText.KHONGSUDUNG; 
			status = 1;
			break;
		case DONT_MOVE:
			name = AllText.KHONGDICHUYEN;
			img = LoadResources.spriteMission[6];
			status = 1;
			break;
		case DONLOSTSTAR:
			gemCount = 0;
			name = AllText.KHONGBOSOTSAO;
			status = 1;
			img = LoadResources.spriteMission[4];
			break;
		case GETALL_STAR:
			gemCount = 0;
			name = AllText.ANHETSAO;
			status = 0;
			img = LoadResources.spriteMission [4];
			break;
		case DONT_LOSTHP:
			status =1;
			name = AllText.KHONGMATMAU;
			img = LoadResources.spriteMission [7];
			break;
		case KILL_BOSS:
			name = AllText.TIEUDIETBOSS;
			status = 0;
			img = LoadResources.spriteMission [5];
			break;
		}
	}
        
}
