/*
 * Moves a saved figure in two tweened legs at constant moveSpeed. Init starts the leg to the first
 * point, and StageFinished, called when a leg ends, starts the leg to the second point at
 * behindBridgeZ, then destroys the object after it.
 */
using UnityEngine;

public class SavedPerson : MonoBehaviour
{
	public TweenPosition moveScript;
	public float moveSpeed;
	public float behindBridgeZ;

	private int stage = 0;
	Transform[] stages;
	Transform ourTransform;

	public void Init(Transform firstStage, Transform secondStage)
	{
		ourTransform = transform;

		stages = new Transform[2];
		stages[0] = firstStage;

		// This changes the passed Transform itself, not a copy.
		secondStage.position = new Vector3(secondStage.position.x, secondStage.position.y, behindBridgeZ);
		stages[1] = secondStage;

		moveScript.to = firstStage.position;
		moveScript.from = ourTransform.position;

		float distance = Vector3.Distance(firstStage.position, ourTransform.position);
		// Duration is distance over speed: 6 units at speed 3 gives 2 seconds.
		float time = distance / moveSpeed;
		moveScript.duration = time;
		moveScript.enabled = true;
	}

	public void StageFinished()
	{
		moveScript.enabled = false;
		if (stage == 0)
		{
			++stage;
			ourTransform.position = new Vector3(ourTransform.position.x, ourTransform.position.y, behindBridgeZ);
			// from and to are swapped here, and Toggle then reverses play, so the tween runs from
			// the current spot to stages[1].
			moveScript.to = ourTransform.position;
			moveScript.from = stages[1].position;

			float distance = Vector3.Distance(stages[1].position, ourTransform.position);
			float time = distance / moveSpeed;
			moveScript.duration = time;
			moveScript.Toggle();
			moveScript.enabled = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
