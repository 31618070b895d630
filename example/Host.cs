// The start: plays the engine's part for the game's scripts. It builds a level as the engine would
// load it, runs frames, turns typed commands into the devices' input, drives the player's car along
// the track as the physics would, and prints what the game drew. The game's logic stays in src/.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Host {
	/// <summary>
	/// Printed when a command is unknown or its values fail to parse.
	/// </summary>
	const string Commands = "commands: frames N, speed V, key K, axis NAME V, tilt X, touch Up|Down|none, click X Y, show";
	/// <summary>
	/// CheckpointRadius is the distance under which Drive counts a checkpoint as entered;
	/// WheelRadius turns the car's speed into wheel rpm.
	/// </summary>
	const float CheckpointRadius = 8, WheelRadius = 0.35f;
	public static string Level;
	static float speed;
	/// <summary>
	/// Kept after Start so that a level the game asks for later is built with the same options.
	/// </summary>
	static string[] options = new string[0];
	static bool moga;
	/// <summary>
	/// Index of the waypoint the player's car is heading for, counted without the "_WayPoints"
	/// container.
	/// </summary>
	static int next;
	/// <summary>
	/// Checkpoints the car is now within, so that each entry sends OnTriggerEnter once.
	/// </summary>
	static HashSet<Collider> inside = new HashSet<Collider>();

	public static void Main (string[] args) {
		if(args.Length == 0 || !Start(args)) {
			Console.WriteLine("usage: dotnet run --project example -- Race|Menu|Missions [type=Mission|TimeTrial|Challenge] [rival=NAME] [prize=N] [boss] [car=N] [enemy=N] [quality=High|Medium|Low] [android] [moga]");
			return;
		}
		string line;
		while(!Application.quitAsked && (line = Console.ReadLine()) != null)
			Command(line);
	}

	// LEVEL and the options that the game's other screens and the device set before it.
	public static bool Start (params string[] args) {
		// The first argument is the level and the rest are options; Main has already checked that
		// there is at least one argument.
		options = args.Skip(1).ToArray();
		moga = false;
		return Load(args[0]);
	}

	static bool Load (string level) {
		// An unknown level returns false before Engine.Clear, so the current scene stays as it is.
		Action build = level == "Race" ? Race : level == "Menu" ? Menu : level == "Missions" ? Missions : null;
		if(build == null) return false;
		Engine.Clear();
		foreach(string option in options) {
			// Options such as "boss" and "moga" need no value; the others take the text after '='.
			string[] o = option.Split('=');
			switch(o[0]) {
				case "type": GameManager.GameType = o[1]; break;
				case "rival": GameManager.EnemyName = o[1]; break;
				case "prize": GameManager.MissionPrize = int.Parse(o[1]); break;
				case "boss": GameManager.isBoss = true; break;
				case "car": CarActivator.PlayerIndex = int.Parse(o[1]); break;
				case "enemy": CarActivator.EnemyIndex = EnemyPicLoader.EnemyIndex = int.Parse(o[1]); break;
				case "quality": QualityManager.Quality = o[1]; break;
				case "android": Application.platform = RuntimePlatform.Android; break;
				case "moga": moga = true; break;
				default: Console.WriteLine("unknown option " + option); break;
			}
		}
		Level = level;
		// Each level starts with the car stopped and heading for the first waypoint.
		speed = next = 0;
		inside.Clear();
		build();
		Engine.Load();
		return true;
	}

	public static void Command (string line) {
		// The appended empty word lets w[1] be read for one-word commands, so "show" splits to
		// ["show", ""].
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
		try {
			switch(w[0]) {
				case "frames": Frames(int.Parse(w[1])); break;
				case "speed": speed = float.Parse(w[1]); break;
				case "key": Input.Press(Enum.Parse<KeyCode>(w[1])); break;
				case "axis": Input.axes[w[1]] = float.Parse(w[2]); break;
				case "tilt": Input.acceleration = new Vector3(float.Parse(w[1]), 0, 0); break;
				// An Ended touch lasts a single frame, because Frames clears the touches after
				// that frame.
				case "touch" when w[1] == "none": Input.touches = new[] { new Touch { phase = TouchPhase.Ended } }; break;
				// Matches only if a GameObject with that name exists; otherwise the default case
				// prints the command list.
				case "touch" when (w[1] == "Up" || w[1] == "Down") && GameObject.Find(w[1]):
					Vector3 p = GameObject.Find(w[1]).transform.position;
					// Turns the viewport position into pixels: (0.5, 0.1) on a 1280×800 screen
					// gives (640, 80).
					Input.touches = new[] { new Touch { phase = TouchPhase.Stationary, position = new Vector2(p.x * Screen.width, p.y * Screen.height) } };
					break;
				case "click": GUI.click = new Vector2(float.Parse(w[1]), float.Parse(w[2])); break;
				case "show": Show(); break;
				default: Console.WriteLine(Commands); break;
			}
		} catch(Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
			Console.WriteLine(Commands);
		}
	}

	// N frames at 60 a second; a level that the game asks for is loaded after its frame.
	public static void Frames (int n) {
		for(int i = 0; i < n && !Application.quitAsked; i++) {
			Engine.Frame();
			// Runs after Engine.Frame, so the car moves by that frame's deltaTime.
			Drive();
			if(Input.touches.Any(t => t.phase == TouchPhase.Ended))
				Input.touches = new Touch[0];
			string asked = Application.levelAsked;
			// Clearing the request before loading keeps it from being loaded a second time.
			Application.levelAsked = null;
			if(asked != null && !Load(asked))
				Console.WriteLine("the game asks for level " + asked);
		}
	}

	// The physics: the player's car moves along "_WayPoints" at the speed set, with its wheels on the ground
	// and turning to match, and enters the checkpoints that it comes near.
	static void Drive () {
		GameObject car = GameObject.FindWithTag("Player");
		Rigidbody body = car ? car.GetComponent<Rigidbody>() : null;
		// Nothing is driven when there is no player car, no Rigidbody, or the body is kinematic.
		if(!body || body.isKinematic) return;
		// Skip(1) drops the container's own transform, as AICar_Script does.
		Transform[] points = GameObject.Find("_WayPoints").GetComponentsInChildren<Transform>().Skip(1).ToArray();
		Transform t = car.transform;
		Vector3 to = points[next].position - t.position;
		float step = speed * Time.deltaTime;
		t.rotation = Quaternion.LookRotation(to);
		// The velocity is zero while deltaTime is zero, so the wheel rpm below is zero as well.
		body.velocity = to / to.magnitude * (Time.deltaTime > 0 ? speed : 0);
		// At speed 30 and a deltaTime of 1/60, the step is 0.5; a step that reaches the waypoint
		// puts the car on it and moves next on, wrapping back to 0.
		if(step < to.magnitude)
			t.position += to / to.magnitude * step;
		else {
			t.position = points[next].position;
			next = (next + 1) % points.Length;
		}
		foreach(WheelCollider wheel in car.GetComponentsInChildren<WheelCollider>()) {
			wheel.isGrounded = true;
			// Revolutions per minute from metres per second: at 20 m/s, 1200 / (2π·0.35) ≈ 546
			// rpm.
			wheel.rpm = body.velocity.magnitude * 60 / (2 * (float)Math.PI * WheelRadius);
		}
		foreach(Collider c in GameObject.Find("Checkpoints").GetComponentsInChildren<Collider>()) {
			bool near = (c.transform.position - t.position).magnitude < CheckpointRadius;
			// HashSet.Add returns true only on the first frame the car is near.
			if(near && inside.Add(c))
				car.SendMessage("OnTriggerEnter", c);
			// Leaving the radius lets the same checkpoint be entered again on a later lap.
			if(!near)
				inside.Remove(c);
		}
	}

	static void Show () {
		foreach(var d in GUI.drawn)
			Console.WriteLine($"{d.kind} {d.rect} {d.text}");
		// Lists only the active objects that have a GUITexture.
		foreach(GameObject g in Engine.objects.Where(g => g.activeInHierarchy && g.guiTexture))
			Console.WriteLine($"guitexture {g.name} {g.guiTexture.texture?.name}");
		GameObject car = GameObject.FindWithTag("Player"), rival = GameObject.FindWithTag("Enemy");
		if(car) {
			PlayerCar_Script p = car.GetComponent<PlayerCar_Script>();
			Console.WriteLine($"car at {car.transform.position}, gear {p.CurrentGear}, engine {p.EngineRPM:F0} rpm, torque {p.BackLeftWheel.motorTorque:F0}, steer {p.FrontLeftWheel.steerAngle:F1}, waypoints {p.myWayPoint}, lap {CarCheckpoint.currentLap}");
		}
		AICar_Script ai = rival ? rival.GetComponent<AICar_Script>() : null;
		if(ai)
			Console.WriteLine($"rival waypoints {ai.myWayPoint}, speed {ai.Speed}");
		if(Camera.main)
			Console.WriteLine("camera at " + Camera.main.transform.position);
		Console.WriteLine("level " + Level);
	}
}
