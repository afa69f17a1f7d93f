// Stand-in for the Game Center plug-in, a sign-in service that is not rebuilt: the signed-in
// player's achievements and scores are kept in a plain text file beside the prefs, each report
// prints a line, and the service's answers come a frame later through GameCenterManager.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameCenterAchievement
{
	public string identifier;
	public bool completed;
}

public static class GameCenterBinding
{
	static string StoreFile()
	{
		return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.path)), "gamecenter.txt");
	}

	static void Keep(string kind, string id, string value)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(StoreFile()));
		File.AppendAllLines(StoreFile(), new[] { kind + "\t" + id + "\t" + value });
	}

	public static bool isGameCenterAvailable()
	{
		// Always true here; the real binding reports whether the device supports Game Center.
		return true;
	}

	public static void authenticateLocalPlayer()
	{
		GameCenterManager.Answer(GameCenterManager.Authenticated);
	}

	/// <summary>
	/// Empty here; the real call makes Game Center show a banner as each achievement completes.
	/// </summary>
	public static void showCompletionBannerForAchievements()
	{
	}

	public static void reportAchievement(string identifier, float percentComplete)
	{
		Console.WriteLine("Game Center: achievement " + identifier + " reported");
		Keep("achievement", identifier, percentComplete.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	public static void reportScore(long score, string leaderboardId)
	{
		Console.WriteLine("Game Center: score " + score + " reported to " + leaderboardId);
		Keep("score", leaderboardId, score.ToString());
	}

	public static void getAchievements()
	{
		List<GameCenterAchievement> achievements = new List<GameCenterAchievement>();
		if (File.Exists(StoreFile()))
		{
			foreach (string line in File.ReadAllLines(StoreFile()))
			{
				string[] parts = line.Split('\t');
				if (parts[0] == "achievement")
				{
					achievements.Add(new GameCenterAchievement { identifier = parts[1], completed = float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture) >= 100 });
				}
			}
		}
		GameCenterManager.Answer(() => GameCenterManager.Loaded(achievements));
	}
}

public class GameCenterManager : MonoBehaviour
{
	public static event Action playerAuthenticated;
	public static event Action<List<GameCenterAchievement>> achievementsLoaded;
	static readonly Queue<Action> answers = new Queue<Action>();

	internal static void Answer(Action answer)
	{
		answers.Enqueue(answer);
	}

	internal static void Authenticated()
	{
		playerAuthenticated?.Invoke();
	}

	internal static void Loaded(List<GameCenterAchievement> achievements)
	{
		achievementsLoaded?.Invoke(achievements);
	}

	void Update()
	{
		for (int count = answers.Count; count > 0; --count)
		{
			answers.Dequeue()();
		}
	}
}
