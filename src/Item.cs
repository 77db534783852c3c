/*
 * Keeps the five player items (grenade, cure, shield, time bomb, magnet) in one shared static
 * list, and saves each item's level, lock state and count through Rms under keys built from its
 * id. initItem must run before getItem: it creates the items once, and on later calls it only
 * re-runs init on each. init reads the stored level and lock, then calls setItem, which derives
 * the stock limit, cooldown, prices, effect value and level cap from the id and level. An upgrade
 * goes through setWaitToNextLevel, which charges Upgrade money and then calls nextLevel to raise,
 * re-derive and save the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class Item
{

    private int maxNum;
    /// <summary>
    /// Filled by initItem with ids 0 to 4 in order, so each index equals its id. It is null until
    /// then.
    /// </summary>
    public static List<Item> items;
    private int id;
    public const int BOMB = 0;
    public const int HEAL = 1;
    public const int SHIELD = 2;
    public const int ENERGY_BOMB = 3;
    public const int MAGNET = 4;
    private float value;
    private int num;
    private int level;
    public bool isRefresh;
    private float coolDown;
    private bool isLock = true;
    private string name = string.Empty;
    /// <summary>
    /// These are defaults only. setItem overwrites price and priceUpdate for every listed id.
    /// maxLevel stays 20 for every item but HEAL, and maxNum stays 0 for MAGNET because its case
    /// sets neither.
    /// </summary>
    private int price = 99;
    private int priceUpdate = 10;
    private int maxLevel = 20;

    public Item()
    {

    }

    public int getMaxNum()
    {
        return maxNum;
    }

    public bool getLock()
    {
        return isLock;
    }

    /// <summary>
    /// Saves 1 under itemLock plus id. init reads any stored value other than -1 as unlocked, so
    /// the unlock holds across reloads.
    /// </summary>
    public void unlock()
    {
        this.isLock = false;
        Rms.saveRMSInt("itemLock" + id, 1);
    }

    public int getPriceUpdate()
    {
        return priceUpdate;
    }
    public int getPrice()
    {
        return this.price;
    }

    public string getName()
    {
        return name;
    }

    /// <summary>
    /// id must be set first, because every storage key is built from it. A stored level below 0
    /// becomes 0 before setItem derives the stats.
    /// </summary>
    public void init()
    {
        this.level = Rms.loadRMSInt("itemLevel" + this.id);
        this.isLock = Rms.loadRMSInt("itemLock" + this.id) == -1 ? true : false;
        if(level<0)
        {
            level = 0;
        }
        this.setItem(this.level);
        switch (this.id)
        {
            case HEAL:
                name = "CURE";
                break;
            case SHIELD:
                name = "SHIELD";
                break;
            case ENERGY_BOMB:
                name = "TIME BOMB";
                break;
            case BOMB:
                name = "GRENADE";
                break;
            case MAGNET:
                name = "MAGNET";
                break;
            default:
                break;
        }
    }

    public float getValue()
    {
        return this.value;
    }
    public int getID()
    {
        return this.id;
    }
    public int getNum()
    {
        return this.num;
    }
    /// <summary>
    /// Caps the count at maxNum but not at zero, then saves it. price is not recomputed here, so it
    /// reflects num as of the last setItem call.
    /// </summary>
    public void setNum(int n)
    {
        this.num = n;
        if (this.num > this.maxNum)
            this.num = this.maxNum;
        Rms.saveRMSInt("itemNum" + this.id, this.num);
    }
    public void setVlue(int v)
    {
        this.value = v;
    }

    public int getMaxLevel()
    {
        return this.maxLevel;
    }
    public int getLevel()
    {
        return this.level;
    }
    /// <summary>
    /// Recomputes every derived stat for level lv. Example for HEAL at level 2: value = 100 + 30*1
    /// + 30*2 = 190, and priceUpdate = 1000 + 2000 + 4000 = 7000.
    /// </summary>
    public void setItem(int lv)
    {
        this.level = lv;
        switch (this.id)
        {
            case HEAL:
                this.maxNum = 5;
                this.coolDown = 5f;
                
                this.price = 100 + this.num * 50 + this.level * 20;
                this.value = 100;
                for (int i = 1; i < this.level + 1; i++)
                {
                    this.value += 30 * i;
                }
                this.maxLevel = 10;

                this.priceUpdate = 1000;
                for(int i=0;i<level;i++)
                {
                    priceUpdate += (i + 1) * 2000;
                }

                break;
            case SHIELD:
                this.maxNum = 5;
                this.price = 100 + this.num * 100 + this.level * 30;
                // Level 3 gives 3 + 0.99 = 3.99, which is used both as the effect value and as the
                // cooldown.
                this.value = 3 + 0.33f * this.level;
                this.coolDown = this.value;

                this.priceUpdate = 1000;
                for (int i = 0; i < level; i++)
                {
                    priceUpdate += (i + 1) * 2000;
                }
                break;
            case BOMB:
                this.maxNum = 5;
                this.price = 100 + this.num * 50 + this.level * 20;
                this.value = 500 + this.level * 100;
                this.coolDown = 2;
                this.priceUpdate = 1000;
                for (int i = 0; i < level; i++)
                {
                    priceUpdate += (i + 1) * 2000;
                }
                break;
            case ENERGY_BOMB:
                this.maxNum = 3;
                this.price = 200 + 200*this.num + this.level * 50;
                // Adds a quarter per level, so level 2 gives 3.5. At level 2 priceUpdate is 5000 +
                // 3000 + 6000 = 14000.
                this.value = 3 + this.level/4.0f;
                this.coolDown = 15;
                this.priceUpdate = 5000;
                for (int i = 0; i < level; i++)
                {
                    priceUpdate += (i + 1) * 3000;
                }
                break;
            case MAGNET:
                this.price = 9;
                this.priceUpdate = 1000;
                for (int i = 0; i < level; i++)
                {
                    priceUpdate += (i + 1) * 2000;
                }
                break;
            default:
                break;
        }
    }
    public float getCoolDown()
    {
        return this.coolDown;
    }
    public void setID(int ID)
    {
        this.id = ID;
    }

    /// <summary>
    /// Linear search by id that returns null when no item has that id. It needs initItem to have
    /// run, or items is null.
    /// </summary>
    public static Item getItem(int ID)
    {
        for(int i=0;i<Item.items.Count;i++)
        {
            if(Item.items[i].id==ID)
            {
                return Item.items[i];
            }
        }
        return null;
    }

    public static void initItem()
    {
        if(Item.items==null)
        {
            items = new List<Item>();
            for (int i = 0; i < 5; i++)
            {
                int q = Rms.loadRMSInt("item" + i + "num");
                if (q < 0)
                    q = 0;
                Item item = new Item();
                item.setID(i);

                item.num = Rms.loadRMSInt("itemNum" + i);
                if (item.num < 0)
                    item.num = 0;
                // A stored count of -1 for grenade, cure or shield is treated as the first run:
                // the item is unlocked and given 5, and setNum saves that count. init runs before
                // setNum so that maxNum is set; otherwise the default 0 would clamp the grant to
                // 0.
                if (i <= Item.SHIELD && Rms.loadRMSInt("itemNum" + i) == -1)
                {
                    item.unlock();
                    item.init();
                    item.setNum(5);
                }
                // Outside the tutorial every item except the magnet is unlocked. This happens
                // before the final init, which reloads the lock from the value unlock just saved.
                if(!Main.isTutorial&&i<=Item.ENERGY_BOMB)
                {
                    item.unlock();
                }
                item.init();
                items.Add(item);
            }
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                items[i].init();
            }
        }
    }

    public void nextLevel()
    {
        this.level++;
        this.setItem(this.level);
        Rms.saveRMSInt("itemLevel" + this.id, level);
    }

    /// <summary>
    /// Charges the current priceUpdate before nextLevel raises it. A level 0 grenade costs 1000,
    /// and the next step then costs 3000. Sound 51 plays on purchase and 50 when money falls short.
    /// </summary>
    public void setWaitToNextLevel()
    {
        if(Upgrade.totalMoney>=priceUpdate)
        {
            Upgrade.addMoney(-priceUpdate);
            nextLevel();
            if(Upgrade.isShow)
            {
                isRefresh = true;
            }
            MainUI.sound.PlaySound(51);
        }
        else
        {
            MainUI.sound.PlaySound(50);
        }
    }
}
