/*
 * Tracks which achievements are unlocked and reports each one to Game Center only once. Start
 * sizes the flags by NUMACHIEVES, keeps the object alive across scenes and subscribes to Game
 * Center events. Authentication then requests the achievement list, and achievementsLoaded copies
 * each completed state into the flag whose ID matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievements : MonoBehaviour
{
	public enum ACHIEVEMENTS
	{
		TIMETRAVEL,
		LASTSECOND,
		FULLUPGRADE,
		GREATSCORE,
		MILLIONARE,
		NUMACHIEVES
	};

	/// <summary>
	/// Indexed by ACHIEVEMENTS values, so entries must follow the enum order.
	/// </summary>
	public string[] achieveIDs;
	
	private bool[] isUnlocked;
	
	// Use this for initialization
	void Start ()
	{
		isUnlocked = new bool[(int)ACHIEVEMENTS.NUMACHIEVES];
		DontDestroyOnLoad(gameObject);
		if(GameCenterBinding.isGameCenterAvailable())
		{
			GameCenterBinding.authenticateLocalPlayer();
			GameCenterBinding.showCompletionBannerForAchievements();
		}
		
		GameCenterManager.playerAuthenticated += playerAuthenticated;
		GameCenterManager.achievementsLoaded += achievementsLoaded;
	}

	void OnDestroy()
	{
		GameCenterManager.playerAuthenticated -= playerAuthenticated;
		GameCenterManager.achievementsLoaded -= achievementsLoaded;
	}

	public void GotAchievement(ACHIEVEMENTS chieve)
	{
		if(GameCenterBinding.isGameCenterAvailable())
		{
			if(!isUnlocked[(int)chieve])
			{
				// Reports 100, fully complete; the flag then blocks repeat reports.
				GameCenterBinding.reportAchievement(achieveIDs[(int)chieve], 100);
				isUnlocked[(int)chieve] = true;
			}
		}
	}
	
	#region GameCenterManager event listeners
	
	public void playerAuthenticated()
	{
		GameCenterBinding.getAchievements();
	}

	public void achievementsLoaded(List<GameCenterAchievement> achievements )
	{
		foreach(var achievement in achievements)
		{
			for(int i = 0; i < achieveIDs.Length; ++i)
			{
				if(achievement.identifier == achieveIDs[i])
				{
					isUnlocked[i] = achievement.completed;
				}
			}
		}
	}
	
	#endregion
}
