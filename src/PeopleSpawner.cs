/*
 * Keeps a fixed pool of people in the water. Start creates maxPeople of them at random x positions
 * spaced away from the ship and from one another, and scales their drown time and save rate by
 * difficulty and upgrade levels. Each frame it drives every active Person through CustomUpdate and
 * CustomFixedUpdate. A person that drowns calls NeedRespawn, which moves it to a new spot,
 * deactivates it and queues it. Update later reactivates queued people one per timeToRespawn, but
 * sooner whenever fewer than minNumPeople would remain active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PeopleSpawner : MonoBehaviour {
	
	public GameObject peoplePrefab;
	public float startY;
	public float leftBound;
	public float rightBound;
	public int maxPeople;
	public Transform shipPosition;
	public float shipDistance;
	public float personDistance;
	public float[] drownTimes;
	private float drownTime;
	public float[] drownTimeMods;
	public float[] saveRates;
	private float saveRate;
	public float[] saveRateMods;
	private GameObject[] people;
	private Person[] peopleScripts;
	private Queue<GameObject> respawnQueue;
	public float timeToRespawn;
	public int minNumPeople;
	private float respawnTimer = 0.0f;
	
	// Use this for initialization
	void Start () 
	{
		people = new GameObject[maxPeople];
		peopleScripts = new Person[maxPeople];
		respawnQueue = new Queue<GameObject>();
		
		int difficulty = PlayerPrefs.GetInt("Difficulty", 0);
		
		float saveRateMod = 1.0f;
		float enduranceMod = 1.0f;
		
		GameObject staticThings = GameObject.Find ("Statics");
		if (staticThings)
		{
			Unlocks unlocks = staticThings.GetComponent<Unlocks>();
			
			// Upgrade levels index the modifier arrays, so each array needs an entry for every
			// level, including the maximum. Without Statics both modifiers stay 1.
			saveRateMod = saveRateMods[unlocks.GetUnlock(Unlocks.UNLOCKS.SAVETIME)];
			enduranceMod = drownTimeMods[unlocks.GetUnlock(Unlocks.UNLOCKS.ENDURANCE)];
		}
		
		// For example, saveRates[1] = 2 with a SAVETIME modifier of 1.5 gives a save rate of 3 on
		// Normal.
		saveRate = saveRates [difficulty] * saveRateMod;
		drownTime = drownTimes[difficulty] * enduranceMod; 
			
		for (int x = 0; x < maxPeople; ++x)
		{
			people[x] = (GameObject) Instantiate (peoplePrefab, 
													new Vector3 (Random.Range (leftBound, rightBound), startY, 0.0f),
			                                      Quaternion.identity);
												
			people[x].name = "Person";

			peopleScripts[x] = (Person) people[x].GetComponent(typeof(Person));
			// Init runs right after Instantiate, before the person's Start, which depends on the
			// values Init sets.
			peopleScripts[x].Init(x, this, drownTime, saveRate);
			
			
			
			bool regenPosition = true;
			
			Transform pTrans = people[x].transform;
			
			// Rerolls x until the spot is at least shipDistance from the ship and personDistance
			// from every person placed earlier. There is no attempt limit, so the bounds must
			// leave room for maxPeople such spots.
			while (regenPosition)
			{
				regenPosition = false;
				
				if (Mathf.Abs (pTrans.position.x - shipPosition.transform.position.x) < shipDistance)
				{
					regenPosition = true;
				}
				
				if (regenPosition)
				{
					pTrans.position = 
						new Vector3 (Random.Range (leftBound, rightBound), startY, 0.0f);		
				}
				
				else
				{
					for(int b = 0; b < x; ++b)
					{
						if (Mathf.Abs(pTrans.position.x - people[b].transform.position.x) < personDistance)
						{
							regenPosition = true;
							break;
						}
					}
					
					if (regenPosition)
					{
						pTrans.position = 
							new Vector3 (Random.Range (leftBound, rightBound), startY, 0.0f);		
					}
				}
			}
		}
	}
	
	void Update()
	{
		if (Time.timeScale == 0.0f)
		{
			return;
		}
		
		if (respawnQueue.Count > 0)
		{
			// Keeps at most maxPeople - minNumPeople people waiting. For example, with 10 and 6, a
			// fifth queued person is reactivated at once, so at least 6 stay in play.
			while (respawnQueue.Count > maxPeople - minNumPeople)
			{
				GameObject next = respawnQueue.Dequeue();
				
				next.SetActiveRecursively(true);
				
				Person pScript = next.GetComponent<Person>();
				pScript.TurnOnProgress();
			}
			
			respawnTimer += Time.deltaTime;
			
			// The timer only runs while someone is queued and is reset when the queue empties, so
			// each wait starts fresh.
			if (respawnTimer >= timeToRespawn)
			{
				respawnTimer = 0.0f;
				
				GameObject next = respawnQueue.Dequeue();
				
				next.SetActiveRecursively(true);
				
				Person pScript = next.GetComponent<Person>();
				pScript.TurnOnProgress();
			}
		}
		
		else
		{
			respawnTimer = 0.0f;
		}
		
		for (int x = 0; x < maxPeople; ++x)
		{
			if ((people[x]).active)
			{
				peopleScripts[x].CustomUpdate();
			}
		}
		
		
	}
	
	void FixedUpdate()
	{
		if (Time.timeScale == 0.0f)
		{
			return;
		}
		
		for (int x = 0; x < maxPeople; ++x)
		{
			if ((people[x]).active)
			{
				peopleScripts[x].CustomFixedUpdate();
			}
		}
	}
	
	public void NeedRespawn(int index)
	{
		bool regenPosition = true;
		
		Transform pTrans = people[index].transform;
		
		// Repositioning happens before the person is queued. The spacing loop also checks inactive
		// people, since they keep their positions while waiting.
		pTrans.position = new Vector3(Random.Range (leftBound, rightBound), startY, 0.0f);
		
		while (regenPosition)
		{
			regenPosition = false;
			
			if (Mathf.Abs (pTrans.position.x - shipPosition.transform.position.x) < shipDistance)
			{
				regenPosition = true;
			}
			
			if (regenPosition)
			{
				pTrans.position = 
					new Vector3 (Random.Range (leftBound, rightBound), startY, 0.0f);		
			}
			
			else
			{
				for(int x = 0; x < maxPeople; ++x)
				{
					if (x == index)
						continue;
					
					if (Mathf.Abs(pTrans.position.x - people[x].transform.position.x) < personDistance)
					{
						regenPosition = true;
						break;
					}
				}
				
				if (regenPosition)
				{
					pTrans.position = 
						new Vector3 (Random.Range (leftBound, rightBound), startY, 0.0f);		
				}
			}
		}
		
		// TurnOnProgress is called when Update dequeues this person, bringing back the bars that
		// Respawn hid.
		people[index].SetActiveRecursively(false);
		respawnQueue.Enqueue(people[index]);
	}
}
