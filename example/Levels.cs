// The levels, built as the engine would load their scenes; the art is blank textures named after
// the fields that hold them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Host {
	// A ring of 8 waypoints, checkpoint 0 on the first; the cars start just before it.
	public static void Race () {
		// The track is a ring of radius 100 about the origin: Ring(i * 45) puts WayPoint0 at (0,
		// 0, 100), WayPoint2 at (100, 0, 0), and so on round eight points.
		GameObject track = new GameObject("_WayPoints");
		for(int i = 0; i < 8; i++)
			Child(track, "WayPoint" + i, Ring(i * 45));
		GameObject checks = new GameObject("Checkpoints");
		// Checkpoint i sits at i * 90 degrees, on top of WayPoint(2i); each gets a Collider, and
		// the array of their transforms is shared by every player car at the end of the loop
		// below.
		Transform[] checkpoints = Enumerable.Range(0, 4).Select(i => Child(checks, "Checkpoint" + i, Ring(i * 90)).AddComponent<Collider>().transform).ToArray();
		// The x is a viewport fraction: 0.9 on the 1280-wide screen centres the 128-pixel pedal at
		// x 1152, and 0.1 at x 128.
		Pedal("Up", 0.9f);
		Pedal("Down", 0.1f);
		// Builds the gamepad manager, PlayServices and the main camera; the camera it returns is
		// not needed here.
		Services();
		// The cars come back inactive, so components added to them now only get Awake and OnEnable
		// once a car is switched on.
		foreach(GameObject car in Cars("Player", false)) {
			car.AddComponent<Rigidbody>();
			car.AddComponent<AudioSource>();
			PlayerCar_Script p = car.AddComponent<PlayerCar_Script>();
			p.FrontLeftWheel = car.AddComponent<WheelCollider>();
			p.FrontRightWheel = car.AddComponent<WheelCollider>();
			p.BackLeftWheel = car.AddComponent<WheelCollider>();
			p.BackRightWheel = car.AddComponent<WheelCollider>();
			p.GearRatio = new[] { 4.31f, 2.71f, 1.88f, 1.41f, 1.13f, 0.93f };
			// Art fills CarGUI's public Texture2D fields with blank textures named after those
			// fields, so a test can find what was drawn by that name.
			CarGUI g = Art(car.AddComponent<CarGUI>());
			g.mySkin = Skin();
			// EnemyPic is an array, which Art skips, so the two rival textures are set here.
			g.EnemyPic = Rivals();
			// The rects lie inside the 1280x800 screen: the speedometer ends at x 1030 + 250 =
			// 1280 and y 550 + 250 = 800, the bottom-right corner.
			g.SpeedoMeterR = new Rect(1030, 550, 250, 250);
			g.SpeedR = new Rect(1100, 680, 100, 40);
			g.GearR = new Rect(1100, 730, 100, 40);
			g.TimerR = new Rect(540, 0, 200, 60);
			g.timerR = new Rect(560, 10, 160, 40);
			g.PauseR = new Rect(0, 0, 100, 100);
			g.HelpR = new Rect(1180, 0, 100, 100);
			g.HelpInfoR = new Rect(240, 100, 800, 600);
			g.StatusR = new Rect(0, 150, 260, 200);
			g.UpRect = new Rect(10, 160, 80, 80);
			g.DownRect = new Rect(10, 260, 80, 80);
			g.Name1 = new Rect(100, 180, 150, 40);
			g.Name2 = new Rect(100, 280, 150, 40);
			g.ResumeR = new Rect(490, 300, 300, 80);
			g.MainMenuR = new Rect(490, 420, 300, 80);
			g.WinR = new Rect(340, 200, 600, 400);
			g.TimeTrialR = new Rect(240, 100, 800, 600);
			g.TotalTimeR = new Rect(560, 330, 200, 40);
			g.MenuR = new Rect(340, 560, 250, 80);
			g.PostR = new Rect(690, 560, 250, 80);
			car.AddComponent<CarCheckpoint>().checkPointArray = checkpoints;
		}
		// Rival cars only get the waypoint follower: no Rigidbody, wheels or HUD.
		foreach(GameObject car in Cars("Enemy", true))
			car.AddComponent<AICar_Script>();
	}

	// The eight buttons with their highlight, the money and rank, and a show car that the camera
	// circles.
	public static void Menu () {
		GameObject showCar = new GameObject("ShowCar");
		// 30 degrees a second about y, so 60 frames of 1/60 s turn the car 30 degrees.
		showCar.AddComponent<Rotate>().speed = new Vector3(0, 30, 0);
		// Services returns the main camera, which then circles the show car.
		Services().AddComponent<CarCamAround>().target = showCar.transform;
		GameObject gui = new GameObject("GUI");
		gui.AddComponent<GUIManager>();
		gui.AddComponent<QualityManager>();
		MoneyGUI money = Art(gui.AddComponent<MoneyGUI>());
		money.mySkin = Skin();
		money.MoneyTexR = new Rect(880, 20, 380, 80);
		money.MoneyIconR = new Rect(890, 30, 60, 60);
		money.MoneyLabelR = new Rect(960, 40, 280, 40);
		money.RankTexR = new Rect(880, 110, 380, 80);
		money.RankIconR = new Rect(890, 120, 60, 60);
		money.RankLabelR = new Rect(960, 130, 280, 40);
		MogaMenu menu = new GameObject("MogaMenu").AddComponent<MogaMenu>();
		// Each name must be a public field of MogaMenu, or GetField gives null and SetValue
		// throws; GUIManager also uses the name as the level to load, except for Exit and
		// Leaderboard.
		foreach(string name in new[] { "Missions", "Challenges", "TimeTrial", "Leaderboard", "Garage", "Settings", "HelpButton", "Exit" }) {
			GameObject button = new GameObject(name);
			// Art gives the button Normal and Highlight textures named after those fields; it
			// starts showing Normal, and MogaButton swaps between the two.
			button.AddComponent<GUITexture>().texture = Art(button.AddComponent<MogaButton>()).Normal;
			typeof(MogaMenu).GetField(name).SetValue(menu, button);
		}
	}

	// The rivals' pictures, paged by the gamepad.
	public static void Missions () {
		MogaManager();
		GameObject screen = new GameObject("MissionScreen");
		EnemyPicLoader pictures = screen.AddComponent<EnemyPicLoader>();
		pictures.EnemyPics = Rivals();
		pictures.EnemyPicR = new Rect(440, 200, 400, 400);
		screen.AddComponent<MogaMission>();
	}

	static void MogaManager () {
		// The connection flag comes from the moga field, so a level built without it ignores the
		// gamepad.
		new GameObject("MogaControllerManager").AddComponent<Moga_ControllerManager>().connected = moga;
	}

	static GameObject Services () {
		MogaManager();
		new GameObject("PlayServices").AddComponent<PlayServices>();
		// The MainCamera tag is what lets Camera.main find this object.
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 1.25f, -5);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<ClickSound>();
		// The blur is built switched off.
		camera.AddComponent<BlurEffect>().enabled = false;
		return camera;
	}

	// Two cars, switched off, under a CarActivator.
	static GameObject[] Cars (string tag, bool ai) {
		CarActivator activator = new GameObject(tag + "s").AddComponent<CarActivator>();
		activator.isAI = ai;
		// Both cars start at the same point, Ring(-6) = (100 sin -6°, 0, 100 cos -6°) ≈ (-10.5, 0,
		// 99.5), just short of WayPoint0 at (0, 0, 100).
		activator.Cars = Enumerable.Range(0, 2).Select(i => Child(activator.gameObject, tag + i, Ring(-6))).ToArray();
		foreach(GameObject car in activator.Cars) {
			car.tag = tag;
			// Switched off so Engine.Load wakes none of them; only a car that is later set active
			// runs its scripts.
			car.SetActive(false);
		}
		return activator.Cars;
	}

	static void Pedal (string name, float x) {
		GameObject pedal = new GameObject(name);
		pedal.transform.position = new Vector3(x, 0.15f, 0);
		GUITexture t = pedal.AddComponent<GUITexture>();
		t.texture = new Texture2D { name = name };
		t.pixelInset = new Rect(-64, -64, 128, 128);
	}

	static GameObject Child (GameObject parent, string name, Vector3 position) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.position = position;
		return g;
	}

	/// <summary>
	/// Angles are measured from +z towards +x, seen from above, on a circle of radius 100.
	/// </summary>
	static Vector3 Ring (double degrees) => new Vector3(100 * (float)Math.Sin(degrees * Math.PI / 180), 0, 100 * (float)Math.Cos(degrees * Math.PI / 180));

	static T Art<T> (T c) where T : Component {
		// GetFields returns only public fields, and only those whose type is exactly Texture2D get
		// a texture; arrays and other types are left unset.
		foreach(FieldInfo f in typeof(T).GetFields())
			if(f.FieldType == typeof(Texture2D))
				f.SetValue(c, new Texture2D { name = f.Name });
		return c;
	}

	/// <summary>
	/// Three empty custom styles, so scripts that index customStyles[0..2] find an entry.
	/// </summary>
	static GUISkin Skin () => new GUISkin { customStyles = new GUIStyle[3] };

	static Texture2D[] Rivals () => new[] { new Texture2D { name = "Rival0" }, new Texture2D { name = "Rival1" } };
}
