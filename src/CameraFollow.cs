using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public Transform target;
	public float smoothTime;
	public float boundsRight;
	public float boundsLeft;
	
	Vector2 velocity;
	Transform ourTransform;
	
	// Use this for initialization
	void Start ()
	{
		ourTransform = transform;
		
		//Get to the point we want instantly (at start, camera needs to be there)
		ourTransform.position = new Vector3(target.position.x, 
		                                    ourTransform.position.y, 
		                                    ourTransform.position.z);
		
		//Clamp position to the camera centre
		if(ourTransform.position.x > boundsRight)
		{
			ourTransform.position = new Vector3(boundsRight, 
			                                    ourTransform.position.y, 
			                                    ourTransform.position.z);
		}
		else if(ourTransform.position.x < boundsLeft)
		{
			ourTransform.position = new Vector3(boundsLeft, 
			                                    ourTransform.position.y, 
			                                    ourTransform.position.z);
		}
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		if(ourTransform == null)
			ourTransform = transform; 
		
		ourTransform.position = new Vector3(
			Mathf.SmoothDamp(ourTransform.position.x, target.position.x, ref velocity.x, smoothTime),
			ourTransform.position.y, ourTransform.position.z);
		
		//Clamp position to the camera centre
		if(ourTransform.position.x > boundsRight)
		{
			ourTransform.position = new Vector3(boundsRight, 
			                                    ourTransform.position.y, 
			                                    ourTransform.position.z);
		}
		else if(ourTransform.position.x < boundsLeft)
		{
			ourTransform.position = new Vector3(boundsLeft, 
			                                    ourTransform.position.y, 
			                                    ourTransform.position.z);
		}
	}
}
