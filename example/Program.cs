/*
 * Runs the game headless from the console. Begin resets Engine, registers the levels, loads the
 * first and steps once; Main then passes each typed line to Command until Command returns false.
 * Command turns words into input state, clicks, list choices or frames of 0.02 s. Show prints what
 * the 480 x 320 screen and the main camera would show. Click, Select and Show all rely on
 * OnScreen, which judges UI objects by their world position times 160, undoing UIRoot's scale.
 */
using System;
using System.Globalization;
using UnityEngine;

// The start: does the engine's part. It builds the levels, loads the first, and turns the
// player's typed commands into touches, tilt, keys and time.
public static class Example
{
	public static void Main(string[] args)
	{
		// Any first argument other than WindowsPlayer, or none at all, runs as IPhonePlayer.
		Begin(args.Length > 0 && args[0] == "WindowsPlayer" ? RuntimePlatform.WindowsPlayer : RuntimePlatform.IPhonePlayer);
		string line;
		do
		{
			// A null read at end of input counts as quit, so the loop ends after OnApplicationQuit
			// is broadcast.
			line = Console.ReadLine();
		}
		while (Command(line ?? "quit"));
	}

	public static void Begin(RuntimePlatform platform = RuntimePlatform.IPhonePlayer)
	{
		Engine.Reset();
		Application.platform = platform;
		Levels.Register();
		Application.LoadLevel(0);
		Engine.Step();
	}

	// Runs one command; false once the game has quit.
	public static bool Command(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : string.Empty;
		string arg = words.Length > 1 ? words[1] : string.Empty;
		float number;
		// With a missing or non-numeric argument, number is 0: tilt sets a zero tilt, wait steps
		// no frame, and the warning after the switch is printed.
		bool numeric = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		switch (verb)
		{
			case "":
				break;
			case "click":
				Click(arg);
				break;
			case "select":
				Select(arg, words.Length > 2 ? words[2] : string.Empty);
				break;
			case "hold":
			case "release":
				Input.touching = verb == "hold";
				break;
			case "tilt":
				Input.acceleration = new Vector3(0, number, 0);
				break;
			case "key":
				Input.key = arg == "A" ? KeyCode.A : arg == "D" ? KeyCode.D : KeyCode.None;
				break;
			case "wait":
				// Rounds to whole frames of 0.02 s: wait 1 steps 50 frames, wait 0.01 rounds 0.5
				// to even and steps 0, and a negative wait steps none.
				for (int frame = (int)Math.Round(number / 0.02f); frame > 0; --frame)
				{
					Engine.Step();
				}
				break;
			case "away":
				// Pause and resume both arrive within the same frame, with no Step between them.
				Engine.Broadcast("OnApplicationPause", true);
				Engine.Broadcast("OnApplicationPause", false);
				break;
			case "show":
				Show();
				break;
			case "quit":
				Engine.Broadcast("OnApplicationQuit", null);
				return false;
			default:
				Console.WriteLine("Unknown command: " + verb + " (try click, select, hold, release, tilt, key, wait, away, show, quit)");
				break;
		}
		if (!numeric && (verb == "tilt" || verb == "wait"))
		{
			Console.WriteLine(verb + " takes a number");
		}
		return true;
	}

	static bool OnScreen(GameObject g)
	{
		Vector3 s = g.transform.lossyScale;
		Vector3 p = g.transform.position * 160;
		// A world x of 1.5 becomes 240 pixels, the edge of a 480 x 320 screen. A zero scale, as in
		// an unopened Pop window, counts as hidden.
		return g.active && s.x != 0 && s.y != 0 && Math.Abs(p.x) <= 240 && Math.Abs(p.y) <= 160;
	}

	static bool Touchable(GameObject g)
	{
		UIButton button = g.GetComponent<UIButton>();
		// The object needs a UIButtonMessage to pass the touch on; if it also has a UIButton, that
		// button must be enabled.
		return g.GetComponent<UIButtonMessage>() != null && OnScreen(g) && (button == null || button.isEnabled);
	}

	static void Click(string name)
	{
		foreach (GameObject g in Engine.Objects)
		{
			// Names repeat, such as the Retry buttons of the pause and game over windows, so the
			// first one on screen takes the touch.
			if (g.name == name && Touchable(g))
			{
				g.SendMessage("OnClick");
				return;
			}
		}
		Console.WriteLine("There is nothing to touch called " + name + ".");
	}

	static void Select(string name, string item)
	{
		foreach (GameObject g in Engine.Objects)
		{
			UIPopupList list = g.GetComponent<UIPopupList>();
			if (g.name == name && list != null && OnScreen(g))
			{
				// Choosing the current item again changes nothing, because the popup sends a
				// message only on a change.
				if (list.items.Contains(item))
				{
					list.selection = item;
				}
				else
				{
					Console.WriteLine(name + " has no item " + item + "; it has " + string.Join(", ", list.items) + ".");
				}
				return;
			}
		}
		Console.WriteLine("There is no list called " + name + " to touch.");
	}

	static string At(Vector3 p)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", p.x, p.y);
	}

	static void Show()
	{
		Console.WriteLine("-- " + Application.loadedLevelName + " --");
		Camera view = Camera.main;
		foreach (GameObject g in Engine.Objects)
		{
			UILabel label = g.GetComponent<UILabel>();
			UIPopupList list = g.GetComponent<UIPopupList>();
			UISlider slider = g.GetComponent<UISlider>();
			if (label != null && label.alpha > 0 && label.text.Length > 0 && OnScreen(g))
			{
				Console.WriteLine("\"" + label.text + "\"");
			}
			if (Touchable(g))
			{
				Console.WriteLine("[" + g.name + "]");
			}
			if (list != null && OnScreen(g))
			{
				Console.WriteLine(g.name + ": " + list.selection);
			}
			if (slider != null && OnScreen(g))
			{
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1:F2} at {2}", g.name.Replace("(Clone)", ""), slider.sliderValue, At(g.transform.position * 160)));
			}
			if (g.GetComponent<UISprite>() != null && OnScreen(g))
			{
				Console.WriteLine("* " + g.name);
			}
			// With no main camera, d is zero but view is null, so no world object is listed.
			Vector3 p = g.transform.position, d = p - (view ? view.transform.position : p);
			string what = g.tag == "Player" ? "chopper " + g.GetComponent<exSpriteAnimation>().playing : g.tag == "Ship" ? "ship" : g.tag == "Coin" ? "coin" : g.GetComponent<Person>() ? "person" : g.GetComponent<SavedPerson>() ? "saved person" : null;
			// The view is 1.5 times as wide as it is high, as 480 by 320 is: with orthographicSize
			// 5 that is 7.5 either side and 5 above and below.
			if (what != null && g.active && view && Math.Abs(d.x) <= view.orthographicSize * 1.5f && Math.Abs(d.y) <= view.orthographicSize)
			{
				Console.WriteLine(what + " at " + At(p));
			}
		}
	}
}
