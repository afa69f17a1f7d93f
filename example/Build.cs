/*
 * Holds the helpers that the level builders pull in with using static. Each one makes or fits out
 * a single object and returns the piece the caller wires next. Label, Button and List add widgets;
 * Slide and Pop add tweens that start disabled in their from state; Box adds a collider and,
 * optionally, a tag.
 */
using UnityEngine;

// Small helpers that put the levels' objects together, as a scene file would.
public static class Build
{
	public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject g = new GameObject(name);
		// The parent is set before the position, so x and y become local offsets from the parent;
		// with no parent they are world coordinates.
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	// NGUI's root: a pixel of a 480 x 320 screen is 1/160 of a unit
	public static Transform UIRoot()
	{
		Transform root = Make("UI Root").transform;
		root.localScale = Vector3.one * (1 / 160.0f);
		return root;
	}

	public static UILabel Label(string name, Transform parent, float x, float y, string text = "")
	{
		UILabel label = Make(name, parent, x, y).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static UIButton Button(string name, Transform parent, float x, float y, GameObject target, string function)
	{
		GameObject g = Make(name, parent, x, y);
		UIButtonMessage message = g.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
		return g.AddComponent<UIButton>();
	}

	public static UIPopupList List(string name, Transform parent, float y, GameObject receiver, string function, params string[] items)
	{
		UIPopupList list = Make(name, parent, 0, y).AddComponent<UIPopupList>();
		list.items.AddRange(items);
		// items must hold at least one entry. The first entry is selected before eventReceiver is
		// set, so no change message is sent for it.
		list.selection = items[0];
		list.eventReceiver = receiver;
		list.functionName = function;
		return list;
	}

	static T Tween<T>(GameObject g, GameObject receiver, string callback) where T : UITweener, new()
	{
		T tween = g.AddComponent<T>();
		tween.enabled = false;
		tween.eventReceiver = receiver;
		tween.callWhenFinished = callback;
		return tween;
	}

	public static TweenPosition Slide(GameObject g, Vector3 from, Vector3 to, GameObject receiver, string callback)
	{
		TweenPosition tween = Tween<TweenPosition>(g, receiver, callback);
		tween.from = from;
		tween.to = to;
		// The object is moved to from immediately, so it shows its start state before the tween
		// ever runs.
		g.transform.localPosition = from;
		return tween;
	}

	// a window that grows from nothing
	public static TweenScale Pop(string name, Transform parent, GameObject receiver, string callback)
	{
		GameObject g = Make(name, parent);
		TweenScale tween = Tween<TweenScale>(g, receiver, callback);
		// Only from is set, so the window grows to whatever TweenScale's to holds by default.
		tween.from = Vector3.zero;
		g.transform.localScale = Vector3.zero;
		return tween;
	}

	public static Collider Box(GameObject g, float width, float height, bool trigger, string tag = null)
	{
		Collider box = g.AddComponent<Collider>();
		box.size = new Vector3(width, height, 1);
		box.isTrigger = trigger;
		// A null tag leaves the object's current tag unchanged.
		g.tag = tag ?? g.tag;
		return box;
	}

	public static AudioSource Speaker(GameObject g)
	{
		return g.AddComponent<AudioSource>();
	}
}
