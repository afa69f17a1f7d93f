/*
 * StageInstructions holds the data for one step, and TutorialStage steps through an array of them.
 * EnterStage spawns stagePrefab, shows the first step's text and prefab, and sets timeScale to 0
 * or 1 from doesPause. A step advances by timer, by SendTrigger, or by checks tied to the stage
 * name. Going past the last step marks the stage done. ExitStage destroys what was spawned, and
 * ResetStage is exit followed by enter.
 */
using UnityEngine;

[System.Serializable]
public class StageInstructions
{
	public bool doesTime;
	public string instruction;
	public float duration;
	public string endTrigger;
	public bool doesPause;
	public GameObject instructionPrefab;
}

[System.Serializable]
public class TutorialStage
{
	public string name;
	public GameObject stagePrefab;
	private GameObject ourStage;

	private GameObject instructionObject;

	public UILabel stageInstructionText;
	public StageInstructions[] stageInstructions;
	private int currentInstruction;
	private float instructionTimer;

	private bool isDone;
	
	public void Init()
	{
	}

	public void ResetStage()
	{
		ExitStage();
		EnterStage();
	}

	public void EnterStage()
	{
		isDone = false;
		instructionTimer = 0;
		currentInstruction = 0;
		// Each stage needs at least one instruction.
		stageInstructionText.text = stageInstructions[currentInstruction].instruction;
		if (stagePrefab)
		{
			ourStage = Object.Instantiate(stagePrefab) as GameObject;
			if (name == "SavePersonIntro" || name == "SavePerson")
			{
				Person personScript = ourStage.GetComponent<Person>();
				personScript.Init(0, null, 60, 60, true);
			}
		}

		if (stageInstructions[currentInstruction].instructionPrefab)
		{
			instructionObject = Object.Instantiate(stageInstructions[currentInstruction].instructionPrefab) as GameObject;
		}
		if (stageInstructions[currentInstruction].doesPause)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}

	public void ExitStage()
	{
		if (ourStage)
		{
			Object.Destroy(ourStage);
			ourStage = null;
		}
		if (instructionObject)
		{
			Object.Destroy(instructionObject);
			instructionObject = null;
		}
	}

	public bool IsDone()
	{
		return isDone;
	}

	public bool IsPersonSaved()
	{
		// The person counts as saved once its stage object sits under a parent named Saver.
		if (ourStage && ourStage.transform.parent &&
		    ourStage.transform.parent.name == "Saver")
		{
			return true;
		}
		return false;
	}

	public void SendTrigger(string trigger)
	{
		// endTrigger is checked first, so an instruction whose endTrigger is NextInstruction ends
		// the stage.
		if (trigger == stageInstructions[currentInstruction].endTrigger)
		{
			isDone = true;
		}
		else if (trigger == "NextInstruction")
		{
			NextInstruction();
		}
	}

	public void Update()
	{
		if (isDone)
		{
			return;
		}
		if (stageInstructions[currentInstruction].doesTime)
		{
			// fixedDeltaTime is not scaled by timeScale, so this timer grows per frame even while
			// paused. At 0.02 it adds 0.03 per frame, so a duration of 3 takes 100 frames.
			instructionTimer += Time.fixedDeltaTime * 1.5f;
			if (instructionTimer >= stageInstructions[currentInstruction].duration)
			{
				NextInstruction();
			}
		}

		if (name == "CollectCoins" && currentInstruction == 2)
		{
			// On the third CollectCoins step, the step advances once every coin child of the stage
			// object is gone.
			if (ourStage.transform.childCount == 0)
			{
				NextInstruction();
			}
		}
		else if (name == "SavePersonIntro" || name == "SavePerson")
		{
			if (ourStage)
			{
				Person personScript = ourStage.GetComponent<Person>();
				personScript.CustomUpdate();
			}
		}
	}

	public void FixedUpdate()
	{
		if (name == "SavePersonIntro" || name == "SavePerson")
		{
			if (ourStage)
			{
				Person personScript = ourStage.GetComponent<Person>();
				personScript.CustomFixedUpdate();
			}
		}
	}

	void NextInstruction()
	{
		instructionTimer = 0;
		if (instructionObject)
		{
			Object.Destroy(instructionObject);
			instructionObject = null;
		}
		++currentInstruction;
		// Past the last step the stage is done, and the text keeps the final instruction.
		if (currentInstruction >= stageInstructions.Length)
		{
			isDone = true;
			return;
		}

		if (stageInstructions[currentInstruction].instructionPrefab)
		{
			instructionObject = Object.Instantiate(stageInstructions[currentInstruction].instructionPrefab) as GameObject;
		}

		stageInstructionText.text = stageInstructions[currentInstruction].instruction;

		if (stageInstructions[currentInstruction].doesPause)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}
}
