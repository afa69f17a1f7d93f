/*
 * Fades the splash image in from alpha 0 at 0.166 per second. Once alpha passes 0.5, after about
 * three seconds, it loads the next scene.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
	public GUITexture splashImage;

	private Color alphaColor;
	private Color currentColor;

	// Use this for initialization
	void Start ()
	{
		alphaColor = new Color(0, 0, 0, 0.166f);
		currentColor = new Color(.5f, .5f, .5f, 0);
		splashImage.color = currentColor;
	}
	
	// Update is called once per frame
	void Update ()
	{
		currentColor += alphaColor * Time.deltaTime;
		if (currentColor.a > .5f)
		{
			Application.LoadLevel(Application.loadedLevel + 1);
		}

		splashImage.color = currentColor;
	}
}
