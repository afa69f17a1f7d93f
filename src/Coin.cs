using UnityEngine;

public class Coin : MonoBehaviour
{		
	public GameObject particleExplosion;
	
	//Called by the sprite class when destroyed
	void Destroyed()
	{
		//Spawn the explosion
		Instantiate(particleExplosion,transform.position,Quaternion.identity);
	}
}
