// Stand-in for the Unity engine's built-in components and services: PlayerPrefs (a plain text
// file), Physics, Rigidbody, box Colliders, audio (the speaker prints "sound: CLIP"), Camera, GUITexture.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".rescue", "prefs.txt");
		static Dictionary<string, string> values;

		public static string path
		{
			get { return file; }
			set
			{
				file = value;
				values = null;
			}
		}

		static Dictionary<string, string> Values()
		{
			if (values == null)
			{
				values = new Dictionary<string, string>();
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						string[] parts = line.Split('\t');
						values[parts[0]] = parts[1];
					}
				}
			}
			return values;
		}

		static void Set(string key, string value)
		{
			// Each set rewrites the whole file here; Unity keeps changes in memory and writes them
			// on PlayerPrefs.Save or on quit.
			Values()[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
			{
				lines.Add(pair.Key + "\t" + pair.Value);
			}
			File.WriteAllLines(file, lines);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString());
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return Values().TryGetValue(key, out string v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	// mass 1
	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public bool isKinematic;
		internal Vector3 force;

		public void AddForce(Vector3 f)
		{
			force = force + f;
		}
	}

	// A box of the given size around its transform's position; rotation is ignored.
	public sealed class Collider : Component
	{
		public Vector3 size = Vector3.one;
		public bool isTrigger;
	}

	public sealed class Collision
	{
		public Transform transform;
	}

	public sealed class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			if (AudioListener.volume > 0)
			{
				Console.WriteLine("sound: " + clip.name);
			}
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.Objects)
				{
					if (g.active && g.tag == "MainCamera" && g.GetComponent<Camera>() != null)
					{
						return g.GetComponent<Camera>();
					}
				}
				return null;
			}
		}

		// Orthographic: the camera's height is twice orthographicSize.
		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			// The camera's rect and rotation are ignored here; Unity maps points through both.
			Vector3 d = point - transform.position;
			float unit = Screen.height / (2 * orthographicSize);
			return new Vector3(Screen.width * 0.5f + d.x * unit, Screen.height * 0.5f + d.y * unit, d.z);
		}
	}

	public sealed class GUITexture : Behaviour
	{
		public Color color;
	}
}
