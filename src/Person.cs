/*
 * Simulates one person in the water. Its air counts down, it sinks and bobs, and it fills back up
 * while inside a trigger tagged Saver until it is rescued. Init must run before Start; it creates
 * the person's progress bar and off-screen indicator under the ProgressPanel object and finds the
 * Player. PeopleSpawner calls CustomUpdate and CustomFixedUpdate each frame for active people.
 * When the air runs out, Respawn resets the person and hands it back to the spawner. Without a
 * spawner it restarts the tutorial stage through TutorialManager.
 */
using UnityEngine;

public class Person : MonoBehaviour {
	
	private GameObject panelParent;
	public GameObject progressPrefab;
	public GameObject indicatorPrefab;
	
	private Transform ourTransform;
	
	private int myIndex;
	private PeopleSpawner spawnerScript;
	private UISlider progressScript;
	private UISlider indicatorProgressScript;
	private GameObject ourProgress;
	private GameObject ourIndicator;
	private Transform playerTrans;
	private Player playerScript;
	public Transform progressAttach;
	private Indicator indicatorScript;
	private float saveRate;
	private bool isInSaver = false;
	private bool saved = false;
	private Transform saverTrans;
	/// <summary>
	/// Remaining air in seconds. drownTimer / drownTime gives the fill of both sliders: 1 is full
	/// and 0 means drowned.
	/// </summary>
	private float drownTimer;
	private float drownTime;
	public GameObject ourRender;
	public float sinkOffset;
	private float currentY;
	public float bobAmount;
	private float startY;
	public float bobSpeedMod = 1.0f;
	private float bobTimer = 0;
	
	public void Init(int index, PeopleSpawner spawner, float timeDrown, float rateSave, bool startZero = false)
	{
		myIndex = index;
		spawnerScript = spawner;
		drownTime = timeDrown;
		saveRate = rateSave;
		
		if (!startZero)
		{
			// A random start staggers when people drown. startZero instead starts at half; for
			// example, a drownTime of 20 gives 10.
			drownTimer = Random.Range (0.0f, drownTime);
		}
		
		else
		{
			drownTimer = drownTime * 0.5f;
		}
		
		ourTransform = transform;
		
		startY = ourTransform.position.y;
		
		// A random phase keeps people from bobbing in step.
		bobTimer = Random.Range (0.0f, 40.0f);
		panelParent = GameObject.Find("ProgressPanel");
		ourProgress = (GameObject) Instantiate (progressPrefab);
		GUI3DPosition guiScript = ourProgress.GetComponent<GUI3DPosition>();
		ourProgress.transform.parent = panelParent.transform;
		guiScript.Init (progressAttach);
		progressScript = ourProgress.GetComponent<UISlider>();
		
		playerTrans = GameObject.Find("Player").transform;
		playerScript = (Player) playerTrans.GetComponent(typeof(Player));
		ourIndicator = (GameObject) Instantiate (indicatorPrefab);
		
		ourIndicator.transform.parent = panelParent.transform;
		ourIndicator.transform.localScale = Vector3.one;
		indicatorProgressScript = (UISlider) ourIndicator.GetComponentInChildren(typeof(UISlider));
		
		indicatorScript = (Indicator) ourIndicator.GetComponent(typeof(Indicator));
	}
	
	// Use this for initialization
	void Start () {
		
		float currPercent = drownTimer / drownTime;
		progressScript.sliderValue = currPercent;
		indicatorProgressScript.sliderValue = currPercent;
		
		// Sinks as air drops. For example, with sinkOffset 2 and 25% air, the person sits 1.5
		// below startY.
		currentY = startY - (sinkOffset * (1.0f - currPercent));
		
		ourTransform.position = new Vector3 (ourTransform.position.x, currentY + Mathf.Sin (bobTimer * bobSpeedMod) * bobAmount, ourTransform.position.z);
	}
	
	void Respawn(bool wasSaved = true)
	{
		// With no spawner, a saved person whose wasSaved is true is destroyed. Otherwise the
		// tutorial stage restarts, and the reset below still runs.
		if (spawnerScript == null)
		{
			if (saved)
			{
				if (wasSaved)
				{
					Destroy (this.gameObject);
					return;
				}
				
				GameObject tut = GameObject.Find ("TutorialManager");
			
				TutorialManager man = (TutorialManager) tut.GetComponent (typeof(TutorialManager));
			
				man.RestartStage();	
			}
			
			else
			{
				GameObject tut = GameObject.Find ("TutorialManager");
				
				TutorialManager man = (TutorialManager) tut.GetComponent (typeof(TutorialManager));
				
				man.RestartStage();	
			}
		}
		
		saved = false;
		
		isInSaver = false;
		
		// Refills air, so a reactivated person starts at full.
		drownTimer = drownTime;
		
		ourProgress.SetActiveRecursively(false);
		
		ourIndicator.SetActiveRecursively(false);
		
		ourRender.SetActiveRecursively(true);
		
		// Unparenting lets a person who was attached to a saver move freely again.
		ourTransform.parent = null;
		
		if (spawnerScript)
		{
			spawnerScript.NeedRespawn(myIndex);
		}
		
	}
	
	private void Saved()
	{
		saved = true;
		
		isInSaver = false;
		
		ourTransform.position = saverTrans.position;
		// Parenting to the saver makes the person follow it. CustomFixedUpdate stops setting the
		// position once saved, so it doesn't fight the parent.
		ourTransform.parent = saverTrans;
		ourIndicator.SetActiveRecursively(false);
		
		ourProgress.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	public void CustomUpdate () 
	{
		bobTimer += Time.deltaTime;
		
		Vector3 myPos = ourTransform.position;
		
		Vector3 playerPos = playerTrans.position;
		
		// Flattening y gives a horizontal distance. The squared distance is passed along without a
		// square root.
		myPos.y = 0.0f;
		playerPos.y = 0.0f;
		
		if (!playerScript.IsAtCapacity())
		{
			float distance = (myPos - playerPos).sqrMagnitude;
		
			bool isRight = false;
			
			if (ourTransform.position.x > playerTrans.position.x)
			{
				isRight = true;
			}
		
			indicatorScript.CalculateHeightPercent(distance, isRight);
		}
		
		else
		{
			// Once the player is at capacity, the indicator is hidden. It only reappears through
			// TurnOnProgress.
			ourIndicator.SetActiveRecursively(false);
		}
		
		
		if (isInSaver)
		{
			// Air refills at saveRate per second. For example, with drownTime 10, drownTimer 4 and
			// saveRate 2, rescue takes 3 seconds.
			drownTimer += saveRate * Time.deltaTime;
			
			float currPercent = drownTimer / drownTime;
			
			progressScript.sliderValue = currPercent;
			indicatorProgressScript.sliderValue = currPercent;
			
			currentY = startY - (sinkOffset * (1.0f - currPercent));
			
			if (drownTimer >= drownTime)
			{
				Saved ();
			}
		}
		
		else if (!saved)
		{
			drownTimer -= Time.deltaTime;
			
			float currPercent = drownTimer / drownTime;
			
			progressScript.sliderValue = currPercent;
			indicatorProgressScript.sliderValue = currPercent;
			
			currentY = startY - (sinkOffset * (1.0f - currPercent));
			
			// Reaching zero calls Respawn with its default wasSaved of true.
			if (drownTimer <= 0.0f)
			{
				Respawn();
			}
		}		
	}
	
	public void CustomFixedUpdate()
	{
		if (!saved)
			ourTransform.position = new Vector3 (ourTransform.position.x, currentY + Mathf.Sin (bobTimer * bobSpeedMod) * bobAmount, ourTransform.position.z);
	}
	
	public void OnChopper()
	{
		ourRender.SetActiveRecursively(false);
	}
	
	public void TurnOnProgress()
	{
		ourProgress.SetActiveRecursively(true);
		ourIndicator.SetActiveRecursively(true);
	}
	
	
	void OnTriggerEnter(Collider other)
	{
		if (saved) return;
		
		if (other.tag == "Saver")
		{
			saverTrans = other.transform;
			
			isInSaver = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (saved) return;
		
		// The saverTrans check ignores an exit that wasn't preceded by an enter.
		if (other.tag == "Saver" &&
			saverTrans != null)
		{
			saverTrans = null;
			
			isInSaver = false;
		}
	}
}
