/*
 * xUnit tests that rebuild the Level scene and drive it by Engine.Step, SendMessage and direct
 * calls, then check status text, tuning from PlayerPrefs, camera switching, triggers, crashes,
 * timers and self-removal. Most tests call StartLevel, which builds a fresh Level and runs one
 * frame so every Start has run. timer.timeLeft, GamePlay.GameStart and Handheld.vibrations are
 * static, so tests read them relative to their values at the start.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// One class, so the tests run one after another on the engine's one scene.
public class JobTests
{
	Level level;

	/// <summary>
	/// xUnit makes a new instance for each test, so saved PlayerPrefs are cleared before every
	/// test.
	/// </summary>
	public JobTests() { PlayerPrefs.DeleteAll(); }

	void StartLevel()
	{
		level = new Level();
		// One 0.1 s frame runs every script's Start, then Update; game time is then 0.1.
		Engine.Step(0.1f);
	}

	/// <summary>
	/// Sends the collider on the given object itself, so it must have one: a trigger child or the
	/// railing.
	/// </summary>
	void Enter(GameObject trigger) => level.car.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());

	void Crash(GameObject other) =>
		level.car.SendMessage("OnCollisionEnter", new Collision { gameObject = other, relativeVelocity = Vector3.forward * 10, contacts = new ContactPoint[2] });

	[Fact]
	public void GarageButtonPlaysStateOneOnEveryAnimator()
	{
		StartLevel();
		level.garageButtons._animator();
		Assert.All(level.garageButtons.animator, a => Assert.Equal("1", a.state));
	}

	[Fact]
	public void CamButtonCyclesCamerasAndPlacesCameraTwoOnce()
	{
		PlayerPrefs.SetInt("car", 1);
		StartLevel();
		CamControll cam = level.game.GetComponent<CamControll>();
		var tap = new BaseEventData { selectedObject = level.camButton };
		Transform camera2 = level.cameras[2].transform;
		// Two letters per camera, C for an enabled Camera and A for an enabled AudioListener, then
		// camera 2's ignoretouch.
		Func<string> on = () => string.Concat(level.cameras.Select(c => (c.GetComponent<Camera>().enabled ? "C" : "-") + (c.GetComponent<AudioListener>().enabled ? "A" : "-")))
			+ camera2.GetComponent<UnityStandardAssets.Cameras.SmoothCameraOrbit>().ignoretouch;

		cam.changeCamera(tap);
		cam.changeCameraUp(tap);
		// A press on another object must not switch: after one full tap on the cam button only
		// camera 1 is on.
		cam.changeCamera(new BaseEventData { selectedObject = level.car });
		Assert.Equal("--CA--True", on());
		cam.changeCamera(tap);
		cam.changeCameraUp(tap);
		Assert.Equal("----CAFalse", on());
		Assert.Equal("(0.00, 3.00, -7.00)", camera2.localPosition.ToString());
		camera2.localPosition = Vector3.up;
		// Here a press with no release already switches back to camera 0; the two further presses
		// show camera 2 keeps the position it was given.
		cam.changeCamera(tap);
		Assert.Equal("CA----True", on());
		cam.changeCamera(tap);
		cam.changeCamera(tap);
		Assert.Equal(Vector3.up, camera2.localPosition);
	}

	[Fact]
	public void SignTurnsWithTheMainCameraFromOneSecondOn()
	{
		StartLevel();
		level.cameras[0].transform.rotation = Quaternion.Euler(20, 70, 10);
		Engine.Step(0.5f);
		Engine.Step(0.4f);
		// Game time has run 0.1, 0.6 and 1.0 with the sign still unturned; after 1.1 and 1.2 it
		// has camera 0's angles.
		Assert.Equal(default, level.sign.transform.eulerAngles);
		Engine.Step(0.1f);
		Engine.Step(0.1f);
		Assert.Equal("(20.00, 70.00, 10.00)", level.sign.transform.eulerAngles.ToString());
	}

	string Tuned()
	{
		StartLevel();
		var car = level.car.GetComponent<UnityStandardAssets.Vehicles.Car.CarController>();
		return car.m_FullTorqueOverAllWheels + " " + car.m_ReverseTorque + " " + car.m_Topspeed + " " + car.m_SteerHelper;
	}

	[Fact]
	public void ShopUpgradesOfTheSelectedCarTuneTheirOwnStat()
	{
		PlayerPrefs.SetInt("car", 2);
		PlayerPrefs.SetInt("2_shope_1_1", 1);
		PlayerPrefs.SetInt("2_shope_1_4", 2);
		PlayerPrefs.SetInt("2_shope_3_2", 5);
		// An upgrade key of car 1 while car 2 is selected must not count.
		PlayerPrefs.SetInt("1_shope_2_1", 5);
		Assert.Equal("2000 400 110 0.6", Tuned());
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("0_shope_2_3", 2);
		Assert.Equal("1375 275 140 0.33", Tuned());
	}

	[Fact]
	public void RollingOverFailsTheLevelOnce()
	{
		StartLevel();
		foreach (float roll in new[] { 79f, 281f, 180f })
		{
			Assert.True(GamePlay.GameStart);
			level.car.transform.rotation = Quaternion.Euler(0, 30, roll);
			Engine.Step(0.1f);
		}
		Assert.Equal("Level failed", level.status.text);
		level.status.text = "";
		// Clearing the text and stepping again shows the failure is not reported a second time.
		Engine.Step(0.1f);
		Assert.Equal("", level.status.text);
	}

	[Fact]
	public void PickupsGiveCoinsTimeAndLifeThenGo()
	{
		StartLevel();
		float timeLeft = timer.timeLeft;
		foreach (GameObject pickup in new[] { level.coin, level.timerPickup, level.health })
		{
			Enter(pickup);
			Assert.False(pickup.GetComponent<Collider>().enabled);
			Assert.True(pickup.transform.parent.GetComponent<Animator>().bools["jump"]);
		}
		// The first frame already took 0.1 s off timeLeft, so the test compares with its value
		// after StartLevel.
		Assert.Equal(timeLeft + 10, timer.timeLeft);
		Assert.Equal("Coins: 10  Life: 110", level.status.text);
		// Entered at 0.1 s; game time 1.9 keeps the coin, 2.2 has removed its parent and, with it,
		// the child.
		Engine.Step(1.8f);
		Assert.Contains(level.coin, Engine.Live);
		Engine.Step(0.3f);
		Assert.DoesNotContain(level.coin.transform.parent.gameObject, Engine.Live);
	}

	[Fact]
	public void CheckpointIsRecordedOnlyAfterTheFirstSecond()
	{
		StartLevel();
		// At 0.6 s of game time the checkpoint is ignored; at 1.2 s it records the car's position
		// and angles.
		Engine.Step(0.5f);
		Enter(level.checkpoint);
		Assert.Null(level.gamePlay.lastPostionObject);
		Engine.Step(0.6f);
		level.car.transform.position = new Vector3(1, 0, 50);
		level.car.transform.rotation = Quaternion.Euler(0, 90, 0);
		Enter(level.checkpoint);
		Assert.Same(level.checkpoint, level.gamePlay.lastPostionObject);
		Assert.Equal("(1.00, 0.00, 50.00) (0.00, 90.00, 0.00)", level.gamePlay.newPostion + " " + level.gamePlay.newRotaion);
	}

	[Fact]
	public void HittingAPedestrianStopsHimAndFailsTheLevel()
	{
		StartLevel();
		Transform human = level.pedestrian.transform.parent;
		Engine.Step(0.1f);
		Enter(level.pedestrian);
		Engine.Step(0.1f);
		// The first frame's Update only switched waypoints, the second moved 0.1 toward z 66;
		// after the hit he stays at 60.1.
		Assert.Equal("(0.00, 0.00, 60.10)", human.position.ToString());
		Assert.Equal("fall_down", human.GetComponent<Animation>().playing);
		Assert.False(GamePlay.GameStart);
	}

	[Fact]
	public void RailingGetsOneRigidbody()
	{
		StartLevel();
		Enter(level.railing);
		Enter(level.railing);
		Assert.Single(level.railing.components.OfType<Rigidbody>());
	}

	[Fact]
	public void CrashesCostCoinsPerContactAndShakeTheCameraWhileTheRaceRuns()
	{
		StartLevel();
		int vibrations = Handheld.vibrations;
		Crash(level.wall);
		Assert.Equal("impact", level.game.GetComponent<AudioSource>().clip.name);
		Assert.Equal(-40, level.gamePlay.coins);
		Assert.Equal(0.6f, level.cameras[0].transform.localPosition.y, 4);
		Engine.Step(0.1f);
		Crash(level.ai);
		Assert.Equal(1f, level.cameras[0].transform.localPosition.y, 4);
		Assert.Equal(vibrations + 4, Handheld.vibrations);
		Crash(level.railing);
		// The railing was hit at 0.2 s; at 3.1 s it is still live, at 3.3 s gone.
		Engine.Step(2.9f);
		Assert.Contains(level.railing, Engine.Live);
		Engine.Step(0.2f);
		Assert.DoesNotContain(level.railing, Engine.Live);

		level.gamePlay.levelFailed();
		// Even after the level has failed, a wall crash still lowers the coins, to -80.
		Crash(level.wall);
		Assert.Equal(-80, level.gamePlay.coins);
	}

	[Fact]
	public void RaceTimerRunningOutFailsTheLevel()
	{
		StartLevel();
		timer.timeLeft = 0.05f;
		Engine.Step(0.1f);
		Assert.Equal("Level failed", level.status.text);
	}

	[Fact]
	public void CoinCounterLogsTheTaggedCoins()
	{
		System.IO.TextWriter console = Console.Out, log = new System.IO.StringWriter();
		Console.SetOut(log);
		// Built without StartLevel so the console is redirected before the first frame runs the
		// Starts; three coin triggers plus this one make 4.
		new Level();
		new GameObject("Coin") { tag = "coin" };
		Engine.Step(0.1f);
		Console.SetOut(console);
		Assert.Contains("4", log.ToString().Split(Environment.NewLine));
	}

	[Fact]
	public void CoinEffectPlaysItsClipAndRemovesItself()
	{
		StartLevel();
		level.coinEffect.GetComponent<delete>().coinSound(1);
		AudioSource sound = level.coinEffect.GetComponent<AudioSource>();
		Assert.True(sound.isPlaying && sound.clip.name == "bonus");
		// Started at 0.1 s; game time 2.9 keeps the effect, 3.1 has removed it.
		Engine.Step(2.8f);
		Assert.Contains(level.coinEffect, Engine.Live);
		Engine.Step(0.2f);
		Assert.DoesNotContain(level.coinEffect, Engine.Live);

		StartLevel();
		level.coinEffect.GetComponent<delete>().deleteMe();
		Engine.Step(0.1f);
		Assert.DoesNotContain(level.coinEffect, Engine.Live);
	}

	[Fact]
	public void GarageCameraGlidesToTheChosenMount()
	{
		PlayerPrefs.SetInt("UINumber", 1);
		StartLevel();
		Flying_Camera garage = level.garageCamera.GetComponent<Flying_Camera>();
		Assert.Equal("(0.00, 0.20, -0.60) (1.00, 0.00, 0.00)", garage.transform.position + " " + garage.transform.eulerAngles);
		garage.setMount(garage.alltarget[2]);
		Engine.Step(0.1f);
		// The expected values equal a tenth of the way per frame: from the origin toward mount 1
		// at (0, 2, -6) gives (0, 0.2, -0.6), then a tenth toward mount 2 at (4, 2, -6) gives
		// (0.4, 0.38, -1.14).
		Assert.Equal("(0.40, 0.38, -1.14)", garage.transform.position.ToString());

		PlayerPrefs.SetInt("UINumber", 3);
		StartLevel();
		Assert.Equal("(-0.40, 0.20, -0.60)", level.garageCamera.transform.position.ToString());
	}
}
