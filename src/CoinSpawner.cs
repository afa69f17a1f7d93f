/*
 * Every spawnTime seconds of unpaused play, removes the previous coin group and, with chance
 * spawnChance, spawns a random group prefab at a random point between the bound corners, so at
 * most one group exists at once.
 */
using UnityEngine;

public class CoinSpawner : MonoBehaviour
{
	public GameObject[] coinGroupPrefabs;
	public float spawnTime;
	public float spawnChance;
	public Vector3 topLeftBounds;
	public Vector3 bottomRightBounds;
	
	private float spawnTimer;
	private GameObject lastGroup;
	
	// Use this for initialization
	void Start ()
	{
		// Starting full makes the first roll happen on the first unpaused frame.
		spawnTimer = spawnTime; 
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Time.timeScale == 0)
			return;
		
		//Check time to spawn
		spawnTimer += Time.deltaTime;
		if(spawnTimer >= spawnTime)
		{
			if(lastGroup != null)
			{
				Destroy(lastGroup);
				lastGroup = null;
			}
			
			//Chance to spawn
			if(Random.Range(0.0f, 1.0f) <= spawnChance)
			{
				//Random position 
				lastGroup = (GameObject)Instantiate(coinGroupPrefabs[Random.Range(0, coinGroupPrefabs.Length)],
				        new Vector3(Random.Range(topLeftBounds.x, bottomRightBounds.x), 
				                    Random.Range(bottomRightBounds.y, topLeftBounds.y), 
				                    0), Quaternion.identity);
			}
			
			spawnTimer = 0;
		}	
	}
}
