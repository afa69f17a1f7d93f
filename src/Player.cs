/*
 * Flies the player chopper and runs its rescue cycle. CheckInput turns mouse, A/D and tilt into
 * boost and rotation flags, which FixedUpdate applies as thrust and a clamped z-rotation.
 * FixedUpdate also runs the rope. When the saver gains a child beyond those counted, the rope
 * retracts and that person is attached; it lowers again while below capacity and outside the ship
 * zone. Inside a ShipSaver trigger, Update hands people over one per saveTime. Start reads
 * spawnPosition, so SetSpawnPosition must run before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
	public float upForce;
	public float rotationSpeed;
	public float maxRotation;
	public float turnAroundSpeed;
	public exSpriteAnimation animScript;

	private bool isBoosting;
	private bool isRight = true;
	private bool rotateCounter;
	private bool rotateClockwise;

	/// <summary>
	/// Tilt angle as a fraction of maxRotation: accelerometer y doubled, or 0 inside the dead zone.
	/// </summary>
	private float curZRotation;
	public float deadZone;
	public float minZDifferance;

	private Rigidbody ourRigid;
	private Transform ourTransform;
	private Transform spawnPosition;

	private bool exprode = false;

	public Transform ropeBindPosition;
	public Transform rope;
	public GameObject ropeRender;
	public GameObject saverRender;
	public float turnOffRopeY;
	public float retractSpeed;
	public float retractOffset;
	/// <summary>
	/// Upward rope offset above the bind point: 0 is fully lowered, and retractOffset or more is
	/// fully retracted.
	/// </summary>
	private float ropeCurrentY;
	private bool isRetracted;
	private bool playSoundRope = true;

	public Transform saver;
	private List<Transform> attachedPeople;
	/// <summary>
	/// People hooked and retracted but not yet handed to the ship; compared with numOfPeopleAllowed
	/// for capacity.
	/// </summary>
	private int numOfPeople;
	private int numOfPeopleAllowed;
	public int[] numOfPeopleLevels;
	private bool inShipSaver;
	private float saveTimer;
	private float saveTime;
	public float[] saveTimes;
	/// <summary>
	/// Index in attachedPeople of the next person to hand over; entries before it are already
	/// saved.
	/// </summary>
	private int currentPerson;

	public AudioClip ropeClip;
	public AudioClip splashClip;
	public AudioClip coinClip;

	private GameManager managerScript;
	
	// Use this for initialization
	void Start ()
	{
		ourRigid = rigidbody;
		ourTransform = transform;

		attachedPeople = new List<Transform>();
		numOfPeopleAllowed = 1;
		
		GameObject staticsObject = GameObject.Find("Statics");
		if (staticsObject)
		{
			Unlocks unlocksScript = staticsObject.GetComponent<Unlocks>();
			// The CHOPPERCAP level indexes numOfPeopleLevels, so that array needs one entry per
			// level from 0 to the max. Without a Statics object, capacity stays 1.
			numOfPeopleAllowed = numOfPeopleLevels[unlocksScript.GetUnlock(Unlocks.UNLOCKS.CHOPPERCAP)];
		}

		ourTransform.position = spawnPosition.position;
		rope.position = ropeBindPosition.position;

		GameObject managerObject = GameObject.Find("GameManager");
		if (managerObject)
		{
			managerScript = managerObject.GetComponent<GameManager>();
		}

		int difficulty = PlayerPrefs.GetInt("Difficulty", 0);
		// The stored difficulty (default 0) indexes saveTimes directly.
		saveTime = saveTimes[difficulty];
		}
	
	// Update is called once per frame
	void Update ()
	{
		if (Time.timeScale == 0)
		{
			return;
		}

		// A Water hit only sets the flag, so the reset happens here on the next frame and skips
		// input for that frame.
		if (exprode)
		{
			Reset();
			return;
		}

		CheckInput();

		if (inShipSaver && attachedPeople.Count > 0)
		{
			// The timer runs only while inside the ship zone with someone attached, and any break
			// zeroes it. Each person needs a full unbroken saveTime; with saveTime 2 at 60 fps,
			// that is about 120 frames.
			saveTimer += Time.deltaTime;
			if (saveTimer > saveTime)
			{
				SavePerson();
				saveTimer = 0;
			}
		}
		else
		{
			saveTimer = 0;
		}

		rope.position = ropeBindPosition.position + Vector3.up * ropeCurrentY;
	}

	void FixedUpdate()
	{
		if (Time.timeScale == 0)
		{
			return;
		}

		if (!inShipSaver)
		{
			// On the Windows player or in the editor, A/D spin the chopper at rotationSpeed
			// degrees per second. Elsewhere, tilt sets the angle directly: curZRotation 0.5 with
			// maxRotation 30 gives 15 degrees.
			if (Application.platform == RuntimePlatform.WindowsPlayer || Application.isEditor)
			{
				if (rotateCounter || rotateClockwise)
				{
					int direction = -1;
					if (rotateCounter)
					{
						direction = 1;
					}
					ourTransform.Rotate(Vector3.forward * direction * rotationSpeed * Time.deltaTime);
					
				}
			}
			else
			{
				ourTransform.rotation = Quaternion.Euler(0, 0, maxRotation * curZRotation);
			}
		}
			
		Vector3 euler = ourTransform.eulerAngles;
		// eulerAngles.z reads 0–360, so a lean of -20 shows as 340. With maxRotation 30, z=50
		// clamps to 30, while z=80 or z=300 clamps to 330.
		if (euler.z > maxRotation && euler.z < maxRotation + 45)
		{
			ourTransform.eulerAngles = new Vector3(0, 0, maxRotation);
		}
		else if (euler.z < 360 - maxRotation && euler.z > maxRotation + 45)
		{
			ourTransform.eulerAngles = new Vector3(0, 0, 360 - maxRotation);
		} 

		if (isBoosting)
		{
			// Thrust follows the chopper's local up, so leaning turns part of the lift into
			// sideways force.
			ourRigid.AddForce(ourTransform.up * upForce);
		}

		// Facing flips only when speed passes turnAroundSpeed the other way, so slow drift never
		// flips it. Each flip mirrors the rope bind point's local x.
		if (!isRight)
		{
			if (ourRigid.velocity.x > turnAroundSpeed)
			{
				isRight = true;
				animScript.Play("Chopper");
				ropeBindPosition.localPosition = new Vector3(-ropeBindPosition.localPosition.x, ropeBindPosition.localPosition.y, ropeBindPosition.localPosition.z);
			}
		}
		else
		{
			if (ourRigid.velocity.x < -turnAroundSpeed)
			{
				isRight = false;
				animScript.Play("ChopperLeft");
				ropeBindPosition.localPosition = new Vector3(-ropeBindPosition.localPosition.x, ropeBindPosition.localPosition.y, ropeBindPosition.localPosition.z);
			}
		}
		
		// Retract phase: it starts once the saver holds more children than are counted.
		// playSoundRope lets the clip play once per phase.
		if (saver.childCount > 0 && !isRetracted && saver.childCount > numOfPeople)
		{
			if (playSoundRope)
			{
				audio.PlayOneShot(ropeClip);
				playSoundRope = false;
			}

			ropeCurrentY += retractSpeed * Time.deltaTime;

			if (ropeCurrentY > turnOffRopeY)
			{
				ropeRender.SetActiveRecursively(false);
			}

			if (ropeCurrentY >= retractOffset)
			{
				playSoundRope = true;
				isRetracted = true;
				// The child at index numOfPeople is taken as the newly hooked person.
				Transform person = saver.GetChild(numOfPeople);
				person.SendMessage("OnChopper");
				attachedPeople.Add(person);
				++numOfPeople;
				saverRender.SetActiveRecursively(false);
				saver.gameObject.active = false;
			}
		}

		// Lowering phase: a full chopper, or one inside the ship zone, keeps the rope up.
		if (!inShipSaver && numOfPeople < numOfPeopleAllowed && isRetracted)
		{
			if (playSoundRope)
			{
				audio.PlayOneShot(ropeClip);
				saverRender.SetActiveRecursively(true);
				playSoundRope = false;
			}

			saver.gameObject.active = true;

			ropeCurrentY -= retractSpeed * Time.deltaTime;

			if (ropeCurrentY <= turnOffRopeY)
			{
				ropeRender.SetActiveRecursively(true);
			}

			// Snapping to 0 ends the cycle, so the next hooked child can start a retract.
			if (ropeCurrentY <= 0.0f)
			{
				playSoundRope = true;
				ropeCurrentY = 0;
				isRetracted = false;
			}
		}
	}

	void Exprode()
	{
		exprode = true;

		audio.PlayOneShot(splashClip);
	}

	/// <summary>
	/// Returns to spawn with no motion and sends Respawn(false) to the hooked but uncounted child
	/// and to every attached person. It then clears the counts and restores the rope and saver.
	/// </summary>
	void Reset()
	{
		exprode = false;
		ourTransform.position = spawnPosition.position;
		ourTransform.rotation = Quaternion.identity;
		ourRigid.velocity = Vector3.zero;
		ourRigid.angularVelocity = Vector3.zero;
		isBoosting = false;

		if (saver.childCount > numOfPeople)
		{
			Transform toRespawn = saver.GetChild(numOfPeople);
			toRespawn.SendMessage("Respawn", false, SendMessageOptions.DontRequireReceiver);
		}

		for (int index = 0; index < attachedPeople.Count; ++index)
		{
			attachedPeople[index].SendMessage("Respawn", false, SendMessageOptions.DontRequireReceiver);
		}

		attachedPeople.Clear();
		numOfPeople = 0;
		isRetracted = false;
		ropeCurrentY = 0;
		rope.position = ropeBindPosition.position + Vector3.up * ropeCurrentY;
		ropeRender.SetActiveRecursively(true);
		saverRender.SetActiveRecursively(true);
		saver.gameObject.SetActiveRecursively(true);
		playSoundRope = true;
	}

	void SavePerson()
	{
		// Hands over attachedPeople[currentPerson] without shrinking the list; OnTriggerExit
		// removes handed-over entries. With two attached, the first call saves index 0 and
		// returns, and the second saves index 1, then clears everything.
		if (attachedPeople.Count > currentPerson)
		{
			attachedPeople[currentPerson].SendMessage("Respawn", true, SendMessageOptions.DontRequireReceiver);

			if (managerScript)
			{
				managerScript.PersonSaved();
			}

			++currentPerson;
			--numOfPeople;

			if (attachedPeople.Count > currentPerson)
			{
				return;
			}
		}
		
		attachedPeople.Clear();
		currentPerson = 0;
		numOfPeople = 0;
		saverRender.SetActiveRecursively(true);
	}

	public bool IsAtCapacity()
	{
		if (numOfPeople >= numOfPeopleAllowed)
		{
			return true;
		}

		return false;
	}

	void CheckInput()
	{
		if (Input.GetMouseButton(0))
        {
			isBoosting = true;
		}
		else
		{
			isBoosting = false;
		}

		rotateCounter = false;
		rotateClockwise = false;
		
		if (Input.GetKey(KeyCode.A))
		{
			rotateCounter = true;
		}
		else if (Input.GetKey(KeyCode.D))
		{
			rotateClockwise = true;
		}
		
		// Accelerometer y inside (-deadZone, deadZone) counts as level; otherwise it is doubled,
		// e.g. 0.3 becomes 0.6.
		if (Input.acceleration.y < deadZone && Input.acceleration.y > -deadZone)
		{
			curZRotation = 0;
		}
		else
		{
			curZRotation = Input.acceleration.y * 2;
		}
	}

	public void SetSpawnPosition(Transform newSpawnPosition)
	{
		spawnPosition = newSpawnPosition;
	}

	/// <summary>
	/// Zeroing angular velocity keeps impacts from spinning the chopper: on entering Wall or Ship,
	/// while touching Wall, and on any exit.
	/// </summary>
	void OnCollisionEnter(Collision other)
	{
		if (other.transform.tag == "Wall" ||
		    other.transform.tag == "Ship")
		{
			ourRigid.angularVelocity = Vector3.zero;
		}
	}

	void OnCollisionStay(Collision other)
	{
		if (other.transform.tag == "Wall")
		{
			ourRigid.angularVelocity = Vector3.zero;
		}
	}

	void OnCollisionExit(Collision other)
	{
		ourRigid.angularVelocity = Vector3.zero;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Water")
		{
			Exprode();
		}
		else if (other.tag == "ShipSaver")
		{
			inShipSaver = true;
		}
		else if (other.tag == "Coin")
		{
			other.gameObject.SendMessage("Destroyed");
			Destroy(other.gameObject);
			
			audio.PlayOneShot(coinClip);

			if (managerScript)
			{
				managerScript.GotCoin();
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "ShipSaver")
		{
			inShipSaver = false;
			saveTimer = 0;

			// Drops handed-over entries from the front, so the unsaved ones start at index 0
			// again. With three attached and one saved, one entry is removed and currentPerson
			// returns to 0.
			if (currentPerson > 0)
			{
				for (int i = 0; i < currentPerson; ++i)
				{
					attachedPeople.RemoveAt(0);
				}
				currentPerson = 0;
			}
		}
	}
}
