/*
 * Checks how Unlocks prices each level and caps it, and that its coins and levels come back from
 * the prefs after a restart.
 */
using UnityEngine;
using Xunit;

public class UnlocksTests
{
	[Fact]
	public void CostsFollowTheLevelUntilMaxAndCoinsComeBackFromPrefs()
	{
		Play.Start();
		Play.Do("wait 3.5");
		Unlocks unlocks = GameObject.Find("Statics").GetComponent<Unlocks>();
		Assert.Equal(100, unlocks.GetCost(Unlocks.UNLOCKS.STABILITY));
		unlocks.IncrementUnlock(Unlocks.UNLOCKS.STABILITY);
		Assert.Equal(300, unlocks.GetCost(Unlocks.UNLOCKS.STABILITY));
		unlocks.IncrementUnlock(Unlocks.UNLOCKS.STABILITY);
		unlocks.IncrementUnlock(Unlocks.UNLOCKS.STABILITY);
		// Four increments stop at level 3, the maximum, where the cost becomes 0. A single maxed
		// upgrade doesn't make AllUnlocksMax true.
		unlocks.IncrementUnlock(Unlocks.UNLOCKS.STABILITY);
		Assert.Equal(3, unlocks.GetUnlock(Unlocks.UNLOCKS.STABILITY));
		Assert.True(unlocks.IsUnlockMax(Unlocks.UNLOCKS.STABILITY));
		Assert.Equal(0, unlocks.GetCost(Unlocks.UNLOCKS.STABILITY));
		Assert.False(unlocks.AllUnlocksMax());
		unlocks.AddCoins(500);
		// Starting from 0 coins, adding 500 and then subtracting 120 must leave 380 after the
		// restart.
		unlocks.SubtractCoins(120);

		Play.Restart();
		Play.Do("wait 3.5");
		unlocks = GameObject.Find("Statics").GetComponent<Unlocks>();
		Assert.Equal(380, unlocks.GetCoins());
		Assert.Equal(3, unlocks.GetUnlock(Unlocks.UNLOCKS.STABILITY));
		Assert.Equal(0, unlocks.GetUnlock(Unlocks.UNLOCKS.CHOPPERCAP));
	}
}
