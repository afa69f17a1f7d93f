using UnityEngine;

public class Indicator : MonoBehaviour
{
	//Private values
	private float heightPercent;
	private bool isRight;
	
	//Public inspector set ones
	public float maxDistanceToDisable;
	public float maxDistanceToPlayer;
	public float minDistanceToPlayer;
	public float rightXPosition;
	public float leftXPosition;
	public float minYPosition;
	public float maxYPosition;
	
	//Transform 
	private Transform ourTransform;
	
	// Use this for initialization
	void Start ()
	{
		ourTransform = transform;
		float scale = Screen.width / 480.0f;
		rightXPosition *= scale;
		leftXPosition *= scale;
		minYPosition *= scale;
		maxYPosition *= scale;
		
		maxDistanceToDisable = (maxDistanceToPlayer + maxDistanceToDisable) * (maxDistanceToPlayer + maxDistanceToDisable);
		maxDistanceToPlayer *= maxDistanceToPlayer;
		minDistanceToPlayer *= minDistanceToPlayer;
		
		gameObject.SetActiveRecursively(false);
	}
	
	//Funtion called by the spawner to calculate pos of the indicator or not
	public void CalculateHeightPercent(float distance, bool isOnRight)
	{
		isRight = isOnRight;
		
		if(distance > maxDistanceToPlayer)
		{
			heightPercent = 1.0f;
			
			//If distance is also greater than max distance then remove
			if(distance > maxDistanceToDisable)
			{
				gameObject.SetActiveRecursively(false);
				return;
			}
			else
			{
				distance = maxDistanceToPlayer; 
			}
		}
		else //Check if close enough to player and remove
		{
			if(distance < minDistanceToPlayer)
			{
				gameObject.SetActiveRecursively(false);
				return;
			}
			else //Work out position
			{
				heightPercent = (distance / maxDistanceToPlayer);
			}
		}
		
		Vector3 pos = Vector3.zero;
		
		//Set the x depending on the side
		if(isRight)
		{
			pos.x = rightXPosition;
		}
		else
		{
			pos.x = leftXPosition;
		}
		//Set the Y last
		pos.y = minYPosition + heightPercent * (maxYPosition - minYPosition);
		
		ourTransform.position = new Vector3(pos.x / (Screen.height * 0.5f), 
		                                    pos.y / (Screen.height * 0.5f), 0);
		
		//Turn back on
		gameObject.SetActiveRecursively(true);
	}
}
