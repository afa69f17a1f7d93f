// Stand-in for the NGUI user-interface plug-in: widgets hold their state (nothing is drawn),
// buttons pass a touch on as a message, popup lists report a new selection, and tweens
// move or scale their object over real time and report when they finish.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
	public float alpha = 1;
}

public class UISprite : MonoBehaviour
{
}

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1;
}

public class UIButton : MonoBehaviour
{
	// a disabled button takes no touch
	public bool isEnabled = true;
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	/// <summary>
	/// A null target sends nothing here, unlike NGUI, which then sends to the button's own object.
	/// </summary>
	void OnClick()
	{
		if (target != null && !string.IsNullOrEmpty(functionName))
		{
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName;
	string mSelection;

	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection != value)
			{
				mSelection = value;
				if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				{
					eventReceiver.SendMessage(functionName, mSelection, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 0.5f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	Direction mDirection = Direction.Forward;
	float mFactor;

	void Update()
	{
		mFactor += (int)mDirection * (duration > 0 ? Time.unscaledDeltaTime / duration : 1);
		bool finished = mDirection == Direction.Forward ? mFactor >= 1 : mFactor <= 0;
		if (finished)
		{
			mFactor = mDirection == Direction.Forward ? 1 : 0;
		}
		Sample(mFactor, finished);
		if (finished)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void Toggle()
	{
		// This only flips the direction; NGUI's Toggle also enables the tween.
		mDirection = mDirection == Direction.Forward ? Direction.Reverse : Direction.Forward;
	}

	protected static Vector3 Lerp(Vector3 from, Vector3 to, float factor, bool finished)
	{
		return finished ? (factor >= 1 ? to : from) : from + (to - from) * factor;
	}

	protected abstract void Sample(float factor, bool finished);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void Sample(float factor, bool finished)
	{
		position = Lerp(from, to, factor, finished);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor, bool finished)
	{
		transform.localScale = Lerp(from, to, factor, finished);
	}
}
