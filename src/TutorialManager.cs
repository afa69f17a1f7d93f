/*
 * Runs the tutorial as a chain of TutorialStage objects. Update ticks the current stage; when the
 * stage is done, it resets the chopper, exits that stage and enters the next, and loads MainMenu
 * after the last. PersonSaved, fed by TutorialShip, acts only on the SavePerson stage when the
 * person is on the Saver. Pausing uses one tween: PauseClicked plays it, and PauseWindowAnimation
 * reverses it and restores time once the window is back at its start.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	public TutorialStage[] stages;
	private int currentStage;
	public TweenPosition windowMoveScript;
	public GameObject pauseButton;
	public GameObject pauseWindow;
	public UILabel timeLabelScript;

	public Transform timeLabelAnchor;
	private bool updateTimeLabel;

	public Transform firstPoint;
	public Transform finalPoint;
	private Transform chopperTrans;

	public GameObject savedPersonPrefab;

	private bool paused;
	private bool tutorialDone;

	private float oldTimeScale = 1;

	// Use this for initialization
	void Start ()
	{
		chopperTrans = GameObject.Find("Player").transform;
		timeLabelScript.text = "+ 5 Seconds";
		timeLabelScript.alpha = 0;
		for (int i = 0; i < stages.Length; ++i)
		{
			stages[i].Init();
		}
		stages[currentStage].EnterStage();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (tutorialDone)
		{
			Time.timeScale = 1;
			Application.LoadLevel("MainMenu");
			return;
		}

		if (paused)
		{
			return;
		}

		// The stage updates before the done check, so a stage that finishes this frame advances in
		// the same frame.
		stages[currentStage].Update();

		if (stages[currentStage].IsDone())
		{
			chopperTrans.SendMessage("Reset");
			stages[currentStage].ExitStage();
			++currentStage;
			if (currentStage < stages.Length)
			{
				stages[currentStage].EnterStage();
			}
			else
			{
				tutorialDone = true;
			}
		}

		// Stages keep running while an instruction has set timeScale to 0; only the label fade
		// stops.
		if (Time.timeScale == 0)
		{
			return;
		}

		if (updateTimeLabel)
		{
			// Alpha falls at 2 per second, so from 1 the label fades out in half a second.
			timeLabelScript.alpha -= Time.deltaTime * 2;
			if (timeLabelScript.alpha <= 0)
			{
				timeLabelScript.alpha = 0;
				updateTimeLabel = false;
			}
		}
	}

	void FixedUpdate()
	{
		// After the last stage, currentStage equals stages.Length, and this guard stops an index
		// past the end.
		if (tutorialDone)
		{
			return;
		}

		stages[currentStage].FixedUpdate();
	}

	public void PersonSaved()
	{
		if (stages[currentStage].name == "SavePerson" && stages[currentStage].IsPersonSaved())
		{
			updateTimeLabel = true;
			timeLabelScript.alpha = 1;

			GameObject savedPersonObject = Instantiate(savedPersonPrefab) as GameObject;
			savedPersonObject.transform.position = new Vector3(chopperTrans.position.x, firstPoint.position.y, 0);
			SavedPerson savedPersonScript = savedPersonObject.GetComponent<SavedPerson>();
			savedPersonScript.Init(firstPoint, finalPoint);

			stages[currentStage].SendTrigger("NextInstruction");
		}
	}

	public void RestartStage()
	{
		stages[currentStage].ResetStage();
	}

	public void PauseClicked()
	{
		if (paused)
		{
			return;
		}

		windowMoveScript.enabled = true;
		pauseButton.SetActiveRecursively(false);
		paused = true;
		// The old scale is kept because a stage instruction may already have set it to 0.
		oldTimeScale = Time.timeScale;
		Time.timeScale = 0;
	}

	public void PauseWindowAnimation()
	{
		windowMoveScript.Toggle();
		windowMoveScript.enabled = false;
		// Reaching the from position means the window has slid back, so play resumes.
		if (windowMoveScript.position.y == windowMoveScript.from.y)
		{
			pauseButton.SetActiveRecursively(true);
			paused = false;
			Time.timeScale = oldTimeScale;
		}
	}

	public void ResumeClicked()
	{
		//animate the pause panel away
		if (!paused)
		{
			return;
		}

		windowMoveScript.enabled = true;
	}

	public void RetryClicked()
	{
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void MainMenuClicked()
	{
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}
}
