// The start: the scene Unity would load, built with what the Inspector would set, and a short drive.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Builds the scene the scripts expect on the stub engine, fills private fields the way the
/// Inspector would, and keeps the built objects in public fields so Main and the tests can reach
/// them.
/// </summary>
public class Level
{
	/// <summary>
	/// coin, timerPickup, health, checkpoint and pedestrian hold the trigger child, not its parent;
	/// coin is the last of three coins, the one at z 10.
	/// </summary>
	public GameObject game, camButton, car, coin, timerPickup, health, checkpoint, pedestrian, railing, wall, ai, sign, coinEffect, garageCamera;
	public GameObject[] cameras = new GameObject[3];
	public AnimationControl garageButtons;
	public GamePlay gamePlay;
	public Text status;

	public Level()
	{
		// Clears the live list, coroutines, pending destroys and clock, so a second Level (as the
		// tests build) does not find the first one's objects through tag lookups or Camera.main.
		Engine.Reset();
		game = new GameObject("Game", typeof(GamePlay), typeof(timer), typeof(soundControll), typeof(AudioSource), typeof(CamControll), typeof(Text));
		gamePlay = game.GetComponent<GamePlay>();
		// Set before the first Step, because GamePlay.Start writes status.text at once.
		gamePlay.status = status = game.GetComponent<Text>();
		game.GetComponent<soundControll>().impact = new AudioClip { name = "impact" };
		// All tagged MainCamera: Camera.main is the one switched on.
		Transform[] camPostion = new Transform[3], mounts = new Transform[3];
		// Slot i sits at (0, 3, -6 - i); garage mount i sits at (4i - 4, 2, -6), turned 40i - 40
		// degrees about y: mount 0 at (-4, 2, -6) turned -40, mount 2 at (4, 2, -6) turned 40.
		for (int i = 0; i < 3; i++)
		{
			cameras[i] = new GameObject("Camera " + i, typeof(Camera), typeof(AudioListener)) { tag = "MainCamera" };
			cameras[i].GetComponent<Camera>().enabled = cameras[i].GetComponent<AudioListener>().enabled = i == 0;
			camPostion[i] = new GameObject("Camera slot " + i).transform;
			camPostion[i].localPosition = new Vector3(0, 3, -6 - i);
			mounts[i] = new GameObject("Garage mount " + i).transform;
			mounts[i].localPosition = new Vector3(4 * i - 4, 2, -6);
			mounts[i].rotation = Quaternion.Euler(10, 40 * i - 40, 0);
		}
		CamControll camControll = game.GetComponent<CamControll>();
		// The names must match private instance fields of CamControll exactly, or Inspector
		// throws.
		Inspector(camControll, "allCam", cameras);
		Inspector(camControll, "sco", cameras[2].AddComponent<SmoothCameraOrbit>());
		Inspector(camControll, "camPostion", camPostion);
		// No components: it serves only as the selectedObject of the taps that Main and the tests
		// send.
		camButton = new GameObject("cam");

		car = new GameObject("Car", typeof(CarController), typeof(CarGameplay));
		CarController controller = car.GetComponent<CarController>();
		// Base tuning before any script runs; Main prints the same fields after twelve frames.
		controller.m_FullTorqueOverAllWheels = 2500;
		controller.m_ReverseTorque = 500;
		controller.m_Topspeed = 200;
		controller.m_SteerHelper = 0.6f;

		for (int z = 20; z >= 10; z -= 5)
			coin = Trigger("Coin", "coin", z, typeof(Animator));
		timerPickup = Trigger("Timer", "timer", 30, typeof(Animator));
		health = Trigger("Health", "health", 40, typeof(Animator));
		checkpoint = Trigger("Checkpoint", "lastPosition", 50);
		pedestrian = Trigger("Pedestrian", "human", 60, typeof(PathFollow), typeof(Animation));
		// The walker's waypoints are two kerb triggers at z 60 and 66; it starts on the first, so
		// its first Update only moves on to the second.
		pedestrian.transform.parent.GetComponent<PathFollow>().waypoints = new[] { Trigger("Kerb", "Untagged", 60).transform, Trigger("Kerb", "Untagged", 66).transform };
		// The railing carries its Collider itself, with no parent, so a trigger message can be
		// sent with it directly.
		railing = new GameObject("Railing", typeof(Collider)) { tag = "railing" };
		wall = new GameObject("Wall") { tag = "collision" };
		ai = new GameObject("Rival car") { tag = "AI" };

		sign = new GameObject("Sign", typeof(CameraFacingBillboard));
		new GameObject("Coin counter", typeof(CountCoin));
		coinEffect = new GameObject("Coin effect", typeof(delete), typeof(AudioSource));
		coinEffect.GetComponent<delete>().audio = new[] { new AudioClip { name = "coin" }, new AudioClip { name = "bonus" } };
		garageCamera = new GameObject("Garage camera", typeof(Flying_Camera));
		garageCamera.GetComponent<Flying_Camera>().alltarget = mounts;
		garageCamera.GetComponent<Flying_Camera>().currentMount = mounts[0];
		garageButtons = new GameObject("Garage buttons", typeof(AnimationControl)).GetComponent<AnimationControl>();
		garageButtons.animator = new[] { new GameObject("Garage door", typeof(Animator)).GetComponent<Animator>(), new GameObject("Car lift", typeof(Animator)).GetComponent<Animator>() };
	}

	// A trigger under a parent, as the car's trigger code expects.
	static GameObject Trigger(string name, string tag, float z, params Type[] parts)
	{
		GameObject parent = new GameObject(name, parts);
		parent.transform.localPosition = new Vector3(0, 0, z);
		// The child keeps local position zero, so its world position equals the parent's.
		GameObject trigger = new GameObject(name + " trigger", typeof(SphereCollider)) { tag = tag };
		trigger.transform.parent = parent.transform;
		return trigger;
	}

	// Sets a private [SerializeField] field, as the Inspector does.
	static void Inspector(object script, string field, object value)
	{
		// Finds only non-public instance fields declared on the script's own type; a public or
		// inherited private field gives null and a NullReferenceException.
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
	}

	// Arguments: PlayerPrefs as key=value, as the garage and shop save them.
	static void Main(string[] args)
	{
		// Runs before the Level is built, since scripts read PlayerPrefs in Start; e.g. car=1
		// makes GamePlay.CarNumber 2, an argument without '=' throws IndexOutOfRangeException and
		// a non-integer value a FormatException.
		foreach (string arg in args)
			PlayerPrefs.SetInt(arg.Split('=')[0], int.Parse(arg.Split('=')[1]));
		Level level = new Level();
		// Twelve frames of 0.1 s, 1.2 s of game time; the first one runs every Start.
		for (int frame = 0; frame < 12; frame++)
			Engine.Step(0.1f);
		CarController tuned = level.car.GetComponent<CarController>();
		Console.WriteLine("Torque " + tuned.m_FullTorqueOverAllWheels + ", top speed " + tuned.m_Topspeed + ", steer helper " + tuned.m_SteerHelper);
		Console.WriteLine("Garage camera at " + level.garageCamera.transform.position);
		foreach (GameObject pickup in new[] { level.coin, level.timerPickup, level.health })
		{
			level.car.SendMessage("OnTriggerEnter", pickup.GetComponent<Collider>());
			Engine.Step(0.1f);
		}
		Console.WriteLine(level.status.text + ", " + timer.timeLeft + " s left");
		level.car.SendMessage("OnCollisionEnter", new Collision { gameObject = level.wall, relativeVelocity = new Vector3(0, 0, 12), contacts = new ContactPoint[2] });
		Engine.Step(0.1f);
		Console.WriteLine("Crash: " + level.status.text);
		BaseEventData tap = new BaseEventData { selectedObject = level.camButton };
		CamControll camControll = level.game.GetComponent<CamControll>();
		camControll.changeCamera(tap);
		camControll.changeCameraUp(tap);
		Console.WriteLine("Camera on: " + Camera.main.name);
		level.car.transform.rotation = Quaternion.Euler(0, 0, 180);
		Engine.Step(0.1f);
		Console.WriteLine(level.status.text);
	}
}
