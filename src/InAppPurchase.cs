/*
 * Connects the main menu's coin purchases to StoreKit. Start checks that payments are allowed,
 * requests product data for inAppIDs and subscribes to the purchase events, which OnDestroy
 * removes. BuyInApp buys one unit of the product at the enum's index. Each handled outcome goes
 * back through MainMenu.PurchaseComplete, with NUMBUYS marking failure or cancellation.
 */
using UnityEngine;

public class InAppPurchase : MonoBehaviour
{
	public enum INAPPPURCHASE
	{
		FIRSTCOINS,
		SECONDCOINS,
		THIRDCOINS,
		NUMBUYS,
	}
	
	/// <summary>
	/// Ordered like INAPPPURCHASE, so an enum value indexes its product ID.
	/// </summary>
	public string[] inAppIDs;

	public MainMenu mainMenuScript;
	private Unlocks unlockScript;
	private bool canBuy;
	
	// Use this for initialization
	void Start ()
	{
		GameObject stat = GameObject.Find("Statics");
		if(stat)
		{
			unlockScript = stat.GetComponent<Unlocks>();
		}

		canBuy = StoreKitBinding.canMakePayments();

		if(canBuy)
			StoreKitBinding.requestProductData(inAppIDs);

		StoreKitManager.purchaseSuccessful += purchaseSuccessful;
		StoreKitManager.purchaseCancelled += purchaseCancelled;
		StoreKitManager.purchaseFailed += purchaseFailed;
	}

	void OnApplicationPause(bool focus)
	{
		if(!focus)
		{
			canBuy = StoreKitBinding.canMakePayments();
		}
	}

	void OnDestroy()
	{
		StoreKitManager.purchaseSuccessful -= purchaseSuccessful;
		StoreKitManager.purchaseCancelled -= purchaseCancelled;
		StoreKitManager.purchaseFailed -= purchaseFailed;
	}
	
	public void BuyInApp(INAPPPURCHASE appPurchase)
	{
		//Make sure we can buy first
		if(!canBuy || unlockScript == null)
		{
			// Buying also needs the Statics Unlocks component; NUMBUYS tells the menu nothing was
			// bought.
			mainMenuScript.PurchaseComplete(false, "Cannot Purchase", INAPPPURCHASE.NUMBUYS);
			return;
		}

		//Start buy process
		StoreKitBinding.purchaseProduct(inAppIDs[(int)appPurchase],1);
	}

	#region StoreKitManager event listeners

	public void purchaseSuccessful(StoreKitTransaction transaction)
	{
		//Get the index of the ID key
		int idIndex = -1;
		// An unlisted product ID leaves idIndex at -1, which is then cast to the enum as it is.
		for(int i = 0; i < inAppIDs.Length; ++i)
		{
			if(transaction.productIdentifier == inAppIDs[i])
				idIndex = i;
		}

		//Call back main menu
		mainMenuScript.PurchaseComplete(true, string.Empty, (INAPPPURCHASE)idIndex);
	}

	public void purchaseCancelled(string error)
	{		
		//Call back main menu
		mainMenuScript.PurchaseComplete(false, error, INAPPPURCHASE.NUMBUYS);
	}
	
	public void purchaseFailed(string error)
	{
		//Call back main menu
		mainMenuScript.PurchaseComplete(false, error, INAPPPURCHASE.NUMBUYS);
	}
	#endregion
}
