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
}
