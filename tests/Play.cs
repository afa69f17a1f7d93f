using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, from fresh prefs, and types commands into it.
public static class Play
{
	static string prefs;

	public static void Start(params (string key, int value)[] saved)
	{
		prefs = Path.Combine(Path.GetTempPath(), "rescue-tests", Guid.NewGuid().ToString("N"), "prefs.txt");
		PlayerPrefs.path = prefs;
		foreach ((string key, int value) in saved)
		{
			PlayerPrefs.SetInt(key, value);
		}
		Restart();
	}

	// A new start of the program that keeps the prefs.
	public static void Restart()
	{
		PlayerPrefs.path = prefs;
		Console.SetOut(new StringWriter());
		Example.Begin();
		UnityEngine.Random.seed = 1;
	}

	public static string Do(params string[] commands)
	{
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		foreach (string command in commands)
		{
			Example.Command(command);
		}
		return output.ToString();
	}

	public static string Show()
	{
		return Do("show");
	}

	// From the start to the main menu, then into a game, past its countdown.
	public static void ToGame(params (string key, int value)[] saved)
	{
		Start(saved);
		Do("wait 3.5", "click Play", "wait 2.2");
		Assert.Equal("Game", Application.loadedLevelName);
	}

	public static T Find<T>(string name = null) where T : Component
	{
		foreach (GameObject g in Engine.Objects)
		{
			T c = g.GetComponent<T>();
			if (c != null && g.active && (name == null || g.name == name))
			{
				return c;
			}
		}
		return null;
	}

	public static Transform Chopper
	{
		get { return GameObject.Find("Player").transform; }
	}

	// Holds the chopper still at a place, as a finger would.
	public static void Hover(float x, float y)
	{
		Chopper.GetComponent<Rigidbody>().isKinematic = true;
		Chopper.position = new Vector3(x, y, 0);
	}
}
