/*
 * Sways the water along x around its start. Update advances a timer only while unpaused, and
 * FixedUpdate sets x to startX plus sin(timer × moveSpeed) × moveAmount.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
	public float moveSpeed;
	public float moveAmount;
	private float startX;
	private Transform ourTransform;
	private float moveTimer;

	// Use this for initialization
	void Start ()
	{
		ourTransform = transform;
		startX = ourTransform.position.x;		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Time.timeScale == 0)
		{
			return;
		}
		moveTimer += Time.deltaTime;
	}

	void FixedUpdate()
	{
		ourTransform.position = new Vector3(startX + Mathf.Sin(moveTimer * moveSpeed) * moveAmount, ourTransform.position.y, ourTransform.position.z);
	}
}
