/*
 * Places the ship at a random x between the bounds, and gives its spawn point to the Player. It
 * creates a progress indicator under ProgressPanel and anchors AddTimeText to timeTextAnchor. It
 * then bobs the ship on a sine wave. Update drives the indicator only while the Player is at
 * capacity and hides it otherwise.
 */
using UnityEngine;

public class Ship : MonoBehaviour
{
	public float rightBounds;
	public float leftBounds;
	public Transform spawnPosition;
	public Transform timeTextAnchor;

	private Transform ourTransform;
	private Player playerScript;

	private GameObject panelParent;
	public GameObject indicatorPrefab;
	private GameObject ourIndicator;

	private Transform playerTrans;
	private Indicator indicatorScript;

	public float bobSpeedMod = 1;
	public float bobAmount;
	private float startY;

	void Awake()
	{
		ourTransform = transform;

		startY = ourTransform.position.y;

		//random spawn pos
		float randomX = Random.Range(leftBounds, rightBounds);
		ourTransform.position = new Vector3(randomX, ourTransform.position.y, ourTransform.position.z);

		//set up the player script
		playerTrans = GameObject.Find("Player").transform;
		playerScript = playerTrans.GetComponent<Player>();
		playerScript.SetSpawnPosition(spawnPosition);

		//set up panel
		panelParent = GameObject.Find("ProgressPanel");
		ourIndicator = Instantiate(indicatorPrefab) as GameObject;
		ourIndicator.transform.parent = panelParent.transform;
		ourIndicator.transform.localScale = Vector3.one;
		indicatorScript = ourIndicator.GetComponent<Indicator>();

		//Set up text
		GameObject addTimeTextObject = GameObject.Find("AddTimeText");
		GUI3DPosition addTimeTextScript = addTimeTextObject.GetComponent<GUI3DPosition>();
		addTimeTextScript.Init(timeTextAnchor);

		//set up bobbing
		float newY = startY + Mathf.Sin(Time.time * bobSpeedMod) * bobAmount;
		ourTransform.position = new Vector3(ourTransform.position.x, newY, ourTransform.position.z);
	}

	void Update()
	{
		if (Time.timeScale == 0)
		{
			return;
		}
		Vector3 shipPos = ourTransform.position;
		Vector3 playerPos = playerTrans.position;
		// Zeroing y makes the distance horizontal only.
		shipPos.y = 0;
		playerPos.y = 0;

		if (playerScript.IsAtCapacity())
		{
			// Squared distance: points 3 and 4 apart on x and z give 25.
			float distance = (shipPos - playerPos).sqrMagnitude;
			bool isRight = false;
			if (ourTransform.position.x > playerTrans.position.x)
			{
				isRight = true;
			}
			indicatorScript.CalculateHeightPercent(distance, isRight);
		}
		else
		{
			ourIndicator.SetActiveRecursively(false);
		}
	}

	void FixedUpdate()
	{
		if (Time.timeScale == 0)
		{
			return;
		}

		//set up bobbing
		float newY = startY + Mathf.Sin(Time.time * bobSpeedMod) * bobAmount;
		ourTransform.position = new Vector3(ourTransform.position.x, newY, ourTransform.position.z);
	}
}
