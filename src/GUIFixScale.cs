/*
 * Scales once at start by the inspector values times screen width over 480.
 */
using UnityEngine;

public class GUIFixScale : MonoBehaviour
{
	Transform ourTransform;
	public float scaleX;
	public float scaleY;
	
	// Use this for initialization
	void Start ()
	{
		ourTransform = transform;
		ourTransform.localScale = new Vector3(scaleX, scaleY, 0) * (Screen.width / 480.0f);
	}
}
