/*
 * Drives the main menu. It restores the sound and difficulty choices from PlayerPrefs, shows the
 * coin count and high score, and runs the options, credits, tutorial prompt, upgrade store and
 * coin purchase panels. A click handler opens each panel by enabling a tween and disabling the
 * buttons behind it. The matching Done callback calls Toggle, stops the tween and re-enables those
 * buttons once the tween rests at its from value. Flags record which panels are open so handlers
 * don't stack panels. Coins and upgrade levels go through the Unlocks component on the Statics
 * object.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	
	public TweenPosition mainMoveScript;
	public TweenPosition optionsMoveScript;
	public TweenScale tutorialScaleScript;
	public TweenScale creditsScaleScript;
	public TweenScale inAppWindowScript;
	public GameObject inAppDoneButton;
	public UILabel inAppLabel;
	public UIButton[] coinsDisableButtons;
	public UIPopupList soundList;
	public UIPopupList difficultyList;
	/// <summary>
	/// Set when the options tween starts; cleared only in OptionsAnimationDone. While set, the
	/// Play, Store, Options and Tutorial handlers return at once.
	/// </summary>
	private bool optionsShowing = false;
	public UIButton[] mainDisableButtons;
	public UIButton[] optionsDisableButtons;
	public UILabel highScoreText;
	private Unlocks unlockScript;
	/// <summary>
	/// Set by StoreClicked and cleared only when StoreAnimationDone finds the store tween back at
	/// its from x.
	/// </summary>
	private bool storeShowing = false;
	/// <summary>
	/// True while an unlock detail window is open. It blocks StoreDoneClicked and the four unlock
	/// handlers, and it keeps BuyScaleDone from re-enabling the store buttons.
	/// </summary>
	private bool storeWindowShowing = false;
	/// <summary>
	/// The upgrade shown in the detail window. The unlock handlers set it before calling
	/// ShowUnlockDescription, and BuyUpgradeClicked charges for it.
	/// </summary>
	private Unlocks.UNLOCKS currentUnlock;
	public TweenPosition storeMoveScript;
	public TweenPosition storeWindowScript;
	public GameObject[] starsOn;
	public TweenScale coinsWindowScript;
	public TweenScale buyWindowScript;
	/// <summary>
	/// True from AddCoinsClicked until BuyScaleDone sees the buy window closed.
	/// StoreWindowScaleDone checks it so it doesn't re-enable buttons under the buy window.
	/// </summary>
	private bool buyWindowShowing = false;
	public UIButton[] storeWindowButtons;
	public UIButton[] storeDisableButtons;
	/// <summary>
	/// A cached balance, refreshed every frame from Unlocks. BuyUpgradeClicked compares costs
	/// against it.
	/// </summary>
	private int coins;
	public UILabel coinsText;
	public UILabel unlockNameText;
	public UILabel unlockDescriptionText;
	public UILabel unlockCostText;
	public UIButton upgradeButton;
	public UISprite[] unlockLevelSprites;
	public InAppPurchase appPurchaseScript;
	
	// Use this for initialization
	void Awake () {
		// Sound is stored as 1 or 0. The popup is only changed when the volume is 0, so in every
		// other case it keeps its default selection.
		AudioListener.volume = PlayerPrefs.GetFloat("Sound", 1.0f);
		
		if (AudioListener.volume == 0.0f)
		{
			soundList.selection = "Off";
		}
		
		// 0 shows Easy and 1 shows Normal. Any other stored value shows Hard.
		int difficulty = PlayerPrefs.GetInt("Difficulty", 0);
		
		if (difficulty == 0)
		{
			difficultyList.selection = "Easy";
		}
		
		else if (difficulty == 1)
		{
			difficultyList.selection = "Normal";
		}
		
		else
		{
			difficultyList.selection = "Hard";
		}
		
		// If no Statics object exists, unlockScript stays null. Update then skips the coin
		// refresh, and the unlock handlers do nothing.
		GameObject staticStuff = GameObject.Find("Statics");
		
		if (staticStuff)
		{
			unlockScript = staticStuff.GetComponent<Unlocks>();
			coins = unlockScript.GetCoins ();
			coinsText.text = "Coins: " + coins.ToString ();
		}
		
		// The store panel starts off screen, so its buttons stay disabled until StoreAnimationDone
		// sees the slide-in finish.
		for (int x = 0;  x < storeDisableButtons.Length; ++x)
		{
			storeDisableButtons[x].isEnabled = false;
		}
		
		// High scores are kept per difficulty. For example, Hard reads the key "HighScore2".
		int highScore = PlayerPrefs.GetInt("HighScore" + difficulty.ToString(), 0);
		
		highScoreText.text = "Current High Score: " + highScore.ToString ();		
	}
	
	void Update()
	{
		// Polling every frame keeps the label current after purchases and upgrades change the
		// balance in Unlocks.
		if (unlockScript)
		{
			coins = unlockScript.GetCoins ();
			coinsText.text = "Coins: " + coins.ToString ();
		}
	}
	
	void StoreClicked()
	{
		if (optionsShowing ||
			storeShowing)
		{
			return;
		}
		
		// The main menu and the store slide together. StoreAnimationDone and MainAnimationDone
		// re-enable the buttons of whichever side ends up shown.
		mainMoveScript.enabled = true;
		storeMoveScript.enabled = true;
		
		storeShowing = true;
		
		for (int x = 0; x < mainDisableButtons.Length; ++x)
		{
			mainDisableButtons[x].isEnabled = false;
		}
		
	}
	
	void StoreDoneClicked()
	{
		// Closing is ignored while a detail window is open. Its Done button must close it first.
		if (!storeWindowShowing)
		{
			mainMoveScript.enabled = true;
			storeMoveScript.enabled = true;
			
			for (int x = 0; x < storeDisableButtons.Length; ++x)
			{
				storeDisableButtons[x].isEnabled = false;
			}
			
			// unlockScript being set implies Statics was found in Awake, so the lookup here finds
			// it again.
			if (unlockScript &&
				unlockScript.AllUnlocksMax())
			{
				GameObject staticStuff = GameObject.Find("Statics");
				Achievements achieveScript = staticStuff.GetComponent<Achievements>();
				achieveScript.GotAchievement(Achievements.ACHIEVEMENTS.FULLUPGRADE);
			}
		}
	}
	
	void StoreWindowDoneClicked()
	{
		storeWindowScript.enabled =true;
	}
	
	void AddCoinsClicked()
	{
		// The buy window is opened over the store, whose buttons stay off until BuyScaleDone. If
		// the coins window's scale sits at its to value, its tween is enabled as well.
		buyWindowScript.enabled = true;
		
		buyWindowShowing = true;
		for (int x = 0; x < storeDisableButtons.Length; ++x)
		{
			storeDisableButtons[x].isEnabled = false;
		}
		
		if (coinsWindowScript.transform.localScale.x == coinsWindowScript.to.x)
		{
			coinsWindowScript.enabled = true;
		}
	}
	
	void DoneBuyClicked()
	{
		buyWindowScript.enabled = true;
	}
	
	void OkCoinsClicked()
	{
		coinsWindowScript.enabled = true;
	}
	void OpenAppWindow()
	{
		// The done button stays hidden until PurchaseComplete reports success or an error, so the
		// window can't be closed mid-request.
		inAppWindowScript.enabled = true;
		inAppDoneButton.SetActiveRecursively(false);
		inAppLabel.text = "Connecting to iTunes...";
		
		for (int x = 0; x < coinsDisableButtons.Length; ++x)
		{
			coinsDisableButtons[x].isEnabled = false;
		}
	}
	void InAppDoneClicked()
	{
		inAppWindowScript.enabled = true;
	}
	
	/// <summary>
	/// Only the three coin types add coins. With any other type, including the default, the label
	/// is left unchanged but the done button still appears. On failure, the error text replaces the
	/// label.
	/// </summary>
	public void PurchaseComplete(bool purchaseBought, string error = "", InAppPurchase.INAPPPURCHASE type = InAppPurchase.INAPPPURCHASE.NUMBUYS)
	{
		if (purchaseBought)
		{
			switch (type)
			{
			case InAppPurchase.INAPPPURCHASE.FIRSTCOINS:
				unlockScript.AddCoins (100000);
				inAppLabel.text = "Added 100,000 Coins";
				break;
			case InAppPurchase.INAPPPURCHASE.SECONDCOINS:
				unlockScript.AddCoins (250000);
				inAppLabel.text = "Added 250,000 Coins";
				break;
			case InAppPurchase.INAPPPURCHASE.THIRDCOINS:
				unlockScript.AddCoins (500000);
				inAppLabel.text = "Added 500,000 Coins";
				break;
			}
			
			inAppDoneButton.SetActiveRecursively(true);
		}
		
		else
		{
			inAppLabel.text = error;
			if (inAppDoneButton)
				inAppDoneButton.SetActiveRecursively(true);
		}
	}
	
	void AppWindowScaleDone()
	{
		inAppWindowScript.Toggle();
		inAppWindowScript.enabled = false;
		
		// Once the window has scaled back to its from size, the coin buttons disabled in
		// OpenAppWindow are usable again.
		if (inAppWindowScript.transform.localScale.x == inAppWindowScript.from.x)
		{
			for (int x = 0; x < coinsDisableButtons.Length; ++x)
			{
				coinsDisableButtons[x].isEnabled = true;
			}
		}
	}
	
	void FirstBuyClicked()
	{
		OpenAppWindow();
		appPurchaseScript.BuyInApp(InAppPurchase.INAPPPURCHASE.FIRSTCOINS);
	}
	
	void SecondBuyClicked()
	{
		OpenAppWindow();
		appPurchaseScript.BuyInApp(InAppPurchase.INAPPPURCHASE.SECONDCOINS);
	}
	
	void ThirdBuyClicked()
	{
		OpenAppWindow();
		appPurchaseScript.BuyInApp(InAppPurchase.INAPPPURCHASE.THIRDCOINS);
	}
	
	void ShowUnlockDescription()
	{
		storeWindowScript.enabled = true;
		storeWindowShowing = true;
		for (int x = 0; x < storeDisableButtons.Length; ++x)
		{
			storeDisableButtons[x].isEnabled = false;
		}
		
		// currentUnlock must already be set. The unlock handlers assign it immediately before this
		// call.
		unlockDescriptionText.text = unlockScript.GetDescription (currentUnlock);
		unlockNameText.text = unlockScript.GetName (currentUnlock);
		
		// Star x is lit when x is less than the current level. For example, level 2 lights stars 0
		// and 1 and turns off the rest.
		for (int x = 0; x < starsOn.Length; ++x)
		{
			if (x < unlockScript.GetUnlock (currentUnlock))
			{
				starsOn[x].SetActiveRecursively (true);
			}
			else
			{
				starsOn[x].SetActiveRecursively (false);
			}
		}
		
		// A maxed upgrade hides the upgrade button, so BuyUpgradeClicked can't be reached for it.
		if (unlockScript.IsUnlockMax (currentUnlock))
		{
			unlockCostText.text = "Maxed";
			upgradeButton.gameObject.SetActiveRecursively(false);
		}
		
		else
		{
			unlockCostText.text = "Cost: " + unlockScript.GetCost (currentUnlock);
			upgradeButton.gameObject.SetActiveRecursively(true);
		}
	}
	
	void BuyUpgradeClicked()
	{
		// A cost equal to the balance is allowed. For example, a cost of 500 with 300 coins opens
		// the coins window and disables the detail window's buttons instead of buying.
		if (unlockScript.GetCost (currentUnlock) > coins)
		{
			coinsWindowScript.enabled = true;
			for (int x = 0; x < storeWindowButtons.Length; ++x)
			{
				storeWindowButtons[x].isEnabled = false;
			}
			
			return;
		}
		
		// The cost is read before IncrementUnlock, so the price paid is the one for the current
		// level. The label below then shows the next level's cost.
		unlockScript.SubtractCoins (unlockScript.GetCost (currentUnlock));
		unlockScript.IncrementUnlock (currentUnlock);
		
		for (int x = 0; x < starsOn.Length; ++x)
		{
			if (x < unlockScript.GetUnlock (currentUnlock))
			{
				starsOn[x].SetActiveRecursively (true);
			}
			else
			{
				starsOn[x].SetActiveRecursively (false);
			}
		}
		
		if (unlockScript.IsUnlockMax (currentUnlock))
		{
			unlockCostText.text = "Maxed";
			upgradeButton.gameObject.SetActiveRecursively(false);
		}
		
		else
		{
			unlockCostText.text = "Cost: " + unlockScript.GetCost (currentUnlock);
		}
	}
	
	void CapacityClicked()
	{
		// Each unlock handler needs Unlocks present and no detail window already open.
		if (unlockScript &&
			!storeWindowShowing)
		{
			currentUnlock = Unlocks.UNLOCKS.CHOPPERCAP;
			ShowUnlockDescription();
		}
	}
	
	void StabilityClicked()
	{
		if (unlockScript &&
			!storeWindowShowing)
		{
			currentUnlock = Unlocks.UNLOCKS.STABILITY;
			ShowUnlockDescription();
		}
	}
	
	void EnduranceClicked()
	{
		if (unlockScript &&
			!storeWindowShowing)
		{
			currentUnlock = Unlocks.UNLOCKS.ENDURANCE;
			ShowUnlockDescription();
		}
	}
	
	void SaveTimeClicked()
	{
		if (unlockScript &&
			!storeWindowShowing)
		{
			currentUnlock = Unlocks.UNLOCKS.SAVETIME;
			ShowUnlockDescription();
		}
	}
	
	void PlayClicked()
	{
		if (optionsShowing ||
			storeShowing)
		{
			return;
		}
		
		// Until FirstPlay is 1, Play opens the tutorial prompt instead of loading the game. Both
		// prompt answers set it, so the prompt appears only once.
		if (PlayerPrefs.GetInt("FirstPlay", 0) != 1)
		{
			tutorialScaleScript.enabled = true;
			for (int x = 0; x < mainDisableButtons.Length; ++x)
			{
				mainDisableButtons[x].isEnabled = false;
			}
		}
		
		else
		{
			Application.LoadLevel ("Game");
		}
	}
	
	void TutorialNoClicked()
	{
		PlayerPrefs.SetInt("FirstPlay", 1);
		Application.LoadLevel ("Game");
	}
	
	void TutorialYesClicked()
	{
		PlayerPrefs.SetInt("FirstPlay", 1);
		Application.LoadLevel ("Tutorial");
	}
	
	void OptionsClicked()
	{
		if (optionsShowing ||
			storeShowing)
		{
			return;
		}
		
		optionsMoveScript.enabled = true;
		optionsShowing = true;
		for (int x = 0; x < mainDisableButtons.Length; ++x)
		{
			mainDisableButtons[x].isEnabled = false;
		}
	}
	
	void OptionsDoneClicked()
	{
		optionsMoveScript.enabled = true;
	}
	
	void CreditsClicked()
	{
		creditsScaleScript.enabled = true;
		
		for (int x = 0; x < optionsDisableButtons.Length; ++x)
		{
			optionsDisableButtons[x].isEnabled = false;
		}
	}
	
	void CreditsDoneClicked()
	{
		creditsScaleScript.enabled = true;
	}
	
	void TutorialClicked()
	{
		if (optionsShowing ||
			storeShowing)
		{
			return;
		}
		
		Application.LoadLevel ("Tutorial");
	}
	
	public void SoundChanged(string selected)
	{
		// Any selection other than "On" mutes the game and stores 0.
		if (selected == "On")
		{
			AudioListener.volume = 1.0f;
			PlayerPrefs.SetFloat ("Sound", 1.0f);
		}
		
		else
		{
			AudioListener.volume = 0.0f;
			PlayerPrefs.SetFloat("Sound", 0.0f);
		}
	}
	
	public void DifficultyChanged(string selected)
	{
		int difficulty = 0;
		
		// Any string other than "Easy" or "Normal" is treated as difficulty 2. The stored value
		// and the high score label are updated together.
		if (selected == "Easy")
		{
			PlayerPrefs.SetInt("Difficulty", 0);
			difficulty = 0;
		}
		
		else if (selected == "Normal")
		{
			PlayerPrefs.SetInt("Difficulty", 1);
			difficulty = 1;
		}
		
		else
		{
			PlayerPrefs.SetInt("Difficulty", 2);
			difficulty = 2;
		}
		
		int highScore = PlayerPrefs.GetInt("HighScore" + difficulty, 0);
		
		highScoreText.text = "Current High Score: " + highScore.ToString ();
	}
	
	void MainAnimationDone()
	{
		mainMoveScript.Toggle();
		mainMoveScript.enabled = false;
		// Reaching the from x means the main menu is back on screen, so its buttons are enabled
		// again.
		if (mainMoveScript.position.x == mainMoveScript.from.x)
		{
			for (int x = 0; x < mainDisableButtons.Length; ++x)
			{
				mainDisableButtons[x].isEnabled = true;
			}
		}
	}
	
	void CreditsScaleDone()
	{
		creditsScaleScript.Toggle();
		creditsScaleScript.enabled = false;
		if (creditsScaleScript.transform.localScale.x == creditsScaleScript.from.x)
		{
			for (int x = 0; x < optionsDisableButtons.Length; ++x)
			{
				optionsDisableButtons[x].isEnabled = true;
			}
		}
	}
	
	void TutorialScaleDone()
	{
		tutorialScaleScript.Toggle();
		tutorialScaleScript.enabled = false;
		if (tutorialScaleScript.transform.localScale.x == tutorialScaleScript.from.x)
		{
			for (int x = 0; x < mainDisableButtons.Length; ++x)
			{
				mainDisableButtons[x].isEnabled = true;
			}
		}
	}
	
	void BuyScaleDone()
	{
		buyWindowScript.Toggle();
		buyWindowScript.enabled = false;
		// When the buy window is closed, the detail window's buttons return. The store buttons
		// return only if no detail window is still open over them.
		if (buyWindowScript.transform.localScale.x == buyWindowScript.from.x)
		{
			buyWindowShowing = false;
			for (int x = 0; x < storeWindowButtons.Length; ++x)
			{
				storeWindowButtons[x].isEnabled = true;
			}
			
			if (!storeWindowShowing)
			{
				for (int x = 0; x < storeDisableButtons.Length; ++x)
				{
					storeDisableButtons[x].isEnabled = true;
				}
			}
		}
	}
	
	void StoreWindowScaleDone()
	{
		coinsWindowScript.Toggle();
		coinsWindowScript.enabled = false;
		if (coinsWindowScript.transform.localScale.x == coinsWindowScript.from.x &&
			!buyWindowShowing)
		{
			for (int x = 0; x < storeWindowButtons.Length; ++x)
			{
				storeWindowButtons[x].isEnabled = true;
			}
		}
	}
	
	void StoreWindowAnimationDone()
	{
		storeWindowScript.Toggle();
		storeWindowScript.enabled = false;
		if (storeWindowScript.position.y == storeWindowScript.from.y)
		{
			storeWindowShowing = false;
			for (int x = 0; x < storeDisableButtons.Length; ++x)
			{
				storeDisableButtons[x].isEnabled = true;
			}
		}
	}
	
	void StoreAnimationDone()
	{
		storeMoveScript.Toggle();
		storeMoveScript.enabled = false;
		// Resting at to x means the store is on screen, so its buttons are enabled. Resting at
		// from x means it has left, which is the only place storeShowing is cleared.
		if (storeMoveScript.position.x == storeMoveScript.to.x)
		{
			for (int x = 0; x < storeDisableButtons.Length; ++x)
			{
				storeDisableButtons[x].isEnabled = true;
			}
		}
		
		if (storeMoveScript.position.x == storeMoveScript.from.x)
		{
			storeShowing = false;
		}
	}
	
	void OptionsAnimationDone()
	{
		optionsMoveScript.Toggle();
		optionsMoveScript.enabled = false;
		// The options panel moves on y. Back at from y it is closed, which frees the main buttons
		// and the other menu handlers.
		if (optionsMoveScript.position.y == optionsMoveScript.from.y)
		{
			optionsShowing = false;
			for (int x = 0; x < mainDisableButtons.Length; ++x)
			{
				mainDisableButtons[x].isEnabled = true;
			}
		}
	}
}
