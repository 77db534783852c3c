/*
 * Wraps UM_InAppPurchaseManager and keeps static flags for bought features; Gun reads
 * alreadyX2Time to halve its waits. init connects the billing client. purchase and restorePurchase
 * subscribe callbacks, start the store call and spawn an "InApp" prefab object. The purchase
 * callback removes that object and grants coins or sets flags by product id. It saves the flags
 * with Rms, consumes the transaction and unsubscribes itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

	public class InApp
	{
        /// <summary>
        /// Only the purchase callback sets these to true in the code here; they start false.
        /// </summary>
        public static bool alreadyX2Money = false, alreadyX2Time = false, alreadyRemoveAds = false;
        public static bool alreadyMore1 = false, alreadyMore2 = false, alreadyMore3 = false, alreadyAuto = false;
        public static int dem = 0;

		/// <summary>
		/// Removes any "InApp" object and unsubscribes itself, so it handles one connection per
		/// init call.
		/// </summary>
		public static void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
		{
			GameObject gameObject = GameObject.Find("InApp");
			if (gameObject != null)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
			UM_InAppPurchaseManager.Client.OnServiceConnected -= new Action<UM_BillingConnectionResult>(InApp.OnBillingConnectFinishedAction);
		}

		private void OnPlayerDisconnected()
		{
		}

		public static void init()
		{
			UM_InAppPurchaseManager.Client.OnServiceConnected += new Action<UM_BillingConnectionResult>(InApp.OnBillingConnectFinishedAction);
			UM_InAppPurchaseManager.Client.Connect();
		}

		private void OnRestoreFinished(UM_BaseResult result)
		{
			if (result.IsSucceeded)
			{
				Debug.Log("Restore Fnished Successfully");
			}
			else
			{
				Debug.Log("Restore Fnished with error" + result);
			}
			GameObject gameObject = GameObject.Find("InApp");
			if (gameObject != null)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}

		public void restorePurchase()
		{
			// Both handlers are subscribed before the restore starts, so results that arrive
			// during the call are not missed.
			UM_InAppPurchaseManager.Client.OnRestoreFinished += new Action<UM_BaseResult>(this.OnRestoreFinished);
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += new Action<UM_PurchaseResult>(this.OnPurchaseFlowFinishedAction);
			UM_InAppPurchaseManager.Client.RestorePurchases();
			GameObject gameObject = Lib.loadGameObj(Lib.loadResource("prefabs/InApp"));
			gameObject.name = "InApp";
			gameObject.GetComponent<Admob>().setTimeLive(10f);
		}

		/// <summary>
		/// Picks the product at position index in InAppProducts.
		/// </summary>
		public void purchase(int index)
		{
			string iD = string.Empty;
			for (int i = 0; i < UM_InAppPurchaseManager.InAppProducts.Count; i++)
			{
				UM_InAppProduct uM_InAppProduct = UM_InAppPurchaseManager.InAppProducts[i];
				if (i == index)
				{
					iD = uM_InAppProduct.id;
					break;
				}
			}
			// Subscribed on every call; the handler removes itself once it has run.
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += new Action<UM_PurchaseResult>(this.OnPurchaseFlowFinishedAction);
			Debug.Log("purchase  " + iD);
			UM_InAppPurchaseManager.Client.Purchase(iD);
			GameObject gameObject = Lib.loadGameObj(Lib.loadResource("prefabs/InApp"));
			gameObject.name = "InApp";
			gameObject.GetComponent<Admob>().setTimeLive(20f);
		}

		private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
		{
			GameObject gameObject = GameObject.Find("InApp");
			if (gameObject != null)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
			if (result.isSuccess)
			{
				// Shop is looked up by object name, and hints are shown only when it has a Shop
				// component.
				Shop shop = GameObject.Find("Shop").GetComponent<Shop>();
				Debug.Log("Product " + result.product.id + " purchase Sucssec");
                // The first purchase of a coin pack adds a bonus of 100,000. loadRMSInt returning
                // -1 marks a pack never bought, and saving "more1" makes later purchases give the
                // base amount. So the first shoot_nap100 gives 200,000 and later ones give
                // 100,000.
                if (result.product.id.Equals("shoot_nap100"))
                {
                    string coins = " 100.000 ";
                    int realCoins = 100000;
                    int save = Rms.loadRMSInt("more1");
                    if (save == -1)
                    {
                        coins = " 200.000 ";
                        realCoins = 200000;
                        Rms.saveRMSInt("more1", 1);
                        alreadyMore1 = true;
                    }
                    if (shop != null)
                    {
                        shop.setHint(AllText.receive + coins + AllText.money, 5f);
                    }
                    Upgrade.addMoney(realCoins);
                }
                if (result.product.id.Equals("shoot_nap300"))
                {
                    string coins = " 300.000 ";
                    int realCoins = 300000;
                    int save = Rms.loadRMSInt("more2");
                    if (save == -1)
                    {
                        coins = " 400.000 ";
                        realCoins = 400000;
                        Rms.saveRMSInt("more2", 1);
                        alreadyMore2 = true;
                    }
                    if (shop != null)
                    {
                        shop.setHint(AllText.receive + coins + AllText.money, 5f);
                    }
                    Upgrade.addMoney(realCoins);
                }

                if (result.product.id.Equals("shoot_nap500"))
                {
                    string coins = " 500.000 ";
                    int realCoins = 500000;
                    int save = Rms.loadRMSInt("more3");
                    if (save == -1)
                    {
                        coins = " 600.000 ";
                        realCoins = 600000;
                        Rms.saveRMSInt("more3", 1);
                        alreadyMore3 = true;
                    }
                    if (shop != null)
                    {
                        shop.setHint(AllText.receive + coins + AllText.money, 5f);
                    }
                    Upgrade.addMoney(realCoins);
                }

                // The remaining products are one-time features: each saves a flag under its Rms
                // key and sets the matching static field.
                if (result.product.id.Equals("shoot_ads"))
                {
                    if (shop != null)
                    {
                        shop.setHint(AllText.ads_complete, 5f);
                    }
                    Rms.saveRMSInt("shoot_ads", 1);
                     alreadyRemoveAds = true;
                }
                if (result.product.id.Equals("shoot_x2money"))
                {
                    if (shop != null)
                    {
                        shop.setHint(AllText.x2Money_complete, 5f);
                    }
                    Rms.saveRMSInt("shoot_x2money", 1);
                    alreadyX2Money = true;
                }
                if (result.product.id.Equals("shoot_x2time"))
                {
                    if (shop != null)
                    {
                        shop.setHint(AllText.x2Time_comeplete, 5f);
                    }
                    Rms.saveRMSInt("shoot_x2time", 1);
                    alreadyX2Time = true;
                }
                if (result.product.id.Equals("shoot_auto"))
                {
                    if (shop != null)
                    {
                        shop.setHint(AllText.auto_complete, 5f);
                    }
                    Rms.saveRMSInt("autoShootTrue", 1);
                    alreadyAuto = true;
                }
			}
			else
			{
				Debug.Log("Product " + result.product.id + " purchase Failed");
			}
			// Consume runs for failed results as well as successful ones, and before the handler
			// unsubscribes.
			UM_InAppPurchaseManager.Client.Consume(result.TransactionId);
			UM_InAppPurchaseManager.Client.OnPurchaseFinished -= new Action<UM_PurchaseResult>(this.OnPurchaseFlowFinishedAction);
			GameObject gameObject2 = GameObject.Find("InApp");
			if (gameObject2 != null)
			{
				UnityEngine.Object.Destroy(gameObject2);
			}
		}
	}
