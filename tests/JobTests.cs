/*
 * Each fact builds a level with Host.Start and its key=value options, drives it with Run commands
 * or direct Engine.Frame calls, then checks scene objects, PlayerPrefs, Host.Level or what
 * GUI.drawn recorded in the last frame. GameTest clears the state that outlives a level before
 * each fact and, on disposal, fails it if any SendMessage found no receiver.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job, run as the example runs the game.
public class JobTests : GameTest {
	[Fact]
	public void RaceStartSwitchesOnTheChosenCarsAndNoRivalInATimeTrial () {
		Host.Start("Race", "type=Mission", "car=1", "enemy=1");
		Assert.Equal("Player1", GameObject.FindWithTag("Player").name);
		Assert.Equal("Enemy1", GameObject.FindWithTag("Enemy").name);
		// A second Start in the same fact rebuilds the scene; with TimeTrial no rival car is
		// active, so FindWithTag finds none.
		Host.Start("Race", "type=TimeTrial");
		Assert.Null(GameObject.FindWithTag("Enemy"));
	}

	[Fact]
	public void DrivingTakesEngineSpeedFromTheRearWheelsAndCountsWaypoints () {
		Host.Start("Race");
		Run("speed 60", "frames 120");
		PlayerCar_Script p = Of<PlayerCar_Script>("Player");
		// Engine revs are the rear-left wheel's rpm times the current gear ratio times 3.21; the
		// next checks take pitch as revs / 7000 and drag as speed / 250, 60 / 250 = 0.24.
		Assert.Equal(p.BackLeftWheel.rpm * p.GearRatio[p.CurrentGear] * 3.21f, p.EngineRPM, 0.1f);
		Assert.Equal(p.EngineRPM / 7000, p.audio.pitch, 0.001f);
		Assert.Equal(60 / 250f, p.rigidbody.drag, 0.001f);
		Assert.Equal(2, p.myWayPoint);
	}

	[Fact]
	public void TwoLapsWinABossMissionThatPaysOnceAndAdvancesOnce () {
		Host.Start("Race", "type=Mission", "rival=Bruno", "prize=500", "boss");
		// A thousand frames give time for two laps; the win then sends the game back to Menu and
		// saves the rival as beaten, the money and the new rank.
		Run("speed 60", "frames 1000");
		Assert.Equal(2, CarCheckpoint.currentLap);
		Assert.Equal("Menu", Host.Level);
		Assert.Equal("Win", PlayerPrefs.GetString("Bruno"));
		Assert.True(PlayerPrefs.HasKey("1stAchive"));
		Assert.Equal(1, PlayerPrefs.GetInt("Mission"));
		Assert.Equal(500, PlayerPrefs.GetInt("Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("Rank"));
	}

	[Fact]
	public void RaceHudShowsSpeedGearClockAndTheRival () {
		Host.Start("Race", "rival=Mia");
		// 302 frames of 0.25 s; counted from the first frame, where scripts start, that is 301 ×
		// 0.25 = 75.25 s, which the label shows as 01:15:25.
		for(int i = 0; i < 302; i++)
			Engine.Frame(0.25f);
		CarGUI g = Of<CarGUI>("Player");
		Assert.Equal("01:15:25", Label(g.timerR));
		Run("speed 20", "frames 3");
		Assert.Equal("67", Label(g.SpeedR));
		Assert.Equal("1", Label(g.GearR));
		Assert.Equal(g.Name1, Drawn("Mia"));
		Assert.Equal(g.UpRect, Drawn("Rival0"));
	}

	[Fact]
	public void RubberBandSlowsARivalFarAheadBoostsOneCloseAndLeavesOneBetween () {
		Host.Start("Race", "type=Mission");
		AICar_Script rival = Of<AICar_Script>("Enemy");
		// Each pair is the rival's waypoint count and the speed expected next frame; at 5 the
		// rival keeps the BoostSpeed the previous case gave it.
		foreach(var (ahead, speed) in new[] { (6, rival.SlowSpeed), (4, rival.SlowSpeed), (3, rival.BoostSpeed), (5, rival.BoostSpeed) }) {
			rival.myWayPoint = ahead;
			Run("frames 1");
			Assert.Equal(speed, rival.Speed);
		}
	}

	[Fact]
	public void GamepadMovesTheMenuHighlightAndPressesMissions () {
		Host.Start("Menu", "moga");
		// The first frame starts the scripts; a key pressed now is down in the next frame and up
		// in the one after, hence two frames per key.
		Run("frames 1", "key DownArrow", "frames 2");
		Assert.Equal(new[] { "TimeTrial" }, Lit());
		Run("key UpArrow", "frames 2", "key JoystickButton0", "frames 2");
		// A is released on the same highlighted button, so GUIManager loads the level named after
		// it.
		Assert.Equal("Missions", Host.Level);
	}

	[Fact]
	public void GamepadPagesTheRivalsWithinTheirPictures () {
		Host.Start("Missions", "moga");
		// Two pictures: paging past either end leaves the index where it was.
		foreach(var (key, shown) in new[] { ("RightArrow", "Rival1"), ("RightArrow", "Rival1"), ("LeftArrow", "Rival0"), ("LeftArrow", "Rival0") }) {
			Run("key " + key, "frames 2");
			// Only the rival picture is drawn in this level, so it is the single entry.
			Assert.Equal(shown, GUI.drawn.Single().text);
		}
	}

	[Fact]
	public void MenuShowsTheSavedMoneyAndRank () {
		PlayerPrefs.SetInt("Money", 750);
		PlayerPrefs.SetInt("Rank", 3);
		Host.Start("Menu");
		Run("frames 1");
		MoneyGUI money = GameObject.Find("GUI").GetComponent<MoneyGUI>();
		Assert.Equal("750", Label(money.MoneyLabelR));
		Assert.Equal("3", Label(money.RankLabelR));
	}

	[Fact]
	public void QualityManagerSetsTheLevelItKnows () {
		// A quality name the manager does not know leaves the level at Fast, as Ultra shows.
		foreach(var (quality, level) in new[] { ("Low", QualityLevel.Fastest), ("High", QualityLevel.Good), ("Medium", QualityLevel.Fast), ("Ultra", QualityLevel.Fast) }) {
			Host.Start("Menu", "quality=" + quality);
			Run("frames 1");
			Assert.Equal(level, QualitySettings.currentLevel);
		}
	}

	[Fact]
	public void MenuCameraCirclesTheShowCarEvery12Seconds () {
		Host.Start("Menu");
		// After 3 s the camera is sampled, then 6 s and 12 s later: half a circle puts it opposite
		// through the origin, a whole one back where it was.
		Run("frames 180");
		Vector3 start = Camera.main.transform.position;
		Run("frames 360");
		Vector3 half = Camera.main.transform.position;
		Run("frames 360");
		Vector3 whole = Camera.main.transform.position;
		Assert.Equal(-start.x, half.x, 0.05f);
		Assert.Equal(-start.z, half.z, 0.05f);
		Assert.Equal(start.x, whole.x, 0.05f);
		Assert.Equal(start.z, whole.z, 0.05f);
	}

	[Fact]
	public void ShowCarSpins () {
		Host.Start("Menu");
		Run("frames 1");
		Transform car = GameObject.Find("ShowCar").transform;
		float before = car.eulerAngles.y;
		Run("frames 60");
		// 60 frames of 1/60 s at 30 degrees a second.
		Assert.Equal((before + 30) % 360, car.eulerAngles.y, 0.1f);
	}

	/// <summary>
	/// Buttons whose GUITexture shows the texture Art named Highlight.
	/// </summary>
	static string[] Lit () => Engine.objects.Where(g => g.guiTexture && g.guiTexture.texture.name == "Highlight").Select(g => g.name).ToArray();
}
