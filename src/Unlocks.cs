/*
 * Keeps an upgrade level per UNLOCKS entry and a coin balance, stored in PlayerPrefs as "Unlock"
 * plus the index and as "Coins". The arrays are indexed by the enum value, and a cost is looked up
 * by the current level. Each change saves at once, and quitting saves again. Achievements are
 * requested at a million coins and when every upgrade is maxed.
 */
using UnityEngine;

[System.Serializable]
public class Costs
{
	public int[] costs;	
}

[System.Serializable]
public class UnlockInfo
{
	public string name;
	public string description;
}

public class Unlocks : MonoBehaviour
{
	public enum UNLOCKS
	{
		CHOPPERCAP = 0,
		STABILITY,
		ENDURANCE,
		SAVETIME,
		/// <summary>
		/// A count sentinel used to size unlockLevels and to bound the checks.
		/// </summary>
		NUMUNLOCKS
	}

	public int[] maxLevels;
	private int[] unlockLevels;

	public Costs[] unlockCosts;
	public UnlockInfo[] unlockInfos;

	private int coins;

	public Achievements achievements;

	// Use this for initialization
	void Start ()
	{
		// unlockLevels exists only after this runs, so Start must run before the other members are
		// used.
		unlockLevels = new int[(int)UNLOCKS.NUMUNLOCKS];
		LoadUnlocks();
	}
	
	private void ResetUnlocks()
	{
		SaveUnlocks();
	}

	void OnApplicationQuit()
	{
		SaveUnlocks();
	}

	public void SubtractCoins(int newCoins)
	{
		coins -= newCoins;
		SaveUnlocks();
	}

	public int GetCoins()
	{
		return coins;
	}

	public void AddCoins(int newCoins)
	{
		coins += newCoins;

		// This is checked on every add, so each add at or above the threshold requests the
		// achievement again.
		if (coins >= 1000000)
		{
			achievements.GotAchievement(Achievements.ACHIEVEMENTS.MILLIONARE);
		}

		SaveUnlocks();
	}

	public int GetCost(UNLOCKS unlock)
	{
		if (unlock < UNLOCKS.NUMUNLOCKS)
		{
			if (IsUnlockMax(unlock))
			{
				return 0;
			}

			// The next level's price is costs[currentLevel]: at level 1 it reads costs[1]. A maxed
			// upgrade returns 0.
			return unlockCosts[(int)unlock].costs[unlockLevels[(int)unlock]];
		}

		return 0;
	}

	public string GetDescription(UNLOCKS unlock)
	{
		if (unlock < UNLOCKS.NUMUNLOCKS)
		{
			return unlockInfos[(int)unlock].description;
		}

		return string.Empty;
	}

	public string GetName(UNLOCKS unlock)
	{
		if (unlock < UNLOCKS.NUMUNLOCKS)
		{
			return unlockInfos[(int)unlock].name;
		}

		return string.Empty;
	}

	public int GetUnlock(UNLOCKS unlock)
	{
		if (unlock < UNLOCKS.NUMUNLOCKS)
		{
			return unlockLevels[(int)unlock];
		}

		return 0;
	}

	public bool IsUnlockMax(UNLOCKS unlock)
	{
		// Max means exact equality with maxLevels.
		if (unlock < UNLOCKS.NUMUNLOCKS && unlockLevels[(int)unlock] == maxLevels[(int)unlock])
		{
			return true;
		}
		return false;
	}

	public bool AllUnlocksMax()
	{
		for (int index = 0; index < unlockLevels.Length; ++index)
		{
			if (!IsUnlockMax((UNLOCKS)index))
			{
				return false;
			}
		}

		return true;
	}

	public void IncrementUnlock(UNLOCKS unlock)
	{
		if (unlock < UNLOCKS.NUMUNLOCKS && unlockLevels[(int)unlock] < maxLevels[(int)unlock])
		{
			unlockLevels[(int)unlock] += 1;

			if (AllUnlocksMax())
			{
				achievements.GotAchievement(Achievements.ACHIEVEMENTS.FULLUPGRADE);
			}

			SaveUnlocks();
		}
	}

	public void SetUnlock(UNLOCKS unlock, int level)
	{
		// Only raises a level, up to the max: at level 1, asking for 3 with max 2 is ignored.
		if (unlock < UNLOCKS.NUMUNLOCKS && unlockLevels[(int)unlock] < level && level <= maxLevels[(int)unlock])
		{
			unlockLevels[(int)unlock] = level;

			SaveUnlocks();
		}
	}

	public void LoadUnlocks()
	{
		for (int unlockIndex = 0; unlockIndex < (int)UNLOCKS.NUMUNLOCKS; ++unlockIndex)
		{
			// Missing keys load as level 0.
			unlockLevels[unlockIndex] = PlayerPrefs.GetInt("Unlock" + unlockIndex.ToString(), 0);
		}
		coins = PlayerPrefs.GetInt("Coins", 0);
	}

	public void SaveUnlocks()
	{
		for (int unlockIndex = 0; unlockIndex < (int)UNLOCKS.NUMUNLOCKS; ++unlockIndex)
		{
			PlayerPrefs.SetInt("Unlock" + unlockIndex.ToString(), unlockLevels[unlockIndex]);
		}

		PlayerPrefs.SetInt("Coins", coins);
	}
}
