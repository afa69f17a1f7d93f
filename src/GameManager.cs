/*
 * Runs one timed rescue round. Awake freezes time, Update plays a countdown and then unfreezes,
 * and after that it counts the time limit down while each saved person adds score and bonus
 * seconds. The difficulty from PlayerPrefs indexes gameTimes, timeUpgrades, highscoreIDs and the
 * high score key. When time runs out, GameOver freezes time, banks coins through the persistent
 * Statics object, checks achievements and saves or reports a new high score. Pause, resume and
 * game over run through UI callbacks that tween windows and save and restore the time scale.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public float[] gameTimes;
	private int currentScore;
	private float gameTimer;
	
	public float[] timeUpgrades;
	private float timeUpgrade;
	
	public float[] stabilityMods;
	
	private Achievements achievementsScript;
	
	private int coinsCollected;
	public int coinsPerPerson;
	
	private float countdownTimer = 4.0f;
	public UILabel countdownText;
	private bool countingDown = true;
	
	public Transform firstPoint;
	public Transform finalPoint;
	private Transform chopperTrans;
	
	public GameObject savedPersonPrefab;
	
	public UILabel timerText;
	public UILabel scoreText;
	
	public TweenPosition windowMoveScript;
	public GameObject pauseButton;
	public GameObject pauseWindow;
	
	public UILabel timeLabelScript;
	public Transform timeLabelAnchor;
	private bool updateTimeLabel;
	
	public TweenPosition gameOverMove;
	public UILabel highScoreText;
	public UILabel currentScoreText;
	public UILabel coinsEarnedText;
	
	private bool isGameOver;
	private bool paused;
	private float oldTimeScale = 1.0f;
	
	//0 - Easy, 1 - Medium, 2 - Hard
	public string[] highscoreIDs;
	
	//Audio
	public AudioClip savePersonClip;
	public AudioClip countDownClip;
	public AudioClip gameOverClip;
	public AudioClip highScoreClip;
	
	private int lastSecond;
	/// <summary>
	/// Read once when the class loads, so the scaling in Start never compounds across reloads;
	/// OnDestroy puts it back.
	/// </summary>
	private static readonly Vector3 baseGravity = Physics.gravity;
	// Use this for initialization
	void Start ()
	{
		//Set up game
		int diff = PlayerPrefs.GetInt("Difficulty", 0);
		gameTimer = gameTimes[diff];
		
		//Get upgrades for this game
		timeUpgrade = timeUpgrades[diff];
		
		scoreText.text = "Rescued: 0";
		
		// E.g. 125 seconds gives 2 and 5, shown as 2:05 by the padded branch.
		int min = (int)gameTimer / 60;
		int sec = (int)gameTimer % 60;
		
		if(sec > 9)
		{
			timerText.text = "Time Left: " + min.ToString() + ":" + sec.ToString();
		}
		else
		{
			timerText.text = "Time Left: " + min.ToString() + ":0" + sec.ToString();
		}
		
		chopperTrans = GameObject.Find("Player").transform;
		
		//Get any achievements and stability mods
		float stability = 1.0f;
		GameObject stat = GameObject.Find("Statics");
		if(stat)
		{
			Unlocks unlocks = stat.GetComponent<Unlocks>();
			achievementsScript = stat.GetComponent<Achievements>();
			
			// The stability unlock level picks a factor that scales gravity and the player's lift
			// by the same amount.
			stability = stabilityMods[unlocks.GetUnlock(Unlocks.UNLOCKS.STABILITY)];
		}
		
		//Adjust gravity
		Physics.gravity = baseGravity * stability;
		Player player = chopperTrans.GetComponent<Player>();
		player.upForce *= stability;
		
		timeLabelScript.text = "+ " + timeUpgrade + " Seconds";
		timeLabelScript.alpha = 0;
	}
	
	/// <summary>
	/// Awake runs before Start, so the scene opens frozen until the countdown reaches GO.
	/// </summary>
	void Awake()
	{
		Time.timeScale = 0;
	}
	
	void OnDestroy()
	{
		Physics.gravity = baseGravity;
	}
	
	void OnApplicationPause(bool focus)
	{ 
		if(!focus)
		{
			PauseClicked();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!paused && countingDown)
		{
			// Time.deltaTime is zero while timeScale is 0, so a fixed step each frame drives the
			// countdown instead.
			countdownTimer -= Time.fixedDeltaTime * 1.5f;
			if(countdownTimer > 1)
			{
				// Truncation shows 3, 2, 1; e.g. 3.7 shows 3.
				countdownText.text = ((int)countdownTimer).ToString();
				return;
			}
			else if(Time.timeScale != 1 && countdownTimer >= 0)
			{
				countdownText.text = "GO!";
				// Unfreezing here lets the round timer below start on this same frame.
				Time.timeScale = 1;
			}
			else if(countdownTimer <= 0)
			{
				countdownText.text = string.Empty;
				countingDown = false;
			}
		}
		
		//Game end check
		if(isGameOver || paused)
			return;
		
		//Difficult Timer
		gameTimer -= Time.deltaTime;
		
		int minutes = (int)gameTimer / 60;
		int seconds = (int)gameTimer % 60;
		
		if(seconds < 10)
		{
			timerText.text = "Time Left: " + minutes.ToString() + ":0" + seconds.ToString();
		}
		else
		{
			timerText.text = "Time Left: " + minutes.ToString() + ":" + seconds.ToString();
		}
		
		// Each tick sounds once, when the shown second changes to 3, 2 or 1 compared with the
		// previous frame's lastSecond.
		if(minutes == 0 && seconds == 3 && lastSecond == 4)
		{
			audio.PlayOneShot(countDownClip);
		}
		else if(minutes == 0 && seconds == 2 && lastSecond == 3)
		{
			audio.PlayOneShot(countDownClip);
		}
		else if(minutes == 0 && seconds == 1 && lastSecond == 2)
		{
			audio.PlayOneShot(countDownClip);
		}
		
		lastSecond = seconds;
		
		// Truncation gives 0:00 with up to a second still left, so the round ends as the display
		// reaches zero.
		if(minutes <= 0 && seconds <= 0)
		{
			GameOver();
			timerText.text = "Time Left: 0:00";
		}

		if(updateTimeLabel)
		{
			// Fades the bonus label from full to nothing over half a second of scaled time.
			timeLabelScript.alpha -= Time.deltaTime * 2.0f;
			if(timeLabelScript.alpha <= 0.0f)
			{
				timeLabelScript.alpha = 0.0f;
				updateTimeLabel = false;
			} 
		}
	}
	
	void GameOver()
	{
		isGameOver = true;
		Time.timeScale = 0;

		int diff = PlayerPrefs.GetInt("Difficulty",0);
		// Kept per difficulty under keys such as HighScore0 and HighScore1.
		int highscore = PlayerPrefs.GetInt("HighScore" + diff.ToString(), 0);

		//Get Coins
		coinsCollected += currentScore * coinsPerPerson;

		// E.g. 3 pickups plus 10 rescues at 5 coins each gives 53.
		coinsEarnedText.text = "Coins Earned: " + coinsCollected;
		
		GameObject stat = GameObject.Find("Statics");
		if(stat)
		{
			Unlocks unlocks = stat.GetComponent<Unlocks>();
			unlocks.AddCoins(coinsCollected);

			if(currentScore >= 50)
			{
				achievementsScript.GotAchievement(Achievements.ACHIEVEMENTS.GREATSCORE);
			}
		}
		
		if(currentScore > highscore)
		{
			audio.PlayOneShot(highScoreClip);
			currentScoreText.text = "New High Score!";
			PlayerPrefs.SetInt("HighScore" + diff.ToString(), currentScore);
			highscore = currentScore;

			if(GameCenterBinding.isGameCenterAvailable())
			{
				GameCenterBinding.reportScore(highscore,highscoreIDs[diff]);
			}
		}
		else
		{
			audio.PlayOneShot(gameOverClip);
			currentScoreText.text = "Last: " + currentScore;
		}
		
		highScoreText.text = "High Score: " + highscore;
		gameOverMove.enabled = true;
	}
	
	//Called by UI Buttons
	public void PauseClicked()
	{
		if(paused || isGameOver)
			return;
		
		windowMoveScript.enabled = true;
		pauseButton.SetActiveRecursively(false);
		paused = true;
		
		// Saved so that resuming restores it, including 0 if the pause came during the frozen
		// countdown.
		oldTimeScale = Time.timeScale;
		Time.timeScale = 0;
	}
	
	//When the window animation is complete on pause
	public void PauseWindowAnimation() 
	{
		//move back
		windowMoveScript.Toggle();
		windowMoveScript.enabled = false;
		// A closed window sits at the tween's from position, so arriving there means resume has
		// finished and play restarts; arriving at the open position leaves the game paused.
		if(windowMoveScript.position.y == windowMoveScript.from.y)
		{
			pauseButton.SetActiveRecursively(true);
			paused = false;	
			
			Time.timeScale = oldTimeScale;
		}
	}
	
	//Called by NGUI
	public void GameOverAnimation()
	{
		windowMoveScript.Toggle();
		windowMoveScript.enabled = false;
	}
	
	public void ResumeClicked()
	{
		if(!paused)
			return;
		
		// Only starts the tween; PauseWindowAnimation unpauses once it ends.
		windowMoveScript.enabled = true;
	}
	
	public void RetryClicked()
	{
		// Time scale lasts across scene loads, so it is reset here from a possible 0.
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void MainMenuClicked()
	{
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}
	
	public void PersonSaved()
	{
		if(isGameOver)
			return;
		
		currentScore++;
		
		audio.PlayOneShot(savePersonClip);
		
		// Checked before the bonus is added, so it rewards a rescue made with under two seconds
		// left.
		if(achievementsScript && gameTimer < 2.0f)
		{
			achievementsScript.GotAchievement(Achievements.ACHIEVEMENTS.LASTSECOND);
		}
		
		//Add upgrade time
		gameTimer += timeUpgrade;
		
		if(achievementsScript)
		{
			int diff = PlayerPrefs.GetInt("Difficulty", 0);
			float normal = gameTimes[diff];
			
			// Earned once the time remaining goes above the difficulty's starting limit.
			if(normal < gameTimer)
			{
				achievementsScript.GotAchievement(Achievements.ACHIEVEMENTS.TIMETRAVEL);
			}
		}
		
		scoreText.text = "Rescued: " + currentScore.ToString();
		
		updateTimeLabel = true;
		timeLabelScript.alpha = 1.0f;

		//Spawn somebody
		GameObject tempObj = (GameObject)Instantiate(savedPersonPrefab);
		// Appears at the chopper's x and firstPoint's height, then receives both path points.
		tempObj.transform.position = new Vector3(chopperTrans.position.x, firstPoint.position.y, 0);
		SavedPerson tempScript = tempObj.GetComponent<SavedPerson>();
		tempScript.Init(firstPoint, finalPoint);
	}
	
	public void GotCoin()
	{
		coinsCollected++;
	}
}
