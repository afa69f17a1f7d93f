using System;
using System.Collections.Generic;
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
		PlayerPrefs.SetInt("FirstPlay", 1);
		Do("wait 3.5", "click Play", "wait 2.2");
		Assert.Equal("Game", Application.loadedLevelName);
	}

	public static List<T> All<T>() where T : Component
	{
		List<T> found = new List<T>();
		foreach (GameObject g in Engine.Objects)
		{
			if (g.active && g.GetComponent<T>() != null)
			{
				found.Add(g.GetComponent<T>());
			}
		}
		return found;
	}

	public static T Find<T>() where T : Component
	{
		List<T> all = All<T>();
		return all.Count > 0 ? all[0] : null;
	}

	public static Transform Chopper
	{
		get { return GameObject.Find("Player").transform; }
	}

	public static object Field(object target, string name, object value = null)
	{
		System.Reflection.FieldInfo field = target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		if (value != null)
		{
			field.SetValue(target, value);
		}
		return field.GetValue(target);
	}

	// Hovers with the saver over someone in the sea until they are pulled up.
	public static Person Pick()
	{
		Person person = All<Person>().Find(p => p.transform.parent == null);
		Vector3 at = person.transform.position;
		Hover(at.x - 0.3f, at.y + 1.8f);
		Do("wait 6");
		return person;
	}

	public static void ToShip()
	{
		Vector3 at = GameObject.Find("SpawnPoint").transform.position;
		Hover(at.x, at.y);
	}

	// Holds the chopper still at a place, as a finger would.
	public static void Hover(float x, float y)
	{
		Chopper.GetComponent<Rigidbody>().isKinematic = true;
		Chopper.position = new Vector3(x, y, 0);
	}
}
