// Stand-in for the Unity engine's IMGUI, devices, settings and plain components, the part the
// game's scripts call. GUI records what it draws and takes the click the host gives; the devices
// are fields that the host sets; Application.LoadLevel only records the level asked for.
using System.Collections.Generic;

namespace UnityEngine {
	public class Texture2D : Object { }
	public class GUIStyle { }
	public class GUISkin : Object {
		public GUIStyle[] customStyles;
	}
	public enum ScaleMode { ScaleToFit }

	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;
		// What this frame drew, in screen space: "label", "texture" or "button", with text or texture name.
		public static List<(string kind, Rect rect, string text)> drawn = new List<(string, Rect, string)>();
		// A click for this frame at a screen point, top-left origin; the first button under it takes it.
		public static Vector2? click;

		static Rect Put (string kind, Rect r, string text) {
			r = new Rect(r.x * matrix.scale.x + matrix.offset.x, r.y * matrix.scale.y + matrix.offset.y, r.width * matrix.scale.x, r.height * matrix.scale.y);
			drawn.Add((kind, r, text));
			return r;
		}
		public static void DrawTexture (Rect r, Texture2D t, ScaleMode mode, bool alphaBlend, float aspect) { Put("texture", r, t ? t.name : ""); }
		public static void Label (Rect r, string text, GUIStyle style) { Put("label", r, text); }
		public static bool Button (Rect r, string text, GUIStyle style) {
			r = Put("button", r, text);
			if(click == null || !r.Contains(click.Value)) return false;
			click = null;
			return true;
		}
	}

	public enum KeyCode { None, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, JoystickButton0 }
	public enum TouchPhase { Stationary, Ended }
	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		// Down in the next frame, up in the one after.
		public static void Press (KeyCode key) { pressed.Add(key); }
		internal static void Next () {
			up = down;
			down = pressed;
			pressed = new HashSet<KeyCode>();
		}
		public static bool GetKeyDown (KeyCode key) => down.Contains(key);
		public static bool GetKeyUp (KeyCode key) => up.Contains(key);
		public static float GetAxis (string name) => axes.GetValueOrDefault(name);
	}

	// Placed in viewport space by its transform's position, sized by its pixel inset.
	public class GUITexture : Behaviour {
		public Texture2D texture;
		public Rect pixelInset;
		public bool HitTest (Vector2 p) => new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Contains(p);
	}

	public enum RuntimePlatform { WindowsPlayer, Android }
	public static class Application {
		public static RuntimePlatform platform;
		public static string levelAsked;
		public static bool quitAsked;
		public static void LoadLevel (string name) { levelAsked = name; }
		public static void Quit () { quitAsked = true; }
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}
	public static class Screen {
		public static int width = 1280, height = 800;
	}

	public class Rigidbody : Component {
		public Vector3 velocity, centerOfMass;
		public float drag;
		public bool isKinematic;
	}
	public class Collider : Component { }
	public class WheelCollider : Collider {
		public bool isGrounded;
		public float rpm, motorTorque, steerAngle;
	}
	public class AudioSource : Behaviour {
		public float pitch = 1;
		public bool mute;
		public void Play () { }
	}
	public static class AudioListener {
		public static bool pause;
	}
	public class Camera : Behaviour {
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public enum QualityLevel { Fastest, Fast, Good }
	public static class QualitySettings {
		public static QualityLevel currentLevel;
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static bool HasKey (string key) => prefs.ContainsKey(key);
		public static int GetInt (string key) => prefs.TryGetValue(key, out object v) ? (int)v : 0;
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static string GetString (string key) => prefs.TryGetValue(key, out object v) ? (string)v : "";
		public static void SetString (string key, string value) { prefs[key] = value; }
		public static void DeleteAll () { prefs.Clear(); }
	}
}
