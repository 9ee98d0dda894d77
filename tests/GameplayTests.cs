// Gameplay through the example's layouts and commands, and the rules it rests
// on: the checkpoint money and stars, the timer's refills and time-up, the car's damage and death.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : IDisposable
{
	string prefs;

	public void Dispose()
	{
		Time.timeScale = 1;
		if (prefs != null)
			File.Delete(prefs);
	}

	/// <summary>
	/// Launches the example with a saved game holding these values (no leaderboard device) and
	/// starts the endless mission button of that area from the stage selection.
	/// </summary>
	Session Play(int area, int mission, params (string key, int value)[] saved)
	{
		if (prefs == null)
			prefs = Path.GetTempFileName();
		File.WriteAllLines(prefs, saved.Select(p => "i\t" + p.key + "\t" + p.value));
		Session session = new Session("--device", "", "--prefs", prefs);
		session.Do("wait 0.2", "tap Canvas/MainMenu/Play", "tap Canvas/StageSelect/Areas/" + area + "/" + mission, "wait 1");
		return session;
	}

	/// <summary>
	/// Drives 30 units straight ahead, out of the camera's fly-in, and stops.
	/// </summary>
	static void Drive(Session session)
	{
		session.Do("drive 1 0", "wait 1", "drive 0 0", "wait 0.1");
	}

	static string Text(string path)
	{
		return Player.Find(path).GetComponent<Text>().text;
	}

	static bool Active(string path)
	{
		GameObject go = Player.Find(path);
		return go && go.activeInHierarchy;
	}

	static float Health
	{
		get { return DamageReceiver.instance.HealthDamageRatio; }
	}

	const string Car = "Car01(Clone)", Timer = "Canvas/Hud/HudRivet/Timer Stub/Time", Money = "Canvas/Hud/HudRivet/Money Stub/Money";

	[Fact]
	public void TheChosenCarStartsTheRunOnceItHasDrivenOutOfTheFlyIn()
	{
		// The saved car is the Muscle (index 4): one checkpoint of head start.
		Session session = Play(1, 1, ("currentCarIndex", 4));
		Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
		Assert.Equal(LevelProperty.instance.carStartPosition.position, Player.Find("Car05(Clone)").transform.position);
		Assert.False(Active("Canvas/Loading"));
		Assert.Equal(GameState.Ready, Game.gameState);

		// 15 units are not yet enough; 30 are.
		session.Do("drive 1 0", "wait 0.5");
		Assert.Equal(GameState.Ready, Game.gameState);
		Assert.Equal(GameVariables.levelStartDialogue[0], Text("Canvas/Dialogue/Panel/Text"));
		session.Do("wait 0.5", "drive 0 0");
		Assert.Equal(GameState.Running, Game.gameState);
		Assert.True(Active("Canvas/Hud/HudRivet") && Active("Canvas/Hud/Health") && Active("Canvas/Hud/Controls"));
		Assert.Equal("1 Checkpoint headstart", Text("Canvas/Hud/Notification/Text"));
		Assert.Equal("x1", Text("Canvas/Hud/Checkpoints"));
		session.Do("wait 2");
		Assert.Equal("27", Text(Timer));

		// In touch mode a first play shows the control schemes first; one starts the run.
		session = new Session("--device", "", "--touch");
		session.Do("wait 0.2", "tap Canvas/MainMenu/Play", "tap Canvas/StageSelect/Areas/1/1", "wait 1", "drive 1 0", "wait 1");
		Assert.True(Active("Canvas/TutorialScreen"));
		Assert.Equal(GameState.Ready, Game.gameState);
		session.Do("tap Canvas/TutorialScreen/Scheme2");
		Assert.Equal(GameState.Running, Game.gameState);
		Assert.True(Active("Canvas/Hud/Controls/Control2"));

		// A finger on the right half speeds the car up, one on the left half brakes; lifting lets go.
		VehicleParent car = Player.Find(Car).GetComponent<VehicleParent>();
		session.Do("drive 0 0", "wait 0.5", "touch 1000 300", "wait 0.5");
		Assert.NotEqual("0", Text("Canvas/Hud/Speed"));
		session.Do("touch", "touch 200 300", "wait 0.1");
		Assert.Equal((0f, 1f), (car.accelInput, car.brakeInput));
		// A finger that moves on to the right half lets the brake go.
		session.Do("touch 1000 300", "wait 0.1");
		Assert.Equal((1f, 0f), (car.accelInput, car.brakeInput));
		session.Do("touch", "wait 0.1");
		Assert.Equal(0f, car.brakeInput);
	}

	[Fact]
	public void ACheckpointPaysRefillsTheTimerRaisesTheRecordAndMovesOn()
	{
		Session session = Play(1, 1);
		Drive(session);
		session.Do("wait 2");
		float left = GameTimer.instance.currentTime;
		session.Do("hit " + Car + "/GateTrigger Checkpoint");
		// The first pays 5 a second left; the timer restarts from the first refill, 20 s.
		Assert.Equal(Mathf.RoundToInt(left * 5).ToString(), Text(Money));
		Assert.Equal(20f, GameTimer.instance.timeForLevel);
		Assert.Equal("x1", Text("Canvas/Hud/Checkpoints"));
		Assert.Equal(1, Game.totalStars);
		Assert.Equal(1, PlayerPrefs.GetInt("maxEndlessLaps"));
		Assert.Equal("1", Text("Canvas/Hud/Stars"));
		Assert.True(Active("Checkpoint/Star"));
		// The next police car joins; the checkpoint moves to a waypoint 125 to 200 units away.
		Assert.True(Player.Find("Police2").GetComponent<PoliceCarController>().playOnStart);
		Assert.Equal("2", Text("Canvas/Hud/Cops"));
		Vector3 checkpoint = Player.Find("Checkpoint").transform.position;
		Assert.Contains(AllWayPoints.instance.allWP, w => w.transform.position == checkpoint);
		float distance = Vector3.Distance(checkpoint, Player.Find(Car).transform.position);
		Assert.InRange(distance, 125, 200);

		session.Do("wait 1");
		Assert.Equal("19", Text(Timer));
		int money = ScoreVelrinorManager.instance.moneyEarned;
		left = GameTimer.instance.currentTime;
		session.Do("hit " + Car + "/GateTrigger Checkpoint");
		// Later ones pay 100 a checkpoint before and 10 a second left.
		Assert.Equal(money + 100 + Mathf.RoundToInt(left * 10), ScoreVelrinorManager.instance.moneyEarned);
		Assert.Equal(2, PlayerPrefs.GetInt("totalStars"));
		Assert.Equal("3", Text("Canvas/Hud/Cops"));
	}

	static float Distance(string a, string b)
	{
		return Vector3.Distance(Player.Find(a).transform.position, Player.Find(b).transform.position);
	}

	[Fact]
	public void PoliceChaseTrafficDrivesEnemiesBombAndPickupsHelp()
	{
		Session session = Play(1, 1);
		Drive(session);
		float police = Distance("Police1", Car), traffic = Distance("Traffic1", "Waypoints/WP01");
		session.Do("wait 0.5");
		Assert.True(Distance("Police1", Car) < police - 5);
		Assert.True(Distance("Traffic1", "Waypoints/WP01") < traffic - 5);
		// The tank drives its route at its aim speed.
		dynamicTankMovementScript tank = Player.Find("Tank").GetComponent<dynamicTankMovementScript>();
		Assert.Equal(tank.targetSpeed, tank.GetComponent<Rigidbody>().velocity.magnitude, 3);

		// Near misses in a row pay a growing combo: 50, 50, then 100.
		session.Do("hit " + Car + "/NearMiss Traffic1");
		Assert.Equal("50", Text(Money));
		session.Do("hit " + Car + "/NearMiss Traffic1", "hit " + Car + "/NearMiss Traffic1");
		Assert.Equal("200", Text(Money));

		// After the first checkpoint the helicopter flies in and bombs; the tank shells.
		session.Do("hit " + Car + "/GateTrigger Checkpoint");
		for (int i = 0; i < 100 && !Player.Find("Bomb(Clone)"); i++)
			session.Do("wait 0.1");
		Assert.True(Active("Bomb(Clone)") && Active("Shell(Clone)"));
		session.Do("hit " + Car + " Police1");
		Assert.Equal(5f, DamageReceiver.instance.floatCurrentHealth);
		// The crash is within the police hit's grace time: only the blast damages, by distance.
		session.Do("hit Bomb(Clone) " + Car);
		Assert.False(Active("Bomb(Clone)/Mesh"));
		Assert.Equal(3f, DamageReceiver.instance.floatCurrentHealth);
		// A bomb explodes once: touching it again does no more damage.
		session.Do("hit Bomb(Clone) " + Car);
		Assert.Equal(3f, DamageReceiver.instance.floatCurrentHealth);

		// Pickups: health (1 point) and time (2 s); each goes with its minimap blip.
		session.Do("hit " + Car + " HealthPickup");
		Assert.Equal(4f, DamageReceiver.instance.floatCurrentHealth);
		Assert.Equal("10% Health Added", Text("Canvas/Hud/Notification/Text"));
		Assert.False(Active("HealthPickup") || Player.Find("HealthPickup").GetComponent<PickupPoint>().targetBlip.activeSelf);
		float left = GameTimer.instance.currentTime;
		session.Do("hit " + Car + " TimePickup");
		Assert.Equal(left + 2, GameTimer.instance.timeForLevel, 2);
		Assert.False(Active("TimePickup"));
	}

	[Fact]
	public void CrashesWaterAndTimeUpEndTheRun()
	{
		// A police crash costs at least 5 of the 10 health, then none for 5 s; below 0 the car
		// blows up and a second later the run is over.
		Session session = Play(1, 1);
		Drive(session);
		session.Do("hit " + Car + " Police1", "hit " + Car + " Police1");
		Assert.Equal(5f, DamageReceiver.instance.floatCurrentHealth);
		session.Do("wait 5", "drive 1 0", "wait 0.1", "hit " + Car + " Police1");
		Assert.Equal(0f, DamageReceiver.instance.floatCurrentHealth);
		Assert.True(Player.Find(Car).GetComponent<HeroCarDisMantle>());
		Assert.Equal(GameState.Running, Game.gameState);
		session.Do("wait 1");
		Assert.Equal(GameState.GameOver, Game.gameState);
		Assert.False(Active("Canvas/Hud"));
		Assert.True(ScreenHandlerGameplay.instance.leaderBoardSCreen.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("gamesPlayed"));

		// Water ends the run 2.5 s later.
		session = Play(1, 1);
		Drive(session);
		session.Do("hit " + Car + " Water", "wait 2");
		Assert.Equal(GameState.Running, Game.gameState);
		Assert.True(Game.deathByWater);
		Assert.Equal(1, Game.achWaterCrashesCount);
		session.Do("wait 0.5");
		Assert.Equal(GameState.GameOver, Game.gameState);

		// The timer at 0 ends the run as time up; the results follow the time-up clip (2 s).
		session = Play(1, 1);
		Drive(session);
		session.Do("wait 30");
		Assert.Equal(GameState.GameOver, Game.gameState);
		Assert.True(GameManager.instance.timeUp);
		Assert.Equal("0", Text(Timer));
		Assert.False(ScreenHandlerGameplay.instance.leaderBoardSCreen.activeSelf);
		session.Do("wait 2");
		Assert.True(ScreenHandlerGameplay.instance.leaderBoardSCreen.activeSelf);
	}

	[Fact]
	public void PauseFreezesTheRunAndResumesAfterACountdown()
	{
		Session session = Play(1, 1);
		Drive(session);
		session.Do("hit " + Car + " Police1", "wait 1", "key Escape");
		Assert.True(Active("Canvas/Pause"));
		Assert.False(Active("Canvas/Hud"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(GameState.Paused, Game.gameState);
		Assert.Equal(Text(Timer), Text("Canvas/Pause/Time"));
		Assert.Equal(Text(Money), Text("Canvas/Pause/Money"));
		Assert.Equal(DamageReceiver.instance.healthBar.value, Player.Find("Canvas/Pause/Health").GetComponent<Slider>().value);
		float left = GameTimer.instance.currentTime;
		session.Do("wait 2");
		Assert.Equal(left, GameTimer.instance.currentTime);
		Assert.Equal(GameVariables.levelStartDialogue[0], Text("Canvas/Pause/Mission"));

		// Resume counts 3-2-1 over 2 s of real time, then the game runs again.
		session.Do("tap Canvas/Pause/Resume");
		Assert.True(Active("Canvas/Hud") && !Active("Canvas/Pause"));
		Assert.Equal("3", Text("Canvas/Hud/ResumeTime"));
		session.Do("wait 1");
		Assert.Equal("2", Text("Canvas/Hud/ResumeTime"));
		Assert.Equal(0f, Time.timeScale);
		session.Do("wait 1.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameState.Running, Game.gameState);
		Assert.False(Active("Canvas/Hud/ResumeTime"));

		// The pause button; the music switch is saved; restart starts the level again.
		session.Do("tap Canvas/Hud/HudRivet/Btn - Pause");
		Assert.Equal(0f, Time.timeScale);
		int music = Game.musicOn;
		session.Do("tap Canvas/Pause/Music");
		Assert.Equal(-music, PlayerPrefs.GetInt("musicMuted"));
		Assert.True(AudioManager.instance.gameplayMusic.mute && AudioManager.instance.trafficSound.All(t => t.mute));
		// Switched back on, the music is heard again.
		session.Do("tap Canvas/Pause/Music");
		Assert.False(AudioManager.instance.gameplayMusic.mute);
		session.Do("tap Canvas/Pause/Restart");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameState.Ready, Game.gameState);
		Assert.Equal(LevelProperty.instance.carStartPosition.position, Player.Find(Car).transform.position);
		session.Do("key Escape", "tap Canvas/Pause/MainMenu");
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void CheckpointsPayByTimeLeftAndGiveStarsOnlyPastTheRecord()
	{
		// Chase with a record of 5; the Sports car's head start of 2 makes the first checkpoint the
		// third, which pays 200 and 10 a second left.
		const string sports = "Car09(Clone)/GateTrigger Checkpoint";
		Session session = Play(1, 1, ("maxEndlessLaps", 5), ("totalStars", 5), ("currentCarIndex", 8));
		Drive(session);
		float left = GameTimer.instance.currentTime;
		session.Do("hit " + sports);
		Assert.Equal(200 + Mathf.RoundToInt(left * 10), ScoreVelrinorManager.instance.moneyEarned);
		Assert.Equal("Next intel at 3 checkpoint", Text("Canvas/Hud/DropMade"));
		Assert.True(Active("Checkpoint/Fuel") && !Active("Checkpoint/Star"));
		Assert.Equal("2", Text("Canvas/Hud/Cops"));
		session.Do("hit " + sports, "hit " + sports);
		Assert.Equal("Intel Collected", Text("Canvas/Hud/DropMade"));
		Assert.True(Active("Checkpoint/Star"));
		Assert.Equal(5, Game.totalStars);
		session.Do("hit " + sports);
		Assert.Equal(6, PlayerPrefs.GetInt("totalStars"));
		Assert.Equal(6, PlayerPrefs.GetInt("maxEndlessLaps"));

		// From no record the chase gives a star for each checkpoint the head start skips; reaching
		// a car's star count announces it.
		session = Play(1, 1, ("totalStars", 2), ("currentCarIndex", 8));
		Drive(session);
		session.Do("hit " + sports);
		Assert.Equal(5, PlayerPrefs.GetInt("totalStars"));
		Assert.Equal(3, PlayerPrefs.GetInt("maxEndlessLaps"));
		Assert.Equal("New Car Unlocked", Text("Canvas/Hud/Notification/Text"));

		// Pursuit and the third world give one star a checkpoint, each on its own record.
		session = Play(1, 2, ("totalStars", 10), ("currentCarIndex", 8));
		Drive(session);
		session.Do("hit " + sports, "hit " + sports);
		Assert.Equal(12, PlayerPrefs.GetInt("totalStars"));
		Assert.Equal(2, PlayerPrefs.GetInt("maxPursuitLaps"));
		session = Play(1, 3, ("totalStars", 10), ("currentCarIndex", 8));
		Drive(session);
		session.Do("hit " + sports, "key Escape", "tap Canvas/Pause/MainMenu");
		Assert.Equal(11, PlayerPrefs.GetInt("totalStars"));
		Assert.Equal(1, PlayerPrefs.GetInt("maxLapsStage3"));
		Assert.Equal(0, PlayerPrefs.GetInt("maxPursuitLaps"));
	}

	[Fact]
	public void TimerRefillsByCheckpointCountLessTheCarsBalancingAndWarnsNearTheEnd()
	{
		// The Racer (index 10): head start 2 and a gear ratio below 1.3, so 2 s off each refill.
		const string racer = "Car11(Clone)/GateTrigger Checkpoint";
		Session session = Play(1, 1, ("currentCarIndex", 10));
		Drive(session);
		session.Do("hit " + racer);
		Assert.Equal(18f, GameTimer.instance.timeForLevel);
		// Under 19 s the first warning sounds; under 17 the timer blinks.
		session.Do("wait 0.1");
		Assert.True(AudioManager.instance.timerSound.isPlaying);
		Assert.False(GameTimer.instance.IsInvoking("TimerBlink"));
		session.Do("wait 1.5");
		Assert.True(GameTimer.instance.IsInvoking("TimerBlink"));
		// A refill above 17 stops the blinking; from the fifth checkpoint the refill is 18 - 2.
		session.Do("hit " + racer, "wait 0.1");
		Assert.False(GameTimer.instance.IsInvoking("TimerBlink"));
		session.Do("hit " + racer);
		Assert.Equal(16f, GameTimer.instance.timeForLevel);
		session.Do("wait 0.1");
		Assert.True(GameTimer.instance.IsInvoking("TimerBlink"));

		// At time up the warnings stop with the run.
		session.Do("wait 17");
		Assert.Equal(GameState.GameOver, Game.gameState);
		Assert.False(GameTimer.instance.IsInvoking("TimerBlink") || AudioManager.instance.timerSound.isPlaying);
	}

	[Fact]
	public void CrashesDamageBySpeedWithAGraceTimeAndOnlyBelowZeroWreckTheCar()
	{
		Session session = Play(1, 1);
		Drive(session);
		GameObject car = Player.Find(Car), wall = null, bin = null, pursuit = null;
		Engine.Build(() =>
		{
			wall = new GameObject("Wall");
			bin = new GameObject("Bin") { tag = "Props" };
			pursuit = new GameObject("Pursuit") { tag = "PursuitCar" };
		});
		// A bin only sparks; a knock under sqrt(180) costs nothing but starts the 5 s grace, in
		// which even the police do no harm.
		Engine.Collide(car, bin, new Vector3(0, 0, 20));
		Engine.Collide(car, wall, new Vector3(0, 0, 10));
		session.Do("hit " + Car + " Police1");
		Assert.Equal(10f, DamageReceiver.instance.floatCurrentHealth);
		// A pursuit car never damages; a crash at 25 costs 25 / 5.
		session.Do("wait 5");
		Engine.Collide(car, pursuit, new Vector3(0, 0, 40));
		session.Do("wait 5");
		Engine.Collide(car, wall, new Vector3(0, 0, 25));
		Assert.Equal(5f, DamageReceiver.instance.floatCurrentHealth);
		// The police always cost at least 5: health 0 leaves the car running.
		session.Do("wait 5", "hit " + Car + " Police1", "wait 1");
		Assert.Equal(0f, DamageReceiver.instance.floatCurrentHealth);
		Assert.Equal(GameState.Running, Game.gameState);
		// The least crash over the threshold costs 5: below 0 the car blows up.
		session.Do("wait 4");
		Engine.Collide(car, wall, new Vector3(0, 0, 14));
		Assert.True(car.GetComponent<HeroCarDisMantle>());
		session.Do("wait 1");
		Assert.Equal(GameState.GameOver, Game.gameState);
	}
}
