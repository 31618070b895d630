using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a level as the example does, with the state that lasts between levels cleared,
// and ends with no message that nothing received.
public abstract class GameTest : IDisposable {
	protected readonly StringWriter output = new StringWriter();

	protected GameTest () {
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		GameManager.GameType = GameManager.EnemyName = null;
		GameManager.MissionPrize = 0;
		GameManager.isBoss = false;
		CarActivator.PlayerIndex = CarActivator.EnemyIndex = EnemyPicLoader.EnemyIndex = 0;
		Application.platform = RuntimePlatform.WindowsPlayer;
		Input.axes.Clear();
		Input.acceleration = Vector3.zero;
		Input.touches = new Touch[0];
		Time.time = 0;
		Time.timeScale = 1;
	}

	public void Dispose () {
		Assert.DoesNotContain("has no receiver", output.ToString());
	}

	protected static void Run (params string[] commands) {
		foreach(string command in commands)
			Host.Command(command);
	}

	protected static void Click (Rect r) {
		Run($"click {r.x + 1} {r.y + 1}", "frames 1");
	}

	protected static T Of<T> (string tag) where T : Component => GameObject.FindWithTag(tag).GetComponent<T>();

	// Where this frame drew the text or texture.
	protected static Rect Drawn (string text) => GUI.drawn.First(d => d.text == text).rect;

	protected static string Label (Rect r) => GUI.drawn.First(d => d.kind == "label" && d.rect.Equals(r)).text;
}
