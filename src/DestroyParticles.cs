	using UnityEngine;

public class DestroyParticles : MonoBehaviour
{

	public float destroyTime;
	
	private float timer;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Time.timeScale == 0)
			return;
		
		//Destroy when out of time
		timer += Time.deltaTime; 
		if(timer > destroyTime)
		{
			Destroy(gameObject);
			return;
		}
	}
}
