/*
 * Builds the Game and Tutorial levels on one shared sea scene. Sea makes the UI root, water,
 * walls, chopper, cameras and ship, plus the indicator, person and saved-person templates, and
 * returns them in a World; Game and Tutorial then wire those objects to their own manager.
 * PauseWindow adds the pause button and a window that slides in from above, and CoinGroup adds a
 * three-coin template; both levels use them. Each level calls Sea first because its manager is
 * handed objects that Sea returns. Children of the UI root are placed in pixels of a 480 x 320
 * screen, and everything else in world units.
 */
using UnityEngine;
using static Build;

// Levels 3 Game and 4 Tutorial: the sea, the ship, the chopper and their windows.
public static partial class Levels
{
	/// <summary>
	/// Carries what Sea builds to the level that called it; after Sea returns, Game and Tutorial
	/// only read its fields.
	/// </summary>
	sealed class World
	{
		public Transform ui;
		public Transform panel;
		public UILabel addTime;
		public GameObject player;
		public Ship ship;
		public GameObject shipSaver;
		public Transform firstPoint;
		public Transform finalPoint;
		public GameObject indicator;
		public GameObject person;
		public GameObject savedPerson;
	}

	// What both levels hold; Awake and Start find "Player", "ProgressPanel" and "AddTimeText" here.
	static World Sea()
	{
		World w = new World();
		w.ui = UIRoot();
		w.panel = Make("ProgressPanel", w.ui).transform;
		w.addTime = Label("AddTimeText", w.panel, 0, 0);
		w.addTime.gameObject.AddComponent<GUI3DPosition>().scale = 1;
		Make("Background", w.ui).AddComponent<GUIFixScale>().scaleX = 1;

		// The water's trigger is 80 by 2 around y -4.5, so it spans x -40 to 40 and y -5.5 to
		// -3.5. Its top at -3.5 is also the bottom of the ship's box (ship y -3 minus half of its
		// height of 1).
		Water water = Make("Water", null, 0, -4.5f).AddComponent<Water>();
		Box(water.gameObject, 80, 2, true, "Water");
		water.moveSpeed = 1;
		water.moveAmount = 0.5f;
		// The side walls are 1 wide and 30 high around y 5, so they reach from y -10 to 20. The
		// top wall is 52 wide around y 5.5, so its ends at x ±26 cover the side walls' outer edges
		// at ±25.5.
		Box(Make("WallLeft", null, -25, 5), 1, 30, false, "Wall");
		Box(Make("WallRight", null, 25, 5), 1, 30, false, "Wall");
		Box(Make("WallTop", null, 0, 5.5f), 52, 1, false, "Wall");

		w.player = Make("Player");
		// Program.Show finds the chopper by this "Player" tag and reads its exSpriteAnimation, so
		// both must stay on this object.
		Box(w.player, 1.2f, 0.6f, false, "Player");
		w.player.AddComponent<Rigidbody>().drag = 3;
		Speaker(w.player);
		Player player = w.player.AddComponent<Player>();
		player.upForce = 20;
		player.rotationSpeed = 90;
		player.maxRotation = 30;
		player.turnAroundSpeed = 0.5f;
		player.animScript = w.player.AddComponent<exSpriteAnimation>();
		player.animScript.Play("Chopper");
		player.deadZone = 0.05f;
		// RopeBind and Rope both sit 0.3 right of and 0.3 below the chopper. The render and saver
		// hang 1.5 below Rope, so the saver starts at (0.3, -1.8) from the chopper while nothing
		// is rotated.
		player.ropeBindPosition = Make("RopeBind", w.player.transform, 0.3f, -0.3f).transform;
		player.rope = Make("Rope", w.player.transform, 0.3f, -0.3f).transform;
		player.ropeRender = Make("RopeRender", player.rope);
		player.saverRender = Make("SaverRender", player.rope, 0, -1.5f);
		player.saver = Make("Saver", player.rope, 0, -1.5f).transform;
		Box(player.saver.gameObject, 1, 1, true, "Saver");
		player.turnOffRopeY = 0.5f;
		player.retractSpeed = 3;
		player.retractOffset = 1.5f;
		// Four entries, one more than the maxLevels of 3 that Load gives each upgrade.
		player.numOfPeopleLevels = new[] { 1, 2, 3, 4 };
		player.saveTimes = new[] { 1, 1.5f, 2 };
		player.ropeClip = new AudioClip("rope");
		player.splashClip = new AudioClip("splash");
		player.coinClip = new AudioClip("coin");

		GameObject camera = Make("Main Camera");
		// Camera.main finds this camera by the "MainCamera" tag, and Program.Show measures what is
		// in view from it. The z of -10 keeps the camera off the z 0 plane that Make puts
		// everything else on.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		Camera main = camera.AddComponent<Camera>();
		CameraFollow follow = camera.AddComponent<CameraFollow>();
		follow.target = w.player.transform;
		follow.smoothTime = 0.3f;
		// Show counts 7.5 units either side of the camera as in view (the default orthographicSize
		// of 5 times 1.5), so a camera at x 17.5 sees out to 25, where the walls stand.
		follow.boundsRight = 17.5f;
		follow.boundsLeft = -17.5f;
		GameObject view = Make("Viewport Camera");
		view.AddComponent<Camera>();
		UIViewport viewport = view.AddComponent<UIViewport>();
		viewport.sourceCamera = main;
		// The viewport corners span x -25 to 25, the walls' positions, and y 10 down to -5.
		viewport.topLeft = Make("ViewTopLeft", null, -25, 10).transform;
		viewport.bottomRight = Make("ViewBottomRight", null, 25, -5).transform;

		// One indicator template is handed both to the ship and to the person template as
		// indicatorPrefab.
		w.indicator = Engine.Prefab(Make("Indicator"));
		Indicator indicator = w.indicator.AddComponent<Indicator>();
		indicator.maxDistanceToDisable = 30;
		indicator.maxDistanceToPlayer = 20;
		indicator.minDistanceToPlayer = 8;
		indicator.rightXPosition = 220;
		indicator.leftXPosition = -220;
		indicator.minYPosition = -100;
		indicator.maxYPosition = 100;
		Make("IndicatorBar", w.indicator.transform).AddComponent<UISlider>();

		// The ship's children are placed relative to it: the spawn point and ShipSaver 1 above,
		// the time anchor 2 above.
		GameObject ship = Make("Ship", null, 0, -3);
		Box(ship, 4, 1, false, "Ship");
		w.ship = ship.AddComponent<Ship>();
		w.ship.rightBounds = 15;
		w.ship.leftBounds = -15;
		w.ship.spawnPosition = Make("SpawnPoint", ship.transform, 0, 1).transform;
		w.ship.timeTextAnchor = Make("TimeAnchor", ship.transform, 0, 2).transform;
		w.ship.indicatorPrefab = w.indicator;
		w.ship.bobAmount = 0.05f;
		w.shipSaver = Make("ShipSaver", ship.transform, 0, 1);
		// ShipSaver sits at world y -2, so its 4 by 1.6 trigger covers y -2.8 to -1.2 and overlaps
		// the ship's own box (-3.5 to -2.5) between -2.8 and -2.5.
		Box(w.shipSaver, 4, 1.6f, true, "ShipSaver");
		// Both points sit 0.6 above the ship's centre, at x -1 and 1.5 along it; each level's
		// manager gets them together with the saved-person template.
		w.firstPoint = Make("FirstPoint", ship.transform, -1, 0.6f).transform;
		w.finalPoint = Make("FinalPoint", ship.transform, 1.5f, 0.6f).transform;

		// The progress bar template is reachable only through the person template's
		// progressPrefab.
		GameObject progress = Engine.Prefab(Make("Progress"));
		progress.AddComponent<UISlider>();
		progress.AddComponent<GUI3DPosition>().scale = 1;
		// The person template sits at (6, -3.2), the same height as the spawner's startY in Game.
		// Box is given no tag here, so the person keeps whatever tag it already has, and Show
		// recognises it by its Person component instead.
		w.person = Engine.Prefab(Make("Person", null, 6, -3.2f));
		Box(w.person, 0.6f, 0.6f, true);
		Person person = w.person.AddComponent<Person>();
		person.progressPrefab = progress;
		person.indicatorPrefab = w.indicator;
		person.progressAttach = Make("ProgressAnchor", w.person.transform, 0, 0.8f).transform;
		person.ourRender = Make("Render", w.person.transform);
		person.sinkOffset = 0.5f;
		person.bobAmount = 0.05f;
		person.bobSpeedMod = 2;

		w.savedPerson = Engine.Prefab(Make("SavedPerson"));
		SavedPerson saved = w.savedPerson.AddComponent<SavedPerson>();
		saved.moveScript = w.savedPerson.AddComponent<TweenPosition>();
		// The move tween starts disabled. When it finishes, UITweener sends "StageFinished" to the
		// saved person itself, because it is also the eventReceiver.
		saved.moveScript.enabled = false;
		saved.moveScript.eventReceiver = w.savedPerson;
		saved.moveScript.callWhenFinished = "StageFinished";
		saved.moveSpeed = 1;
		saved.behindBridgeZ = 1;
		return w;
	}

	// The pause button and window, wired to the level's manager; returns the window's tween.
	static TweenPosition PauseWindow(World w, GameObject manager, out GameObject pauseButton)
	{
		// The button goes at (210, 140), near the top-right of the 480 x 320 screen. The window
		// and its three buttons start at (0, 400), above the screen, until the returned tween
		// moves them to the centre.
		pauseButton = Button("Pause", w.ui, 210, 140, manager, "PauseClicked").gameObject;
		Transform window = Make("PauseWindow", w.ui).transform;
		Button("Resume", window, 0, 50, manager, "ResumeClicked");
		Button("Retry", window, 0, 0, manager, "RetryClicked");
		Button("MainMenu", window, 0, -50, manager, "MainMenuClicked");
		return Slide(window.gameObject, V(0, 400), V(0, 0), manager, "PauseWindowAnimation");
	}

	/// <summary>
	/// Each call makes its own Burst template, then three coins at x -1, 0 and 1 relative to the
	/// group. Each coin's y is bend * (1 - i*i): the middle coin rises by bend and the outer two
	/// stay at 0. Bend 0 gives a flat row, and bend 0.6 gives an arch whose middle coin is 0.6
	/// higher.
	/// </summary>
	static GameObject CoinGroup(string name, float x, float y, float bend)
	{
		GameObject burst = Engine.Prefab(Make("Burst"));
		burst.AddComponent<DestroyParticles>().destroyTime = 0.5f;
		GameObject group = Engine.Prefab(Make(name, null, x, y));
		for (int i = -1; i <= 1; ++i)
		{
			GameObject coin = Make("Coin", group.transform, i, bend * (1 - i * i));
			Box(coin, 0.5f, 0.5f, true, "Coin");
			coin.AddComponent<Coin>().particleExplosion = burst;
		}
		return group;
	}

	static void Game()
	{
		World w = Sea();
		// The GameManager object carries its own AudioSource and receives every message from the
		// pause and game over windows.
		GameObject g = Make("GameManager");
		Speaker(g);
		GameManager manager = g.AddComponent<GameManager>();
		// gameTimes, timeUpgrades, highscoreIDs, drownTimes and saveRates each have three entries,
		// the same as the menu's Difficulty list. stabilityMods and the spawner's two mod arrays
		// each have four.
		manager.gameTimes = new[] { 90f, 75, 60 };
		manager.timeUpgrades = new[] { 10f, 7, 5 };
		manager.stabilityMods = new[] { 1, 0.9f, 0.8f, 0.7f };
		manager.coinsPerPerson = 10;
		manager.countdownText = Label("Countdown", w.ui, 0, 40);
		manager.timerText = Label("TimeLeft", w.ui, -150, 140);
		manager.scoreText = Label("Rescued", w.ui, 40, 140);
		manager.firstPoint = w.firstPoint;
		manager.finalPoint = w.finalPoint;
		manager.savedPersonPrefab = w.savedPerson;
		manager.timeLabelScript = w.addTime;
		manager.timeLabelAnchor = w.ship.timeTextAnchor;
		// PauseWindow fills manager.pauseButton through out and returns the window's tween; the
		// window itself is that tween's object.
		manager.windowMoveScript = PauseWindow(w, g, out manager.pauseButton);
		manager.pauseWindow = manager.windowMoveScript.gameObject;
		// The game over window starts at (0, -400), below the screen, and slides up to the centre.
		Transform over = Make("GameOverWindow", w.ui).transform;
		manager.gameOverMove = Slide(over.gameObject, V(0, -400), V(0, 0), g, "GameOverAnimation");
		manager.coinsEarnedText = Label("CoinsEarned", over, 0, 100);
		manager.currentScoreText = Label("Score", over, 0, 70);
		manager.highScoreText = Label("HighScore", over, 0, 40);
		Button("Retry", over, -60, -60, g, "RetryClicked");
		Button("MainMenu", over, 60, -60, g, "MainMenuClicked");
		manager.highscoreIDs = new[] { "HIGHSCORE_EASY", "HIGHSCORE_NORMAL", "HIGHSCORE_HARD" };
		manager.savePersonClip = new AudioClip("save");
		manager.countDownClip = new AudioClip("countdown");
		manager.gameOverClip = new AudioClip("gameover");
		manager.highScoreClip = new AudioClip("highscore");

		PeopleSpawner spawner = Make("PeopleSpawner").AddComponent<PeopleSpawner>();
		spawner.peoplePrefab = w.person;
		spawner.startY = -3.2f;
		// The bounds at ±22 stay 3 units inside the walls at ±25, and startY matches the person
		// template's height.
		spawner.leftBound = -22;
		spawner.rightBound = 22;
		spawner.maxPeople = 5;
		spawner.minNumPeople = 3;
		spawner.shipPosition = w.ship.transform;
		spawner.shipDistance = 4;
		spawner.personDistance = 3;
		spawner.drownTimes = new[] { 40f, 30, 20 };
		spawner.drownTimeMods = new[] { 1, 1.25f, 1.5f, 1.75f };
		spawner.saveRates = new[] { 8f, 6, 4 };
		spawner.saveRateMods = new[] { 1, 1.25f, 1.5f, 1.75f };
		spawner.timeToRespawn = 4;

		CoinSpawner coins = Make("CoinSpawner").AddComponent<CoinSpawner>();
		// Both group templates sit at the origin: one flat row and one arch.
		coins.coinGroupPrefabs = new[] { CoinGroup("CoinRow", 0, 0, 0), CoinGroup("CoinArc", 0, 0, 0.6f) };
		coins.spawnTime = 6;
		coins.spawnChance = 0.8f;
		coins.topLeftBounds = V(-20, 3);
		coins.bottomRightBounds = V(20, -1.5f);
	}

	/// <summary>
	/// An instruction is timed only when seconds is above 0. Say("Tilt to steer.", 4) gives
	/// doesTime true and duration 4, while Say("Collect all the coins.") gives doesTime false and
	/// duration 0. endTrigger is always empty.
	/// </summary>
	static StageInstructions Say(string text, float seconds = 0, bool pause = false)
	{
		return new StageInstructions { instruction = text, doesTime = seconds > 0, duration = seconds, doesPause = pause, endTrigger = string.Empty };
	}

	static void Tutorial()
	{
		World w = Sea();
		GameObject t = Make("TutorialManager");
		TutorialManager manager = t.AddComponent<TutorialManager>();
		manager.windowMoveScript = PauseWindow(w, t, out manager.pauseButton);
		manager.pauseWindow = manager.windowMoveScript.gameObject;
		manager.timeLabelScript = w.addTime;
		manager.timeLabelAnchor = w.ship.timeTextAnchor;
		manager.firstPoint = w.firstPoint;
		manager.finalPoint = w.finalPoint;
		manager.savedPersonPrefab = w.savedPerson;
		UILabel text = Label("Instruction", w.ui, 0, 100);
		// The CollectCoins group is built at (4, 0), so its coins lie at x 3, 4 and 5 on y 0. Both
		// person stages share the single person template from Sea.
		manager.stages = new[]
		{
			new TutorialStage { name = "Flying", stageInstructions = new[] { Say("Welcome, pilot! People are drowning out at sea.", 3, true), Say("Touch and hold to fly up; let go to come down.", 4), Say("Tilt to steer.", 4) } },
			new TutorialStage { name = "CollectCoins", stagePrefab = CoinGroup("CoinRow", 4, 0, 0), stageInstructions = new[] { Say("Coins buy upgrades in the store.", 3, true), Say("Fly through the coins to collect them.", 2), Say("Collect all the coins."), Say("Well done!", 2) } },
			new TutorialStage { name = "SavePersonIntro", stagePrefab = w.person, stageInstructions = new[] { Say("This person is drowning: their bar shows how long they have.", 3, true), Say("Hover so that the saver on your rope touches them.", 4) } },
			new TutorialStage { name = "SavePerson", stagePrefab = w.person, stageInstructions = new[] { Say("Pick them up and bring them back to the ship."), Say("Every rescue gives you more time. Good luck!", 3) } },
		};
		// Every stage writes to the same Instruction label at (0, 100).
		foreach (TutorialStage stage in manager.stages)
		{
			stage.stageInstructionText = text;
		}
		// TutorialShip goes on ShipSaver, the trigger above the ship, not on the ship's own box,
		// and it is handed the manager directly.
		TutorialShip ship = w.shipSaver.AddComponent<TutorialShip>();
		ship.saveTime = 0.5f;
		ship.manager = manager;
	}
}
