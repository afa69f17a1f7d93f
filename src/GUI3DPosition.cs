/*
 * Pins a GUI object over a world target, recentering screen pixels on the screen middle; Init must
 * run first, and the object destroys itself once the target is gone.
 */
using UnityEngine;

public class GUI3DPosition : MonoBehaviour
{
	private Transform target;
	private Transform ourTransform;
	
	public float scale;
	
	public void Init (Transform targetTrans)
	{
		target = targetTrans;
		ourTransform = transform;
		
		// Relative to 480 pixels wide; e.g. 960 doubles the scale.
		ourTransform.localScale = Vector3.one * scale * (Screen.width / 480.0f);
		
		//Create position
		Vector3 pos = Camera.main.WorldToScreenPoint(target.position);
		pos.x -= Screen.width * 0.5f;
		pos.y -= Screen.height * 0.5f;
		
		ourTransform.localPosition = pos;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		if(target == null)
		{
			Destroy(gameObject);
			return;
		}
		
		//Create position
		Vector3 pos = Camera.main.WorldToScreenPoint(target.position);
		pos.x -= Screen.width * 0.5f;
		pos.y -= Screen.height * 0.5f;
		
		ourTransform.localPosition = pos;
	}
}
