// The layouts of the Gameplay scene and of the stage and mission scenes that it loads, and the
// player's car prefabs under "Car_prefabs/" + name.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using static Layout;

/// <summary>
/// Builds the gameplay scene, the three stage scenes, the mission scenes and one car prefab for
/// each entry of GameVariables.carSequence, all as object hierarchies. Register maps scene names to
/// builder delegates, so nothing is built until a scene's layout is invoked. Stage gives every map
/// the Missions array plus texture, fog and skybox arrays of the same length, so one mission index
/// selects matching entries in all of them. Mission lays out a 5 x 5 waypoint grid first, because
/// the traffic car and the tank are placed on its points and take their first targets from it. The
/// only shared state is the two readonly name arrays.
/// </summary>
public static class GameplayScene
{
	/// <summary>
	/// The stage scenes by Game.selectedStage (LevelsMissionManager.stages), and the mission scenes
	/// by mission number (MapProperty.missions; index 3 is the tutorial).
	/// </summary>
	public static readonly string[] Stages = { "Stage1", "Stage2", "Stage3" };
	/// <summary>
	/// Missions has four entries, and its length also sizes the per-mission arrays in Stage.
	/// Register's loop covers only indices 0 to 2, so the last entry, the tutorial's name, is not
	/// given a Mission layout here.
	/// </summary>
	public static readonly string[] Missions = { "Mission0", "Mission1", "Mission2", TutorialScene.Name };

	public static void Register(Dictionary<string, Action> layouts)
	{
		// Keys are scene names and values are the builders; assigning to an existing key replaces
		// the builder stored under it.
		layouts["Gameplay"] = Build;
		foreach (string stage in Stages)
			layouts[stage] = Stage;
		for (int i = 0; i < 3; i++)
		{
			// The loop variable is copied because a lambda captures variables, not values. Without
			// the copy, every closure would share i, and each would run Mission(3) once the loop
			// had ended.
			int mission = i;
			layouts[Missions[i]] = () => Mission(mission);
		}
		// The same dictionary is passed on, after the loop has stopped short of the tutorial entry
		// in Missions.
		TutorialScene.Register(layouts);
	}

	/// <summary>
	/// The player's cars: "Car_prefabs/" + name, as CarSettingsScript loads them.
	/// </summary>
	public static void RegisterCars()
	{
		// Only sequence indices 7 and 16 build as monster trucks. A carSequence with fewer than 17
		// entries never reaches index 16, and any index past it gets false.
		for (int i = 0; i < GameVariables.carSequence.Length; i++)
			Scenes.Prefab("Car_prefabs/" + GameVariables.carSequence[i], Car(GameVariables.carSequence[i], i == 7 || i == 16));
	}

	/// <summary>
	/// Builds one player car. The root, tagged "HeroCar", holds the physics and script components.
	/// Child particle systems, a body renderer and two trigger children are wired into those
	/// scripts, and a destination pointer sits 2 units above the root.
	/// </summary>
	static GameObject Car(string name, bool monsterTruck)
	{
		GameObject car = Go(name);
		car.tag = "HeroCar";
		car.AddComponent<Rigidbody>();
		car.AddComponent<BoxCollider>();
		VehicleParent vp = car.AddComponent<VehicleParent>();
		car.AddComponent<BasicInput>();
		vp.explosionHeroCar = Go<ParticleSystem>("Explosion", car);
		vp.sparks = Go<ParticleSystem>("Sparks", car);
		HeroCarProperty property = car.AddComponent<HeroCarProperty>();
		property.carBoyMesh = Go<MeshRenderer>("Body", car);
		// Each call creates a new Material, so each car prefab's body has its own material
		// instance rather than one shared between cars.
		property.carBoyMesh.sharedMaterial = new Material();
		car.AddComponent<DamageReceiver>().smoke = Go<ParticleSystem>("Smoke", car);
		car.AddComponent<HeroCarSpawn>().isMonsterTruck = monsterTruck;
		GameObject gate = Go("GateTrigger", car);
		gate.tag = "GateTrigger";
		// A trigger collider reports overlaps without blocking movement. The child's tag is
		// "GateTrigger", separate from the root's "HeroCar".
		gate.AddComponent<BoxCollider>().isTrigger = true;
		gate.AddComponent<HeroCarRotationHandler>();
		NearMissScript nearMiss = Go<NearMissScript>("NearMiss", car);
		// The collider is added to the object that holds NearMissScript, so that script's trigger
		// callbacks come from this child rather than from the car body.
		nearMiss.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		nearMiss.nearHitMiss = Go<NearMissUIScript>("NearMissUI", car);
		Go<DestinationPointer>("DestinationPointer", car).transform.localPosition = new Vector3(0, 2, 0);
		return car;
	}

	// ---- the Gameplay scene ----

	static void Build()
	{
		LevelsMissionManager missions = Go<LevelsMissionManager>("LevelsMissionManager");
		// The array is assigned by reference, so the manager holds the same Stages instance that
		// Register iterates.
		missions.stages = Stages;
		Go<EventSystem>("EventSystem");

		GameplayCameraAnimation rig = Go<GameplayCameraAnimation>("CameraRig");
		rig.gameObject.AddComponent<CameraControl>();
		GameObject cam = Go("MainCamera", rig.gameObject);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<Skybox>();
		rig.canMove = true;
		// The rig references the child camera's transform, not the rig's own transform.
		rig.cam = cam.transform;

		GameObject canvas = Go("Canvas");
		// The canvas is built at a 1280 x 720 size. The RectTransform is added before the Canvas
		// component.
		canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
		canvas.AddComponent<Canvas>();
		ScreenHandlerGameplay handler = canvas.AddComponent<ScreenHandlerGameplay>();
		// The HUD is built before GameTimer below, because the timer looks up a label inside
		// hud.hudRivet.
		HudScreen hud = Hud(canvas);
		handler.hudScreen = hud.gameObject;
		handler.compassTextAndImage = Ui<RectTransform>("Compass", canvas).gameObject;
		handler.dialogScreen = Dialogue(canvas);
		handler.pauseScreen = Pause(canvas);
		handler.quitScreen = Quit(canvas);
		handler.tutorialScreen = Tutorial(canvas);
		GarageFrameProperty loading = Ui<GarageFrameProperty>("Loading", canvas);
		loading.economomyValue = Label("Hint", loading.gameObject);
		handler.loadingScreen = loading.gameObject;
		// The results screen is built onto the same canvas and receives the handler.
		ResultsLayout.Build(canvas, handler);

		GameTimer timer = Go<GameTimer>("GameTimer");
		// The path depends on Hud creating "Timer Stub" under hudRivet and a "Time" label inside
		// it. If either child is renamed, Find returns null and the GetComponent call throws.
		timer.timerText = hud.hudRivet.transform.Find("Timer Stub/Time").GetComponent<Text>();
		// This "Time" label is a different label from the one above. It lives under the
		// endless-timer stub, not under hudRivet.
		timer.endlesstimerLabel = Label("Time", hud.endlessTimerStub);
		// These are three (checkpointCount, timeRequired) pairs: (0, 20), (5, 18) and (10, 15). As
		// the count rises, the required time falls.
		timer.checkpointData = new[] { Checkpoints(0, 20), Checkpoints(5, 18), Checkpoints(10, 15) };
		Go<ScoreVelrinorManager>("ScoreManager");
		Go<GameManager>("GameManager");
		Go<StagesLoader>("StagesLoader");
		Go<CarSettingsScript>("CarSettings");
		Go<TouchControlScript>("TouchControl");
	}

	static GameTimer.TimerCheckpointData Checkpoints(int count, int time)
	{
		return new GameTimer.TimerCheckpointData { checkpointCount = count, timeRequired = time };
	}

	/// <summary>
	/// A tween that scene code plays (or that plays on start), moving linearly.
	/// </summary>
	static UITweenPosition Tween(GameObject go, bool playOnStart = false)
	{
		UITweenPosition tween = go.AddComponent<UITweenPosition>();
		tween.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		tween.playOnStart = playOnStart;
		return tween;
	}

	/// <summary>
	/// A text popup that moves in, then fades out and hides (UIFaderScript).
	/// </summary>
	static UIFaderScript Popup(string name, GameObject parent)
	{
		// The CanvasGroup, Text, fader and tween all sit on one object. This lets Hud read the
		// label and tween back with GetComponent on the returned fader.
		GameObject go = Ui<CanvasGroup>(name, parent).gameObject;
		go.AddComponent<Text>();
		UIFaderScript fader = go.AddComponent<UIFaderScript>();
		UITweenPosition tween = Tween(go);
		tween.onFinished = new UnityEvent();
		// When the tween finishes, a persistent call invokes the fader's StartFading by method
		// name. The move-in therefore always precedes the fade, and renaming StartFading breaks
		// the link silently.
		tween.onFinished.AddPersistentListener(fader, "StartFading");
		return fader;
	}

	/// <summary>
	/// Builds the HUD under the canvas, sets every HudScreen field it needs and returns the
	/// component. This lets Build reach hudRivet and endlessTimerStub afterwards.
	/// </summary>
	static HudScreen Hud(GameObject canvas)
	{
		HudScreen hud = Ui<HudScreen>("Hud", canvas);
		GameObject go = hud.gameObject;
		hud.speedLabel = Label("Speed", go);
		hud.resumeTimeLabel = Label("ResumeTime", go);
		hud.gameStarsLabel = Label("Stars", go);
		hud.copCountLabel = Label("Cops", go, "1");
		hud.checkpointLabel = Label("Checkpoints", go);
		hud.arrowRect = Ui<Image>("Arrow", go).GetComponent<RectTransform>();
		hud.arrowRect.gameObject.AddComponent<Animation>();
		hud.healthSlider = Ui<Slider>("Health", go);
		hud.healthSlider.gameObject.AddComponent<CanvasGroup>();
		// The counter colours run green, yellow, red, in that order.
		hud.counterColors = new[] { new Color(0, 1, 0), new Color(1, 1, 0), new Color(1, 0, 0) };
		hud.dropMadeText = Ui<Animation>("DropMadeText", go);
		hud.outOfTimeText = Ui<Animation>("OutOfTimeText", go);
		hud.greatDriftText = Ui<Animation>("GreatDriftText", go);
		hud.timeUpAnimation = Ui<Animation>("TimeUp", go);
		hud.timeUpAnimation.clip = new AnimationClip { length = 2 };
		hud.copsActivatedText = Ui<Animation>("CopsActivated", go);
		hud.copsAddedText = Ui<Animation>("CopsAdded", go);

		// The top bar: GameManager.StartGame finds these children by name.
		hud.hudRivet = Ui<RectTransform>("HudRivet", go).gameObject;
		// The pause button, money stub and timer stub get tweens that play on start. All three are
		// children of hudRivet, which GameManager.StartGame searches by name.
		Tween(Btn("Btn - Pause", hud.hudRivet, hud.ButtonPauseGame).gameObject, true);
		GameObject money = Ui<RectTransform>("Money Stub", hud.hudRivet).gameObject;
		Tween(money, true);
		hud.moneyLabel = Label("Money", money, "0");
		GameObject time = Ui<RectTransform>("Timer Stub", hud.hudRivet).gameObject;
		Tween(time, true);
		// This label's name must stay "Time", because GameTimer finds it by the path "Timer
		// Stub/Time".
		Label("Time", time);
		// Passing false builds the object inactive. The intel message and the help panels below
		// all start hidden.
		hud.stubIntelMessage = Ui<RectTransform>("IntelMessage", go, false).gameObject;
		hud.endlessTimerStub = Ui<RectTransform>("EndlessTimer", go).gameObject;

		UIFaderScript animatedMoney = Popup("AnimatedMoney", go);
		hud.animatedMoneyLabel = animatedMoney.GetComponent<Text>();
		hud.animatedMoneyTween = animatedMoney.GetComponent<UITweenPosition>();
		UIFaderScript nearMiss = Popup("NearMissMoney", go);
		hud.nearMissMoneyLabel = nearMiss.GetComponent<Text>();
		hud.nearMissMoneyTween = nearMiss.GetComponent<UITweenPosition>();
		UIFaderScript addTimer = Popup("AddTimer", go);
		hud.addTimerLabel = addTimer.GetComponent<Text>();
		hud.addTimerTween = addTimer.GetComponent<UITweenPosition>();
		hud.dropMadeFader = Popup("DropMade", go);
		hud.dropMadeLabel = hud.dropMadeFader.GetComponent<Text>();
		// The notification starts inactive, and its tween is stored. Its "Text" child is reached
		// only through the hierarchy, not through a field.
		hud.carUnlockTween = Tween(Ui<RectTransform>("Notification", go, false).gameObject);
		Label("Text", hud.carUnlockTween.gameObject);

		hud.minimapHelp = Ui<RectTransform>("MinimapHelp", go, false).gameObject;
		hud.cashHelp = Ui<RectTransform>("CashHelp", go, false).gameObject;
		hud.timerHelp = Ui<RectTransform>("TimerHelp", go, false).gameObject;

		// The controls: 1 tilt and pedals, 2 arrows and pedals, 3 the fire button outside car mode.
		hud.controlRivet = Ui<RectTransform>("Controls", go, false).gameObject;
		hud.control1 = Ui<RectTransform>("Control1", hud.controlRivet, false).gameObject;
		hud.control2 = Ui<RectTransform>("Control2", hud.controlRivet, false).gameObject;
		// Both control schemes get the same children: "Left", and "Right" with "Accel" nested
		// inside it.
		foreach (GameObject control in new[] { hud.control1, hud.control2 })
		{
			Ui<RectTransform>("Left", control);
			Ui<RectTransform>("Accel", Ui<RectTransform>("Right", control).gameObject);
		}
		hud.control3 = Ui<RectTransform>("Control3", hud.controlRivet, false).gameObject;
		hud.fireButton = Btn("Fire", hud.control3, hud.BtnShootMissile);

		// The minimap: the map, and beside it the blips that the level and the police clone.
		GameObject anchor = Ui<RectTransform>("Anchor - Top Left", go).gameObject;
		MiniMapScript map = Ui<MiniMapScript>("MiniMap", anchor);
		hud.playerBlip = Blip("PlayerBlip", map.gameObject);
		GameObject blips = Ui<RectTransform>("Blips", anchor).gameObject;
		// These four blips sit under a sibling "Blips" object, not under the map, and no HUD field
		// refers to them. Only the player blip is a child of the map and stored on the HUD.
		foreach (string name in new[] { "DestinationBlip", "HealthBlip", "TimeBlip", "EnemyBlip" })
			Blip(name, blips);
		return hud;
	}

	static Blip Blip(string name, GameObject parent)
	{
		return Ui<Image>(name, parent).gameObject.AddComponent<Blip>();
	}

	static GameObject Dialogue(GameObject canvas)
	{
		DialogueScreen dialogue = Ui<DialogueScreen>("Dialogue", canvas);
		GameObject panel = Ui<RectTransform>("Panel", dialogue.gameObject).gameObject;
		// The tween is created with playOnStart set but is then disabled. Its start delay is
		// zeroed, and its target is 400 units below the origin.
		dialogue.panelTweenScript = Tween(panel, true);
		dialogue.panelTweenScript.enabled = false;
		dialogue.panelTweenScript.startDelay = 0;
		dialogue.panelTweenScript.toPosition = new Vector3(0, -400, 0);
		// The typewriter effect is added to the panel's "Text" label, so it works on that Text
		// component.
		dialogue.typeWriterDialogue = Label("Text", panel).gameObject.AddComponent<UITypewriterEffect>();
		dialogue.skipText = Label("Skip", panel, "Tap to skip").gameObject;
		return dialogue.gameObject;
	}

	static GameObject Pause(GameObject canvas)
	{
		PauseScreen pause = Ui<PauseScreen>("Pause", canvas, false);
		GameObject go = pause.gameObject;
		pause.missionText = Label("Mission", go);
		pause.timeValue = Label("Time", go);
		pause.moneyValue = Label("Money", go);
		pause.healthSliderValue = Ui<Slider>("Health", go);
		// The Resume button is stored as the pause screen's selectButton. Restart and MainMenu are
		// reached only through their click handlers.
		pause.selectButton = Btn("Resume", go, pause.BtnResumeGame).gameObject;
		Btn("Restart", go, pause.BtnRestartGame);
		Btn("MainMenu", go, pause.BtnMainMenu);
		pause.musicBtn = Btn("Music", go, pause.ToggleMusicButton).GetComponent<RectTransform>();
		return go;
	}

	static GameObject Quit(GameObject canvas)
	{
		GameQuitScreen quit = Ui<GameQuitScreen>("Quit", canvas, false);
		// "No" is the quit screen's selectButton and calls the back-button handler. "Yes" calls
		// BtnQuitGame.
		quit.selectButton = Btn("No", quit.gameObject, quit.OnBackbuttonPressed).gameObject;
		Btn("Yes", quit.gameObject, quit.BtnQuitGame);
		return quit.gameObject;
	}

	static TutorialScreen Tutorial(GameObject canvas)
	{
		TutorialScreen tutorial = Ui<TutorialScreen>("TutorialScreen", canvas, false);
		GameObject go = tutorial.gameObject;
		tutorial.message = Label("Message", Ui<RectTransform>("MessageBox", go).gameObject);
		tutorial.leftMessageBox = Ui<RectTransform>("LeftMessage", go, false).gameObject;
		tutorial.rightMessageBox = Ui<RectTransform>("RightMessage", go, false).gameObject;
		tutorial.leftArrow = Ui<RectTransform>("LeftArrow", go, false);
		tutorial.rightArrow = Ui<RectTransform>("RightArrow", go, false);
		Button scheme1 = Btn("Scheme1", go, tutorial.ControlSceme1);
		tutorial.bgControl1 = scheme1.GetComponent<RectTransform>();
		tutorial.controlCheck1 = Ui<Image>("Check", scheme1.gameObject).gameObject;
		Button scheme2 = Btn("Scheme2", go, tutorial.ControlSceme2);
		tutorial.bgControl2 = scheme2.GetComponent<RectTransform>();
		tutorial.controlCheck2 = Ui<Image>("Check", scheme2.gameObject).gameObject;
		tutorial.invertButton = Ui<Toggle>("Invert", go);
		// The Toggle object also carries a Button, whose click calls BtnInvertControls through On.
		On(tutorial.invertButton.gameObject.AddComponent<Button>(), tutorial.BtnInvertControls);
		return tutorial;
	}

	// ---- the stage scenes: the map's look for each mission, and the mission scene to load ----

	static void Stage()
	{
		// Every stage scene gets this same layout. Index i of each per-mission array belongs to
		// Missions[i].
		MapProperty map = Go<MapProperty>("Map");
		map.missions = Missions;
		int n = Missions.Length;
		map.roadTex = Textures(n);
		map.grassTex = Textures(n);
		map.roadcrossTex = Textures(n);
		map.lightMapRoad = Textures(n);
		map.lightMapGrass = Textures(n);
		map.lightMapRoadCross = Textures(n);
		// The four colours are written out literally, unlike the other arrays, which are sized
		// from n. Adding a mission therefore needs another colour here.
		map.fogColor = new[] { new Color(0.5f, 0.5f, 0.5f), new Color(1, 1, 1), new Color(0.8f, 0.6f, 0.4f), new Color(0.5f, 0.5f, 0.5f) };
		map.skyboxMtl = new Material[n];
		for (int i = 0; i < n; i++)
			map.skyboxMtl[i] = new Material();
		// The dust storm child starts inactive.
		map.DustStorm = Go("DustStorm", map.gameObject, false);
	}

	static Texture[] Textures(int n)
	{
		Texture[] textures = new Texture[n];
		for (int i = 0; i < n; i++)
			textures[i] = new Texture();
		return textures;
	}

	// ---- the mission scenes: the level, its checkpoint, waypoints, police, traffic and enemies ----

	internal static void Mission(int mission)
	{
		// Builds one mission level, with the start point, destination and cop start group as
		// children of the level object.
		LevelProperty level = Go<LevelProperty>("Level");
		level.carStartPosition = Go("CarStart", level.gameObject).transform;
		level.destinationTarget = Go("Destination", level.gameObject).transform;
		level.copStartGroup = Go("CopStartGroup", level.gameObject);

		// The waypoints: a 5 x 5 grid 60 apart around the start, each linked to its neighbours;
		// traffic and tanks follow the ring through the outer points.
		AllWayPoints all = Go<AllWayPoints>("Waypoints");
		VehicleWaypoint[,] grid = new VehicleWaypoint[5, 5];
		for (int x = 0; x < 5; x++)
			for (int z = 0; z < 5; z++)
			{
				// Names join the two indices, so grid[0, 3] is "WP03".
				grid[x, z] = Go<VehicleWaypoint>("WP" + x + z, all.gameObject);
				// A coordinate is index * 60 - 120, giving -120, -60, 0, 60 and 120. For example,
				// grid[0, 0] sits at (-120, 0, -120), and grid[2, 2] sits at the origin.
				grid[x, z].transform.position = new Vector3(x * 60 - 120, 0, z * 60 - 120);
			}
		List<VehicleWaypoint> points = new List<VehicleWaypoint>();
		for (int x = 0; x < 5; x++)
			for (int z = 0; z < 5; z++)
			{
				List<VehicleWaypoint> near = new List<VehicleWaypoint>();
				if (x > 0) near.Add(grid[x - 1, z]);
				if (x < 4) near.Add(grid[x + 1, z]);
				if (z > 0) near.Add(grid[x, z - 1]);
				if (z < 4) near.Add(grid[x, z + 1]);
				// Neighbours are the points one step away along x or z. A corner gets 2, an edge
				// point 3 and an inner point 4.
				grid[x, z].surroundingPoints = near.ToArray();
				// The outer 16 points form a loop: along z = 0 in +x, up x = 4 in +z, back along z
				// = 4 in -x, and down x = 0 in -z. For example, (4, 0) leads to (4, 1), (4, 4) to
				// (3, 4) and (0, 4) to (0, 3). The 9 inner points get null.
				grid[x, z].nextPoint = z == 0 && x < 4 ? grid[x + 1, z] : x == 4 && z < 4 ? grid[x, z + 1]
					: z == 4 && x > 0 ? grid[x - 1, z] : x == 0 && z > 0 ? grid[x, z - 1] : null;
				// Points are added in x-major order, so allWP[x * 5 + z] is grid[x, z].
				points.Add(grid[x, z]);
			}
		all.allWP = points.ToArray();

		CheckpointTrigger checkpoint = Go("Checkpoint").AddComponent<SphereCollider>().gameObject.AddComponent<CheckpointTrigger>();
		checkpoint.type = CheckpointTrigger.CheckpointProperty.Endless;
		// At (0, 0, 60), the checkpoint coincides with grid[2, 3].
		checkpoint.transform.position = new Vector3(0, 0, 60);
		Go<ParticleSystem>("Particle", checkpoint.gameObject);
		checkpoint.starTransform = Go("Star", checkpoint.gameObject).transform;
		checkpoint.fuelTransform = Go("Fuel", checkpoint.gameObject).transform;

		// The police: the first chases from the start, the others join as checkpoints are reached.
		ChaseLevelManager chase = Go<ChaseLevelManager>("ChaseLevelManager");
		chase.copCars = new NewChaseFollowAI[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject police = Go("Police" + (i + 1));
			police.tag = "Police";
			// The three cars start at (-20, 0, -40), (0, 0, -60) and (20, 0, -80), each one
			// further behind.
			police.transform.position = new Vector3(i * 20 - 20, 0, -40 - 20 * i);
			police.AddComponent<Rigidbody>();
			police.AddComponent<BoxCollider>();
			// Only the first police car has playOnStart set.
			police.AddComponent<PoliceCarController>().playOnStart = i == 0;
			police.AddComponent<LightBlink>();
			chase.copCars[i] = police.AddComponent<NewChaseFollowAI>();
		}

		GameObject traffic = Go("Traffic1");
		traffic.tag = "CarBody";
		traffic.transform.position = grid[0, 2].transform.position;
		// Placed at grid[0, 2] = (-120, 0, 0) and turned 180 degrees to face -z, the car heads
		// toward grid[0, 1]. That point is its spawn point's nextPoint on the loop.
		traffic.transform.rotation = Quaternion.Euler(0, 180, 0);
		traffic.AddComponent<Rigidbody>();
		traffic.AddComponent<BoxCollider>();
		// The quad child starts inactive.
		traffic.AddComponent<FakeCarControlScriptVelocityBased>().abuseQuad = Go("Quad", traffic, false);
		traffic.AddComponent<FollowWaypoint>().currentTargetPoint = grid[0, 1];

		HelicopterMovement helicopter = Go<HelicopterMovement>("Helicopter");
		ChopperAI chopper = helicopter.gameObject.AddComponent<ChopperAI>();
		chopper.bombPrefab = Bomb("Bomb", true);
		chopper.fireTransform = Go("Nozzle", helicopter.gameObject).transform;
		chopper.pointerTransform = Go("Pointer", helicopter.gameObject).transform;
		// The pointer sits 5 below and 15 ahead of the helicopter in its local space.
		chopper.pointerTransform.localPosition = new Vector3(0, -5, 15);
		chopper.groundPoint = Go("GroundPoint", helicopter.gameObject).transform;
		helicopter.chopperAudiosource = helicopter.gameObject.AddComponent<AudioSource>();

		GameObject tank = Go("Tank");
		tank.transform.position = grid[4, 2].transform.position;
		tank.AddComponent<Rigidbody>();
		tank.AddComponent<BoxCollider>();
		tank.AddComponent<dynamicTankMovementScript>();
		// The tank starts at grid[4, 2] = (120, 0, 0). Its first target, grid[4, 3], is that
		// point's nextPoint on the loop.
		tank.AddComponent<tankFollowWaypoint>().currentTargetPoint = grid[4, 3];
		tank.AddComponent<dynamicTankScript>();
		tankBlastAim aim = tank.AddComponent<tankBlastAim>();
		aim.isDynamicTank = true;
		aim.tankCap = Go("Cap", tank);
		aim.tankCap.transform.localPosition = new Vector3(0, 2, 0);
		aim.tankGun = Go("Gun", aim.tankCap);
		aim.bombPrefab = Bomb("Shell", false);
		// AimPointer is created as a root object, not as a child of the tank.
		aim.AimPointer = Go("AimPointer");

		// The two pickups sit 40 apart at z = 100. The health pickup is at x = 20 and the time
		// pickup at x = -20, each tagged for its bonus.
		level.healthPickup = new[] { Pickup("HealthPickup", "BonusHealth", new Vector3(20, 0, 100)) };
		level.timePickup = new[] { Pickup("TimePickup", "BonusTime", new Vector3(-20, 0, 100)) };

		GameObject ground = Go("Ground");
		ground.tag = "Ground";
		ground.AddComponent<BoxCollider>();
		GameObject water = Go("Water");
		water.tag = "Water";
		// The water sits 1 below ground level, 300 along +z.
		water.transform.position = new Vector3(0, -1, 300);
		water.AddComponent<BoxCollider>();
	}

	static Transform Pickup(string name, string tag, Vector3 position)
	{
		GameObject pickup = Go(name);
		pickup.tag = tag;
		pickup.transform.position = position;
		// A trigger sphere detects the car passing through without stopping it.
		pickup.AddComponent<SphereCollider>().isTrigger = true;
		pickup.AddComponent<PickupPoint>();
		return pickup.transform;
	}

	/// <summary>
	/// The bomb prefab that the helicopter drops (a missile) or the tank fires (a shell, with its
	/// aim marker).
	/// </summary>
	static GameObject Bomb(string name, bool missile)
	{
		GameObject bomb = Go(name);
		Rigidbody rb = bomb.AddComponent<Rigidbody>();
		bomb.AddComponent<SphereCollider>();
		ChopperBomb cb = bomb.AddComponent<ChopperBomb>();
		cb.isChopperMissile = missile;
		cb.bombRB = rb;
		cb.bombMesh = Go("Mesh", bomb);
		// The blast and fire particle children start inactive.
		cb.bombFireParticle = new[] { Go<ParticleSystem>("Blast", bomb, false) };
		cb.fireParticle = Go<ParticleSystem>("Fire", bomb, false);
		// These arrays pair by index with actualDamage: distance 25 with damage 10, and distance
		// 100 with damage 5.
		cb.damageDistances = new[] { 25f, 100f };
		cb.actualDamage = new[] { 10f, 5f };
		if (!missile)
			cb.tankerAimPointer = Go("AimMarker", bomb);
		// Fill runs before MakeAsset. It gives each still-null public field of the project's
		// scripts on the bomb and its inactive children a placeholder, and marks each
		// placeholder's root as an asset.
		Fill(bomb, true);
		Engine.MakeAsset(bomb);
		return bomb;
	}
}
