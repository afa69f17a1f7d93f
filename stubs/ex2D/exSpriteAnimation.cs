// Stand-in for the ex2D sprite plug-in's animation player: nothing is drawn; it keeps the
// name of the clip that plays.
using UnityEngine;

public class exSpriteAnimation : MonoBehaviour
{
	public string playing = string.Empty;

	public void Play(string name)
	{
		playing = name;
	}
}
