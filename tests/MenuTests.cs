/*
 * Drives the menu scenes end to end through Play and checks what they show and keep. Each test
 * starts from a fresh prefs file seeded with chosen keys, sends click, wait, select and show
 * commands, and asserts on the captured console text, the loaded level name or component state.
 * Restart keeps the prefs, so a check made after it tests what survives a new start. Most tests
 * first wait 3.5 seconds, which the first test shows is enough for the splash to give way to the
 * main menu.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void SplashHandsOnToLoadWhichKeepsStaticsAndOpensTheMenu()
	{
		Play.Start();
		Assert.Contains("-- Splash --", Play.Show());
		Assert.Contains("-- MainMenu --", Play.Do("wait 3.5", "show"));
		// Holding this reference across the trip to the tutorial and back lets the == check below
		// prove that the same Statics object is kept through scene loads and that no second one is
		// made.
		GameObject statics = GameObject.Find("Statics");
		Play.Do("click Tutorial", "wait 0.1", "click Pause", "wait 1", "click MainMenu", "wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(statics == GameObject.Find("Statics"));
	}

	[Fact]
	public void MenuShowsCoinsAndTheHighScoreOfTheChosenDifficulty()
	{
		// HighScore0 is seeded too, so seeing 7 proves the menu reads the score of Difficulty 1
		// and not that of difficulty 0 (3).
		Play.Start(("Coins", 250), ("Difficulty", 1), ("HighScore1", 7), ("HighScore0", 3));
		string screen = Play.Do("wait 3.5", "show");
		// In show output, labels appear in double quotes and buttons in square brackets, and the
		// assertions here depend on that.
		Assert.Contains("\"Coins: 250\"", screen);
		Assert.Contains("\"Current High Score: 7\"", screen);
	}

	[Fact]
	public void OptionsSlideInAndOutAndCreditsOpenAndClose()
	{
		Play.Start();
		Play.Do("wait 3.5");
		Assert.Contains("[Credits]", Play.Do("click Options", "wait 1", "show"));
		string credits = Play.Do("click Credits", "wait 1", "show");
		// While credits are open, the options panel's OptionsDone button must be hidden. Closing
		// credits brings it back.
		Assert.Contains("[CreditsDone]", credits);
		Assert.DoesNotContain("[OptionsDone]", credits);
		Assert.Contains("[OptionsDone]", Play.Do("click CreditsDone", "wait 1", "show"));
		string menu = Play.Do("click OptionsDone", "wait 1", "show");
		Assert.Contains("[Play]", menu);
		// Once the options panel has slid out, its Sound line no longer appears.
		Assert.DoesNotContain("Sound:", menu);
	}

	[Fact]
	public void SoundOffSilencesEverySoundAndIsKeptForTheNextStart()
	{
		// FirstPlay set to 1 makes Play skip the tutorial question and go straight into the game,
		// as Play.ToGame also relies on.
		Play.Start(("FirstPlay", 1));
		Play.Do("wait 3.5", "click Options", "wait 1", "select Sound Off");
		// Sound Off must have been written to the prefs, since Restart rebuilds everything else.
		Play.Restart();
		Assert.Contains("Sound: Off", Play.Do("wait 3.5", "click Options", "wait 1", "show"));
		// The 2.2-second wait gets past the game's countdown.
		Play.Do("click OptionsDone", "wait 1", "click Play", "wait 2.2");
		// Holding the chopper at (0, -3.5) is what later yields a splash sound with sound on. With
		// sound off, no "sound:" line may appear at all.
		Play.Hover(0, -3.5f);
		Assert.DoesNotContain("sound:", Play.Do("wait 0.5"));
		// Switching Sound On through the menu in the middle of a run must take effect in the next
		// game, with no restart.
		Play.Do("click Pause", "wait 1", "click MainMenu", "wait 0.1", "click Options", "wait 1", "select Sound On", "click OptionsDone", "wait 1", "click Play", "wait 2.2");
		Play.Hover(0, -3.5f);
		Assert.Contains("sound: splash", Play.Do("wait 0.5"));
	}

	[Fact]
	public void DifficultyIsKeptAndTheHighScoreFollowsIt()
	{
		Play.Start(("HighScore2", 5));
		Play.Do("wait 3.5", "click Options", "wait 1");
		// Only HighScore2 is seeded, so seeing 5 right after choosing Hard ties Hard to that score
		// key.
		Assert.Contains("\"Current High Score: 5\"", Play.Do("select Difficulty Hard", "show"));
		// An unknown item is rejected with a message, and Hard stays selected, as the restart
		// below confirms.
		Assert.Contains("has no item Extreme", Play.Do("select Difficulty Extreme"));
		Play.Restart();
		string screen = Play.Do("wait 3.5", "click Options", "wait 1", "show");
		Assert.Contains("Difficulty: Hard", screen);
		Assert.Contains("\"Current High Score: 5\"", screen);
		Assert.Contains("\"Time Left: 1:00\"", Play.Do("click OptionsDone", "wait 1", "click Play", "wait 1", "click TutorialNo", "wait 0.1", "show"));
	}

	[Fact]
	public void PlayAsksAboutTheTutorialOnlyTheFirstTime()
	{
		Play.Start();
		// The one-second wait gives the tutorial question time to appear.
		Play.Do("wait 3.5", "click Play", "wait 1");
		Assert.Contains("[TutorialYes]", Play.Show());
		Play.Do("click TutorialNo", "wait 0.1");
		Assert.Equal("Game", Application.loadedLevelName);
		Play.Restart();
		// After TutorialNo has been saved, Play loads the game within 0.1 seconds and asks
		// nothing.
		Play.Do("wait 3.5", "click Play", "wait 0.1");
		Assert.Equal("Game", Application.loadedLevelName);

		// A new Start means new prefs, so the question is asked again.
		Play.Start();
		Play.Do("wait 3.5", "click Play", "wait 1", "click TutorialYes", "wait 0.1");
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Play.Do("click Pause", "wait 1", "click MainMenu", "wait 0.1", "click Tutorial", "wait 0.1");
		Assert.Equal("Tutorial", Application.loadedLevelName);
	}

	[Fact]
	public void StoreShowsEachUpgradeAndReportsFullUpgradeOnLeavingAllMaxed()
	{
		// Unlock1 at 2 is shown as Stability at two stars. Its cost goes 100, 300, 600 as the
		// level rises, so 600 is expected here.
		Play.Start(("Unlock1", 2));
		Play.Do("wait 3.5");
		// Capacity is an upgrade button only inside the store and can't be touched from the main
		// menu.
		Assert.Contains("There is nothing to touch called Capacity.", Play.Do("click Capacity"));
		Assert.Contains("[SaveTime]", Play.Do("click Store", "wait 1", "show"));
		string window = Play.Do("click Stability", "wait 1", "show");
		Assert.Contains("\"Stability\"", window);
		Assert.Contains("\"A steadier, slower chopper.\"", window);
		Assert.Contains("\"Cost: 600\"", window);
		Assert.Contains("* Star2", window);
		Assert.DoesNotContain("* Star3", window);
		Assert.DoesNotContain("[Capacity]", window);
		Assert.Contains("[Capacity]", Play.Do("click UpgradeDone", "wait 1", "show"));
		Assert.Contains("[Play]", Play.Do("click StoreDone", "wait 1", "show"));

		// Level 3 is the maximum, as UnlocksTests shows, so every upgrade is maxed.
		Play.Start(("Unlock0", 3), ("Unlock1", 3), ("Unlock2", 3), ("Unlock3", 3));
		Play.Do("wait 3.5", "click Store", "wait 1");
		string maxed = Play.Do("click Endurance", "wait 1", "show");
		Assert.Contains("\"Maxed\"", maxed);
		Assert.DoesNotContain("[Upgrade]", maxed);
		// The achievement is reported only when StoreDone is clicked, not when a maxed item is
		// opened.
		Assert.Contains("achievement FULLUPGRADE reported", Play.Do("click UpgradeDone", "wait 1", "click StoreDone", "wait 1"));
	}

	[Fact]
	public void BuyingAnUpgradeTakesItsCostOrSaysThereAreTooFewCoins()
	{
		// Capacity costs 100 at level 0, so 150 leaves 50. The next cost of 300 is then out of
		// reach, which brings up the "Not enough coins!" message.
		Play.Start(("Coins", 150));
		Play.Do("wait 3.5", "click Store", "wait 1", "click Capacity", "wait 1");
		string bought = Play.Do("click Upgrade", "wait 0.1", "show");
		Assert.Contains("\"Coins: 50\"", bought);
		Assert.Contains("\"Cost: 300\"", bought);
		Assert.Contains("* Star1", bought);
		string few = Play.Do("click Upgrade", "wait 1", "show");
		Assert.Contains("\"Not enough coins!\"", few);
		Assert.DoesNotContain("[Upgrade]", few);
		Assert.Contains("[Upgrade]", Play.Do("click OK", "wait 1", "show"));
		Assert.Contains("[Play]", Play.Do("click UpgradeDone", "wait 1", "click StoreDone", "wait 1", "show"));
		Play.Restart();
		Play.Do("wait 3.5");
		// The Capacity level bought earlier is stored as CHOPPERCAP and comes back after the
		// restart, together with the 50 coins left.
		Assert.Equal(1, GameObject.Find("Statics").GetComponent<Unlocks>().GetUnlock(Unlocks.UNLOCKS.CHOPPERCAP));
		Assert.Contains("\"Coins: 50\"", Play.Show());
	}

	[Fact]
	public void BuyingCoinsIsAnsweredUnpaidAndAddsNone()
	{
		Play.Start(("Coins", 20));
		Play.Do("wait 3.5", "click Store", "wait 1", "click AddCoins", "wait 1");
		Assert.Contains("[Coins250000]", Play.Show());
		// After 0.5 seconds only the connecting message is shown. One more second brings the
		// failure, and the coin count stays at 20.
		Assert.Contains("\"Connecting to iTunes...\"", Play.Do("click Coins250000", "wait 0.5", "show"));
		string answer = Play.Do("wait 1", "show");
		Assert.Contains("\"Purchase failed: not paid\"", answer);
		Assert.Contains("[InAppDone]", answer);
		Assert.Contains("\"Coins: 20\"", answer);
		// InAppDone returns to the list of coin packs, and BuyDone returns to the store.
		Assert.Contains("[Coins100000]", Play.Do("click InAppDone", "wait 1", "show"));
		Assert.Contains("[Capacity]", Play.Do("click BuyDone", "wait 1", "show"));
	}
}
