/*
 * Drives the game through Host.Start with a scene and options, then Run commands, Click on
 * rectangles and Of lookups, and checks game state, GUI.drawn, PlayerPrefs and the output log.
 * Each test states one rule, usually as a table of cases run in turn. Finish builds a finished
 * race for the payout and time-trial tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : GameTest {
	[Fact]
	public void GearsShiftUpKeepAndShiftDown () {
		Host.Start("Race");
		PlayerCar_Script p = Of<PlayerCar_Script>("Player");
		// Cases run in order on one car, so 30 keeps gear 4 only because 60 came first.
		foreach(var (speed, gear) in new[] { (60, 4), (30, 4), (5, 1) }) {
			Run("speed " + speed, "frames 2");
			Assert.Equal(gear, p.CurrentGear);
		}
	}

	[Fact]
	public void PicturesAndNamesFollowThePositionsAndATieFavoursThePlayer () {
		Host.Start("Race", "type=Mission", "rival=Mia");
		CarGUI g = Of<CarGUI>("Player");
		// Waypoint counts decide the order: 3 against 1 puts the player ahead, 1 against 3 behind,
		// and the 2 against 2 tie still puts the player on top.
		foreach(var (mine, theirs, ahead) in new[] { (3, 1, true), (1, 3, false), (2, 2, true) }) {
			Of<PlayerCar_Script>("Player").myWayPoint = mine;
			Of<AICar_Script>("Enemy").myWayPoint = theirs;
			Run("frames 1");
			Assert.Equal(ahead ? g.UpRect : g.DownRect, Drawn("PlayerPic"));
			Assert.Equal(ahead ? g.Name1 : g.Name2, Drawn("Player"));
			Assert.Equal(ahead ? g.DownRect : g.UpRect, Drawn("Rival0"));
			Assert.Equal(ahead ? g.Name2 : g.Name1, Drawn("Mia"));
		}
	}

	[Fact]
	public void APlainWinPaysALossOrTieDoesNotAndEachShowsOneAd () {
		int races = 0;
		// With the rival held at 2 by Finish, 6 wins, 1 loses and 2 ties, and only the win pays
		// the 300 prize.
		foreach(var (mine, won) in new[] { (6, true), (1, false), (2, false) }) {
			PlayerPrefs.DeleteAll();
			Finish(mine, "type=Challenge", "rival=Mia", "prize=300");
			Assert.Contains(GUI.drawn, d => d.text == (won ? "showWin" : "showLose"));
			Run("frames 150");
			Assert.Equal("Menu", Host.Level);
			Assert.Equal(won ? 300 : 0, PlayerPrefs.GetInt("Money"));
			Assert.False(PlayerPrefs.HasKey("Mia"));
			// The output log builds up across the loop, so the ad call count must grow by exactly
			// one per race.
			Assert.Equal(++races, output.ToString().Split("displayInterstital").Length - 1);
		}
	}

	[Fact]
	public void ATimeTrialKeepsAndSendsOnlyALowerTime () {
		// A best of 0 leaves MyScore unset, 5000 is beaten and replaced, and 10 beats this run so
		// it is kept.
		foreach(int best in new[] { 0, 5000, 10 }) {
			PlayerPrefs.DeleteAll();
			if(best > 0)
				PlayerPrefs.SetInt("MyScore", best);
			Finish(0, "type=TimeTrial");
			var sent = GameObject.Find("PlayServices").GetComponent<PlayServices>().scores;
			Assert.Contains(GUI.drawn, d => d.text == "TimeScreen");
			Assert.Equal(best == 10 ? 0 : 1, sent.Count);
			// The ternary keeps sent[0] from being read when nothing was sent.
			Assert.Equal(best == 10 ? 10 : sent[0], PlayerPrefs.GetInt("MyScore"));
		}
	}

	[Fact]
	public void HelpStopsThePauseButtonAndPauseResumesOrLeaves () {
		Host.Start("Race", "type=Mission");
		Run("frames 1");
		CarGUI g = Of<CarGUI>("Player");
		PlayerCar_Script p = Of<PlayerCar_Script>("Player");
		Click(g.HelpR);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains(GUI.drawn, d => d.text == "HelpInfo");
		// With help open, the pause button must not disable the car.
		Click(g.PauseR);
		Assert.True(p.enabled);
		Click(g.HelpR);
		Assert.Equal(1, Time.timeScale);
		// Escape pauses after help is closed, stopping both the car and time.
		Run("key Escape", "frames 2");
		Assert.False(p.enabled);
		Assert.Equal(0, Time.timeScale);
		Click(g.ResumeR);
		Assert.True(p.enabled);
		Assert.Equal(1, Time.timeScale);
		Click(g.PauseR);
		Click(g.MainMenuR);
		Assert.Equal("Menu", Host.Level);
	}

	[Fact]
	public void ResetPutsTheCarOnTheLastWaypointThenRestsTwoSeconds () {
		Host.Start("Race");
		Run("speed 60", "frames 120", "speed 0");
		PlayerCar_Script p = Of<PlayerCar_Script>("Player");
		Rect reset = new Rect(0, 668, 128, 128);
		Click(reset);
		Assert.Equal(p.wayPoint.position, p.transform.position);
		Run("speed 60", "frames 30", "speed 0");
		Vector3 away = p.transform.position;
		// Only 30 frames after the last reset, so this click must leave the car where it is.
		Click(reset);
		Assert.Equal(away, p.transform.position);
		// 130 frames after the first reset, the rest period is over.
		Run("frames 100");
		Click(reset);
		Assert.Equal(p.wayPoint.position, p.transform.position);
	}

	[Fact]
	public void OnlyTheNextCheckpointCountsAndCheckpointZeroCountsALap () {
		Host.Start("Race");
		Run("frames 1");
		Collider[] checkpoints = GameObject.Find("Checkpoints").GetComponentsInChildren<Collider>();
		// Starting at lap 0, checkpoint 2 is ignored, 0 starts lap 1, a repeated 0 is ignored, and
		// 1, 2, 3 then 0 complete lap 2.
		foreach(var (checkpoint, lap) in new[] { (2, 0), (0, 1), (0, 1), (1, 1), (2, 1), (3, 1), (0, 2) }) {
			GameObject.FindWithTag("Player").SendMessage("OnTriggerEnter", checkpoints[checkpoint]);
			Assert.Equal(lap, CarCheckpoint.currentLap);
		}
	}

	[Fact]
	public void MenuMovesFollowTheButtonsNeighboursAndReEnablingReturnsToMissions () {
		Host.Start("Menu", "moga");
		foreach(var (key, lit) in new[] { ("RightArrow", "Challenges"), ("UpArrow", "Exit"), ("LeftArrow", "HelpButton"), ("LeftArrow", "Settings"),
			("LeftArrow", "Garage"), ("UpArrow", "TimeTrial"), ("LeftArrow", "Leaderboard"), ("DownArrow", "Exit") }) {
			Run("key " + key, "frames 2");
			// Single fails unless exactly one button shows the highlight texture.
			Assert.Equal(lit, Engine.objects.Single(b => b.guiTexture && b.guiTexture.texture.name == "Highlight").name);
		}
		MogaMenu menu = GameObject.Find("MogaMenu").GetComponent<MogaMenu>();
		// Turning the menu off and on again sends the selection back to Missions.
		menu.enabled = false;
		menu.enabled = true;
		Assert.Equal(menu.Missions, menu.SelectedButton);
		Assert.Equal("Highlight", menu.Missions.guiTexture.texture.name);
	}

	[Fact]
	public void EachPlatformDrivesAndSteersFromItsOwnInput () {
		foreach(var (options, input, torque, steer) in new[] {
			(new string[0], new[] { "axis Vertical 1", "axis Horizontal 0.5" }, -1, 17.5f),
			(new[] { "android" }, new[] { "touch Up", "tilt 0.5" }, -1, 20f),
			(new[] { "android", "moga" }, new[] { "axis Vertical 1", "axis LookHorizontal 0.5" }, 1, 10f) }) {
			Host.Start(new[] { "Race" }.Concat(options).ToArray());
			Run(input);
			Run("frames 3");
			PlayerCar_Script p = Of<PlayerCar_Script>("Player");
			// Keyboard and touch give negative torque and Moga gives positive, each with the same
			// size within 1.
			Assert.Equal(torque * 600 * 100 * 4.31f * 3.21f, p.BackLeftWheel.motorTorque, 1f);
			// The same half input steers to a different angle on each platform.
			Assert.Equal(steer, p.FrontLeftWheel.steerAngle, 0.01f);
		}
	}

	// A race that ends after half a second, paused and resumed on the line, the player's car at
	// the given waypoint count and the rival's at 2, seen once the result is shown.
	static void Finish (int mine, params string[] options) {
		Host.Start(new[] { "Race" }.Concat(options).ToArray());
		Run("frames 30");
		Of<PlayerCar_Script>("Player").myWayPoint = mine;
		// A time trial has no rival car, so this step is skipped.
		if(GameObject.FindWithTag("Enemy"))
			Of<AICar_Script>("Enemy").myWayPoint = 2;
		Run("frames 1");
		Run("key Escape", "frames 1");
		// The lap is set while the game is paused on the line.
		CarCheckpoint.currentLap = 2;
		Run("frames 30");
		Click(Of<CarGUI>("Player").ResumeR);
		Run("frames 80");
	}
}
