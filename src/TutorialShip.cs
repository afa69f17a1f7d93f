/*
 * While the Player is inside this trigger, it calls manager.PersonSaved each time saveTime seconds
 * add up. Leaving resets the timer, and timeScale 0 freezes it.
 */
using UnityEngine;

public class TutorialShip : MonoBehaviour
{
	private bool inShipSaver;
	private float saveTimer;
	public float saveTime;

	public TutorialManager manager;

	// Use this for initialization
	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Time.timeScale == 0)
		{
			return;
		}
		if (inShipSaver)
		{
			saveTimer += Time.deltaTime;
			if (saveTimer > saveTime)
			{
				manager.PersonSaved();
				saveTimer = 0;
			}
		}
		else
		{
			saveTimer = 0;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			inShipSaver = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			inShipSaver = false;
		}
	}
}
