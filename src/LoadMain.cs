using UnityEngine;

public class LoadMain : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Application.LoadLevel("MainMenu");
	}
}
