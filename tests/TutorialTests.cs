/*
 * Walks the tutorial through each stage by moving the chopper with Play.Hover and Play.Pick and
 * reading the messages. It also checks that pausing stops time and that a lost person restarts
 * their stage.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void StagesMoveOnAndALostPersonRestartsTheirStageUntilTheRescueEndsIt()
	{
		Play.Start();
		Play.Do("wait 3.5", "click Tutorial", "wait 0.1");
		Assert.Contains("[Resume]", Play.Do("click Pause", "wait 1", "show"));
		Assert.Contains("[Pause]", Play.Do("click Resume", "wait 1", "show"));
		Play.Do("wait 1", "click Pause", "wait 1", "click Retry", "wait 0.1");
		Assert.Contains("\"Welcome, pilot!", Play.Show());
		// Time stays stopped during the welcome message and runs again two seconds later.
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("\"Touch and hold", Play.Do("wait 2", "show"));
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("\"Coins buy upgrades", Play.Do("wait 5.4", "show"));
		Assert.Contains("\"Collect all the coins.\"", Play.Do("wait 3.4", "show"));
		foreach (Coin coin in Play.All<Coin>())
		{
			Play.Hover(coin.transform.position.x, coin.transform.position.y);
			Play.Do("wait 0.1");
		}
		Assert.Contains("\"Well done!\"", Play.Show());
		Assert.Contains("\"This person is drowning", Play.Do("wait 1.4", "show"));
		Assert.Contains("\"Pick them up", Play.Do("wait 4.7", "show"));

		Person first = Play.Pick();
		Play.Hover(0, -3.5f);
		Play.Do("wait 0.1");
		// Unity's bool test on the Person is false once its object is destroyed. Dropping the
		// person away from the ship loses them and sends the stage back to "Pick them up".
		Assert.False(first);
		Assert.Contains("\"Pick them up", Play.Show());
		Person drowning = Play.Find<Person>();
		// Setting the private drownTimer to 0.05 makes the person drown within the next 0.1-second
		// wait. The replacement then starts again at 30.
		Play.Field(drowning, "drownTimer", 0.05f);
		Play.Do("wait 0.1");
		Assert.False(drowning);
		Assert.Equal(30f, (float)Play.Field(Play.Find<Person>(), "drownTimer"), 0);
		Play.Pick();
		// Carrying the person to SpawnPoint saves them and adds five seconds. After 2.1 more
		// seconds the tutorial ends in MainMenu.
		Play.ToShip();
		string saved = Play.Do("wait 0.6", "show");
		Assert.Contains("\"+ 5 Seconds\"", saved);
		Assert.Contains("\"Every rescue gives you more time. Good luck!\"", saved);
		Assert.Contains("saved person at", saved);
		Play.Do("wait 2.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
