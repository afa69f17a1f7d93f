using System;
using UnityEngine;
using Xunit;

public class GameTests
{
	[Fact]
	public void CountdownThenTheTimerRunsDownWithTheUpgradesInForce()
	{
		Play.Start(("FirstPlay", 1), ("Unlock0", 2), ("Unlock1", 1), ("Unlock2", 3), ("Unlock3", 2));
		string start = Play.Do("wait 3.5", "click Play", "wait 0.1", "show");
		Assert.Contains("\"3\"", start);
		Assert.Contains("\"Time Left: 1:30\"", start);
		Assert.Contains("\"2\"", Play.Do("wait 0.7", "show"));
		Assert.Contains("\"1\"", Play.Do("wait 0.7", "show"));
		Assert.Contains("\"GO!\"", Play.Do("wait 0.6", "show"));
		Assert.Contains("\"Time Left: 1:25\"", Play.Do("wait 4.5", "show"));
		Assert.Equal(3, Play.Field(Play.Chopper.GetComponent<Player>(), "numOfPeopleAllowed"));
		PeopleSpawner spawner = Play.Find<PeopleSpawner>();
		Assert.Equal(70f, (float)Play.Field(spawner, "drownTime"), 3);
		Assert.Equal(12f, (float)Play.Field(spawner, "saveRate"), 3);
		Assert.Equal(18f, Play.Chopper.GetComponent<Player>().upForce, 3);
		Assert.Equal(-9.81f * 0.9f, Physics.gravity.y, 3);
		Play.Do("click Pause", "wait 1", "click Retry", "wait 0.1");
		Assert.Equal(-9.81f * 0.9f, Physics.gravity.y, 3);
		Play.Do("click Pause", "wait 1", "click MainMenu", "wait 0.1");
		Assert.Equal(-9.81f, Physics.gravity.y, 3);
	}

	[Fact]
	public void TouchLiftsTiltSteersTurningFlipsAndWallsStop()
	{
		Play.ToGame();
		Transform chopper = Play.Chopper;
		exSpriteAnimation anim = chopper.GetComponent<exSpriteAnimation>();
		float y = chopper.position.y;
		Play.Do("hold", "wait 1");
		Assert.True(chopper.position.y > y + 1);
		float x = chopper.position.x;
		Play.Do("tilt 0.5", "wait 1");
		Assert.True(chopper.position.x < x - 1);
		Assert.Equal("ChopperLeft", anim.playing);
		Play.Do("tilt -0.5", "wait 2");
		Assert.Equal("Chopper", anim.playing);
		Play.Do("tilt 0.5", "wait 12", "tilt 0", "wait 0.1");
		Assert.True(chopper.position.x > -25 + 0.5f + 0.6f - 0.01f);
		Assert.Equal(-17.5f, Camera.main.transform.position.x, 2);

		Application.platform = RuntimePlatform.WindowsPlayer;
		Play.Do("key D", "wait 0.3");
		float z = chopper.eulerAngles.z;
		Assert.True(z > 330 && z < 360);
		Play.Do("key A", "wait 3");
		Assert.Equal(30, chopper.eulerAngles.z, 1);

		Vector3 water = GameObject.Find("Water").transform.position, ship = GameObject.Find("Ship").transform.position;
		Play.Do("wait 0.5");
		Assert.NotEqual(water.x, GameObject.Find("Water").transform.position.x);
		Assert.NotEqual(ship.y, GameObject.Find("Ship").transform.position.y);
	}

	[Fact]
	public void APersonPulledUpAndBroughtToTheShipIsRescued()
	{
		Play.ToGame();
		Person person = Play.Pick();
		Assert.Equal("Saver", person.transform.parent.name);
		Assert.False(person.ourRender.active);
		Play.ToShip();
		string saved = Play.Do("wait 1.2", "show");
		Assert.Contains("sound: save", saved);
		Assert.Contains("\"Rescued: 1\"", saved);
		Assert.Contains("\"+ 10 Seconds\"", saved);
		Assert.Contains("\"Time Left: 1:3", saved);
		Assert.Contains("saved person at", saved);
		Assert.Null(person.transform.parent);
		Assert.DoesNotContain("saved person", Play.Do("wait 10", "show"));
	}

	[Fact]
	public void DrowningPeopleSinkAndComeBackElsewhereWhileIndicatorsPointOffScreen()
	{
		Play.ToGame();
		Assert.Contains("IndicatorBar", Play.Show());
		Person person = Play.Find<Person>();
		float bar = (float)Play.Field(person, "drownTimer"), y = person.transform.position.y, x = person.transform.position.x;
		Play.Do("wait 1");
		Assert.True((float)Play.Field(person, "drownTimer") < bar);
		Play.Field(person, "drownTimer", 0.05f);
		Play.Do("wait 0.2");
		Assert.False(person.gameObject.active);
		Assert.True(person.transform.position.y < y || person.transform.position.x != x);
		Play.Do("wait 4");
		Assert.True(person.gameObject.active);
		Assert.NotEqual(x, person.transform.position.x);
		Assert.Equal(1f, (float)Play.Field(person, "drownTimer") / 40f, 1);
		foreach (Person each in Play.All<Person>())
		{
			Play.Field(each, "drownTimer", 0.05f);
		}
		Play.Do("wait 0.2");
		Assert.Equal(3, Play.All<Person>().Count);

		Play.Pick();
		GameObject shipIndicator = (GameObject)Play.Field(Play.Find<Ship>(), "ourIndicator");
		Play.Hover(Play.Find<Ship>().transform.position.x + 12, 2);
		Play.Do("wait 0.1");
		Assert.True(shipIndicator.active);
	}

	[Fact]
	public void TheChopperCarriesUpToItsCapacityAndSetsThemDownOneByOne()
	{
		Play.ToGame(("Unlock0", 1));
		Player player = Play.Chopper.GetComponent<Player>();
		Play.Pick();
		Assert.False(player.IsAtCapacity());
		Assert.True(player.saver.gameObject.active);
		Play.Pick();
		Assert.True(player.IsAtCapacity());
		Assert.False(player.saver.gameObject.active);
		Play.ToShip();
		Assert.Contains("\"Rescued: 1\"", Play.Do("wait 1.2", "show"));
		Assert.Contains("\"Rescued: 2\"", Play.Do("wait 1", "show"));
		Assert.False(player.IsAtCapacity());
	}

	[Fact]
	public void ACrashPutsTheChopperBackAtTheShipAndItsPeopleBackInTheSea()
	{
		Play.ToGame();
		Person person = Play.Pick();
		Play.Hover(0, -3.5f);
		Assert.Contains("sound: splash", Play.Do("wait 0.1"));
		Vector3 spawn = GameObject.Find("SpawnPoint").transform.position;
		Assert.Equal(spawn.x, Play.Chopper.position.x, 1);
		Assert.Null(person.transform.parent);
		Assert.False(Play.Chopper.GetComponent<Player>().IsAtCapacity());
		Play.Do("wait 8");
		Assert.True(person.gameObject.active);
		Assert.True(person.ourRender.active);
	}

	[Fact]
	public void CoinGroupsAppearAndACoinFlownThroughBurstsAndCounts()
	{
		Play.ToGame();
		GameObject coin = Play.All<Coin>()[0].gameObject;
		Play.Hover(coin.transform.position.x, coin.transform.position.y);
		Assert.Contains("sound: coin", Play.Do("wait 0.1"));
		Assert.False(coin);
		Assert.NotNull(GameObject.Find("Burst(Clone)"));
		Play.Do("wait 1");
		Assert.Null(GameObject.Find("Burst(Clone)"));
		Play.Field(Play.Find<GameManager>(), "gameTimer", 0.5f);
		Assert.Contains("\"Coins Earned: 1\"", Play.Do("wait 1", "show"));
	}

	[Fact]
	public void TimeUpBanksTheCoinsAndKeepsTheHighScorePerDifficulty()
	{
		Play.ToGame(("Coins", 5));
		Play.Pick();
		Play.ToShip();
		Play.Do("wait 1.2");
		Play.Field(Play.Find<GameManager>(), "gameTimer", 0.5f);
		string over = Play.Do("wait 1", "show");
		Assert.Contains("\"Coins Earned: 10\"", over);
		Assert.Contains("\"New High Score!\"", over);
		Assert.Contains("\"High Score: 1\"", over);
		Assert.Contains("score 1 reported to HIGHSCORE_EASY", over);
		Assert.Contains("sound: highscore", over);
		Assert.Equal(15, GameObject.Find("Statics").GetComponent<Unlocks>().GetCoins());
		Assert.Contains("[Retry]", over);

		Play.Do("click Retry", "wait 2.2");
		Play.Field(Play.Find<GameManager>(), "gameTimer", 0.5f);
		string again = Play.Do("wait 1", "show");
		Assert.Contains("\"Last: 0\"", again);
		Assert.Contains("\"High Score: 1\"", again);
		Assert.Contains("sound: gameover", again);
		Assert.Contains("\"Current High Score: 1\"", Play.Do("click MainMenu", "wait 0.1", "show"));
		Assert.Equal(0, PlayerPrefs.GetInt("HighScore1", 0));
	}

	[Fact]
	public void PauseResumeAndComingBackFromTheBackground()
	{
		Play.ToGame();
		string paused = Play.Do("click Pause", "wait 1", "show");
		Assert.Contains("[Resume]", paused);
		Assert.DoesNotContain("[Pause]", paused);
		Assert.Contains("\"Time Left: 1:29\"", Play.Do("wait 3", "show"));
		Assert.Contains("[Pause]", Play.Do("click Resume", "wait 1", "show"));
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("[Resume]", Play.Do("away", "wait 1", "show"));
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("\"3\"", Play.Do("click Retry", "wait 0.1", "show"));
	}

	[Fact]
	public void AchievementsAreReportedOnceAndNotAgainAfterTheNextStart()
	{
		Play.ToGame(("Coins", 999990));
		string earned = SaveFiftyAtTheLastSecond();
		foreach (string id in new[] { "LASTSECOND", "TIMETRAVEL", "GREATSCORE", "MILLIONARE" })
		{
			Assert.Equal(1, earned.Split("achievement " + id + " reported").Length - 1);
		}
		Play.Restart();
		Play.Do("wait 3.5", "click Play", "wait 2.2");
		Assert.DoesNotContain("achievement", SaveFiftyAtTheLastSecond());
	}

	static string SaveFiftyAtTheLastSecond()
	{
		System.IO.StringWriter output = new System.IO.StringWriter();
		Console.SetOut(output);
		GameManager manager = Play.Find<GameManager>();
		Play.Field(manager, "gameTimer", 1.5f);
		for (int i = 0; i < 50; ++i)
		{
			manager.PersonSaved();
		}
		Play.Field(manager, "gameTimer", 0.5f);
		return output + Play.Do("wait 1");
	}
}
