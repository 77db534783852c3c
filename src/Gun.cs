/*
 * Holds seven weapon records in the static guns list, built by initGun from persisted level and
 * upgrade-timer values. setGun derives each record's stats, price and wait time from its level. An
 * upgrade goes through two steps. The first call to setWaitToNextLevel pays currPrice and stores a
 * start time. UpdateAll then polls that timer, raises the level when it runs out, and keeps the
 * cost of finishing early up to date. Calling setWaitToNextLevel again while the timer runs pays
 * that cost and levels up at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Gun
	{
		/// <summary>
		/// Null until initGun runs, and UpdateAll and getGun read it without a check, so initGun
		/// must run first.
		/// </summary>
		public static List<Gun> guns;

		private int idGun;

		private string name;

		private int damage;

		private int speed;

		private float rate;

		private int level;

		private int maxLevel;

		private int num;

		private bool waitToShowUpdateComplete;

		public const int MACHINE = 0;

		public const int SHOTGUN = 1;

		public const int MISSLE = 2;

		public const int FLAME = 3;

		public const int CHAINSAW = 4;

		public const int PLASMA = 5;

		public const int MACHINE_GUN = 6;

		/// <summary>
		/// Start time of the upgrade timer, from Lib.getCurrDateTime. Any value of 0 or less means
		/// no timer is running.
		/// </summary>
		private long currSecondWait;

		/// <summary>
		/// Wait left, recomputed by UpdateAll only while a timer runs.
		/// </summary>
		private long currSecondRemain;

		private int currPrice;

		private int moneyToFastUpdate;

		public bool isUnlock;

        public bool isRefresh;

		/// <summary>
		/// Total wait for the next level, in the units of Lib.getCurrDateTime differences.
		/// </summary>
		private long secondMustWait;

		private int notifyWp;

		public void setWaitComplete()
		{
			this.waitToShowUpdateComplete = true;
		}

		public bool getWaitComplete()
		{
			return this.waitToShowUpdateComplete;
		}

		public void setID(int ID)
		{
			this.idGun = ID;
		}

		public int getLevel()
		{
			return this.level;
		}

		public int getMaxLevel()
		{
			return this.maxLevel;
		}

		public string getName()
		{
			return this.name;
		}

		public int getID()
		{
			return this.idGun;
		}

		public int getDame()
		{
			return this.damage;
		}

		public int getSpeed()
		{
			return this.speed;
		}

		public float getRate()
		{
			return this.rate;
		}

		public int getNum()
		{
			return this.num;
		}

		public long getCurrSecondMustWait()
		{
			return this.secondMustWait;
		}

		public int getMoneyToFastUpdate()
		{
			return this.moneyToFastUpdate;
		}

		public int getCurrPrice()
		{
			return this.currPrice;
		}

		public long getCurrSecondWait()
		{
			return this.currSecondWait;
		}

		public long getRemainSecondWail()
		{
			return this.currSecondRemain;
		}

		/// <summary>
		/// Either starts the timer, if none is running and the money covers currPrice, or pays
		/// moneyToFastUpdate to finish the running timer. The money test uses &gt;=, so an exact
		/// balance is enough.
		/// </summary>
		public void setWaitToNextLevel()
		{
			if (this.currSecondWait <= 0L)
			{
				if (Upgrade.totalMoney >= this.currPrice)
				{
					this.currSecondWait = Lib.getCurrDateTime();
					// The bool passed to saveDateTime is false when the timer starts and true when
					// it ends.
					Lib.saveDateTime("waitNew2" + this.idGun, false);
					Upgrade.addMoney(-this.currPrice);
					MainUI.sound.PlaySound(53);
					MainUI.sound.PlaySound(72);
				}
				else
				{
					MainUI.sound.PlaySound(50);
				}
			}
			else if (Upgrade.totalMoney >= this.moneyToFastUpdate)
			{
				this.nextLevel();
				Lib.saveDateTime("waitNew2" + this.idGun, true);
				// -1 marks the gun as idle, so the next call starts a new timer.
				this.currSecondWait = -1L;
					if (Upgrade.isShow)
					{
						this.isRefresh = true;
					}
				Upgrade.addMoney(-this.moneyToFastUpdate);
				MainUI.sound.PlaySound(51);
			}
			else
			{
				MainUI.sound.PlaySound(50);
			}
		}

		/// <summary>
		/// A null or empty stored timer leaves currSecondWait unchanged. A negative stored level is
		/// clamped to 0.
		/// </summary>
		private void init()
		{
			string value = Rms.loadRMSString("waitNew2" + this.idGun);
			if (value != null && value != string.Empty)
			{
				this.currSecondWait = Convert.ToInt64(value);
			}
			this.level = Rms.loadRMSInt("gunLevel" + this.idGun);
			if (this.level < 0)
			{
				this.level = 0;
			}
		}

		public static void UpdateAll()
		{
			for (int i = 0; i < Gun.guns.Count; i++)
			{
				Gun gun = Gun.guns[i];
				if (gun.currSecondWait > 0L)
				{
					// Remaining wait is the total wait minus the time elapsed since the stored
					// start time.
					gun.currSecondRemain = gun.secondMustWait - (Lib.getCurrDateTime() - gun.currSecondWait);
					if (gun.currSecondRemain <= 0L)
					{
						gun.nextLevel();
						Lib.saveDateTime("waitNew2" + gun.idGun, true);
						gun.currSecondWait = -1L;
                        gun.isRefresh = true;
						// Stores a per-gun "updateNew" marker of 1 when a timed upgrade completes.
						Rms.saveRMSInt("updateNew" + gun.idGun, 1);
					}
					// Fast-finish cost uses integer division by 65 before the float math. For
					// example, 650 remaining gives 650/65 = 10, then 10/65*1000 + 60 = 213.8,
					// which truncates to 213.
					gun.moneyToFastUpdate = (int)(gun.currSecondRemain / 65L / 65f * 100f * 10f + 60f);
				}
			}
		}

		/// <summary>
		/// The first call creates guns 0 to 6 in id order. Later calls reload level and timer from
		/// storage into the same objects. init must come before setGun, because setGun reads the
		/// loaded level.
		/// </summary>
		public static void initGun()
		{
			if (Gun.guns == null)
			{
				Gun.guns = new List<Gun>();
				for (int i = 0; i < 7; i++)
				{
					Gun gun = new Gun();
					gun.idGun = i;
					gun.init();
					gun.setName();
					gun.setGun(gun.level);
					Gun.guns.Add(gun);
				}
			}
			else
			{
				for (int j = 0; j < 7; j++)
				{
					Gun.guns[j].init();
					Gun.guns[j].setGun(Gun.guns[j].level);
				}
			}
		}

		/// <summary>
		/// Linear search by id; returns null when no gun has that id.
		/// </summary>
		public static Gun getGun(int id)
		{
			for (int i = 0; i < Gun.guns.Count; i++)
			{
				if (Gun.guns[i].idGun == id)
				{
					return Gun.guns[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Saves the new level; prevLevel does not save and never goes below 1.
		/// </summary>
		public void nextLevel()
		{
			this.level++;
			this.setGun(this.level);
			Rms.saveRMSInt("gunLevel" + this.idGun, this.level);
		}

		public void prevLevel()
		{
			this.level--;
			if (this.level < 1)
			{
				this.level = 1;
			}
			this.setGun(this.level);
		}

		private void changeModel()
		{
			if (this.idGun != 0)
			{
				return;
			}
			if (this.level <= 4 && this.level >= 2)
			{
				return;
			}
		}

		/// <summary>
		/// Price and wait grow as base + step × (1 + 2 + … + level), i.e. base + step × lv(lv+1)/2.
		/// For gun 0 at level 3, the wait is 60 + 60×6 = 420 and the price is 100 + 30×6 = 280.
		/// Integer division makes the other stats change in steps.
		/// </summary>
		public void setGun(int lv)
		{
			this.level = lv;
			switch (this.idGun)
			{
			case 0:
				this.damage = 10 + this.level / 5 + this.level / 10 * 3;
				this.speed = 70;
				this.rate = 0.16f - 0.02f * (this.level / 10);
				if (this.rate < 0.1f)
				{
					this.rate = 0.1f;
				}
				// Gun 0 count drops by one at exact multiples of 10: level 15 gives 1 + 1 = 2,
				// level 10 gives 1 + 0 = 1.
				this.num = 1 + ((this.level % 10 != 0) ? (this.level / 10) : (this.level / 10 - 1));
				this.maxLevel = 60;
				this.secondMustWait = 60L;
				for (int i = 0; i < this.level; i++)
				{
					this.secondMustWait += (i + 1) * 60;
				}
				this.currPrice = 100;
				for (int i = 0; i < this.level; i++)
				{
					this.currPrice += (i + 1) * 30;
				}
				break;
			case 1:
				this.damage = 20 + this.level * 2 + this.level / 10 * 5;
				this.speed = 70;
				this.rate = 1f - this.level / 3 * 0.035f;
				if (this.rate < 0.7f)
				{
					this.rate = 0.7f;
				}
				this.num = 15 + this.level;
				this.maxLevel = 40;
				this.secondMustWait = 120L;
				for (int i = 0; i < this.level; i++)
				{
					this.secondMustWait += (i + 1) * 180;
				}
				this.currPrice = 200;
				for (int i = 0; i < this.level; i++)
				{
					this.currPrice += (i + 1) * 120;
				}
				break;
			case 2:
				this.damage = 50 + this.level * 5 + this.level / 10 * 10;
				this.rate = 4f - this.level * 0.05f;
				this.num = 2 + this.level / 5;
				this.speed = 20;
				this.maxLevel = 20;
				this.secondMustWait = 240L;
				for (int i = 0; i < this.level; i++)
				{
					this.secondMustWait += (i + 1) * 420;
				}
				this.currPrice = 500;
				for (int i = 0; i < this.level; i++)
				{
					this.currPrice += (i + 1) * 400;
				}
				break;
			case 3:
				this.damage = 2 + this.level / 10 + this.level / 10 * 2;
				this.damage += this.damage / 2;
				this.rate = 0.03f - this.level * 0.001f;
				if (this.rate < 0.01f)
				{
					this.rate = 0.01f;
				}
				this.speed = 30;
				this.num = 1;
				this.maxLevel = 30;
				this.secondMustWait = 240L;
				for (int i = 0; i < this.level; i++)
				{
					this.secondMustWait += (i + 1) * 300;
				}
				this.currPrice = 500;
				for (int i = 0; i < this.level; i++)
				{
					this.currPrice += (i + 1) * 400;
				}
				break;
			case 4:
				this.damage = 10 + this.level;
				this.rate = 0.01f;
				this.num = 1;
				this.speed = 100;
				this.maxLevel = 10;
				this.secondMustWait = 3600L;
				for (int i = 0; i < this.level; i++)
				{
					this.secondMustWait += (i + 1) * 7200;
				}
				this.currPrice = 8000;
				for (int i = 0; i < this.level; i++)
				{
					this.currPrice += (i + 1) * 3000;
				}
				break;
			case 5:
				this.damage = 500 + this.level * 100;
				this.rate = 1.5f - 0.05f * this.level;
				this.num = 1;
				this.speed = 80;
				this.maxLevel = 10;
				this.secondMustWait = 3600L;
				for (int i = 0; i < this.level; i++)
				{
					this.secondMustWait += (i + 1) * 7200;
				}
				this.currPrice = 10000;
				for (int i = 0; i < this.level; i++)
				{
					this.currPrice += (i + 1) * 5000;
				}
				break;
			case 6:
				this.damage = 20;
				this.speed = 80;
				this.rate = 0.05f;
				this.num = 1 + (int)(this.level * 2.5f);
				this.secondMustWait = 0L;
				for (int i = 0; i < this.level; i++)
				{
					this.secondMustWait += i * 30;
				}
				break;
			}
			if (InApp.alreadyX2Time)
			{
				// Integer halving, e.g. 420 becomes 210 and an odd wait rounds down.
				this.secondMustWait /= 2L;
			}
		}

		/// <summary>
		/// Maps ids 0 to 5 to display names.
		/// </summary>
		private void setName()
		{
			switch (this.idGun)
			{
			case 0:
				this.name = "Laser";
				break;
			case 1:
				this.name = "Shotgun";
				break;
			case 2:
				this.name = "Missile";
				break;
			case 3:
				this.name = "Flame";
				break;
			case 4:
				this.name = "Chainsaw";
				break;
			case 5:
				this.name = "Plasma";
				break;
			}
		}
}
