/*
 * Runs the race HUD and the end of the race for the player's car. Update reads how far along the
 * waypoints the player and the object tagged Enemy are, adjusts the enemy's pace, orders the two
 * portraits and runs the race clock. OnGUI draws everything scaled from a native_width by
 * native_height layout and handles the pause, help and menu buttons. When CarCheckpoint's shared
 * lap counter reaches 2, the Finish coroutine freezes the car and records a win, a loss or a
 * time-trial score in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class CarGUI : MonoBehaviour {
	public float native_width = 1280;
	public float native_height = 800;
	
	public float speed;	
	public Texture2D SpeedoMeter;
	public Rect SpeedoMeterR = new Rect(0, 0, 0, 0);
	public GUISkin mySkin;
	public Rect SpeedR = new Rect(0, 0, 0, 0);
	
	public Texture2D TimerTex;
	public Rect TimerR = new Rect(0, 0, 0, 0);
	public float timecount;
	private float starttime;
	private string timeCounter;
	public Rect timerR = new Rect(0, 0, 0, 0);
	
	public Rect GearR = new Rect(0, 0, 0, 0);
	
	public GUIStyle HelpStyle;
	public Rect HelpR = new Rect(0, 0, 0, 0);
	
	public Texture2D PlayerStatus;
	public Rect StatusR = new Rect(0, 0, 0, 0);
	
	public Texture2D PlayerPic;
	public Texture2D[] EnemyPic;
	public int Index;
	
	public Rect UpRect = new Rect(0, 0, 0, 0);
	public Rect DownRect = new Rect(0, 0, 0, 0);
	public string PlayerName = "Player";
	public string EnemyName = "Enemy";
	public Rect PlayerNameR = new Rect(0, 0, 0, 0);
	public Rect EnemyNameR = new Rect(0, 0, 0, 0);
	
	public Rect Name1 = new Rect(0, 0, 0, 0);
	public Rect Name2 = new Rect(0, 0, 0, 0);
	public Rect PlayerR = new Rect(0, 0, 0, 0);
	public Rect EnemyR = new Rect(0, 0, 0, 0);
	public GameObject Enemy;
	public int EnemyPos;
	public int myPos;
	
	
	public Rect PauseR = new Rect(0, 0, 0, 0);
	public GUIStyle PauseStyle;
	public bool ShowPause;
	public bool show = true;
	
	bool ShowHelp;
	public GUIStyle Resume;
	public GUIStyle MainMenu;
	public Rect ResumeR = new Rect(0, 0, 0, 0);
	public Rect MainMenuR = new Rect(0, 0, 0, 0);
	
	public Texture2D HelpInfo;
	public Rect HelpInfoR = new Rect(0, 0, 0, 0);
	
	public bool start;
	
	//Result
	public Texture2D showWin;
	public Rect WinR = new Rect(0, 0, 0, 0);
	public Texture2D showLose;
	public bool win, lose;
	public long TimeMiliSec;
	public GameObject PlayService;
	public int Difference;
	public bool once;
	
	//TimeTrial
	public bool TimeTrial;
	public Texture2D TimeScreen;
	public Rect TimeTrialR = new Rect(0, 0, 0, 0);
	public Rect TotalTimeR = new Rect(0, 0, 0, 0);
	public int Rank;
	public Rect RankR = new Rect(674, 394, 0, 0);
	public Rect MenuR = new Rect(0, 0, 0, 0);
	public GUIStyle Post;
	public Rect PostR = new Rect(0, 0, 0, 0);
	
	//AdMob
	public string AdMobID = "YOUR_ADMOB_ID";
	
	// Use this for initialization
		void Awake() {
		// The ad plugin is initialised in Awake so that Start can already request an interstitial
		// and hide the banner.
		AdMobAndroid.init(AdMobID);
	}
	/// <summary>
	/// The time scale is reset to 1 because the pause menu loads the Menu scene while the time
	/// scale is still 0. The enemy portrait index and name come from static state that is set
	/// before this scene runs.
	/// </summary>
	void Start () {
		Enemy = GameObject.FindWithTag("Enemy");
		AdMobAndroid.requestInterstital(AdMobID);
		once = true;
		AdMobAndroid.hideBanner(true);
		Index = EnemyPicLoader.EnemyIndex;
		Time.timeScale = 1;
		PlayService = GameObject.Find("PlayServices");
		EnemyName = GameManager.EnemyName;
		StartNow();
	}
	/// <summary>
	/// Restarts the clock: while start is true, Update subtracts starttime from Time.time.
	/// </summary>
	public void StartNow() {
		start = true;
		starttime = Time.time;
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp (KeyCode.Escape)) {
			PauseNow();
		}
		// Finish starts once: its first step clears start, so later frames with the lap count at 2
		// do not start it again.
		if(CarCheckpoint.currentLap == 2 && start) {
			StartCoroutine(Finish());
		}
		// Velocity in m/s is multiplied by 2.237 (m/s to mph) and by 1.5, then floored; 10 m/s
		// shows as 33.
		speed = Mathf.FloorToInt(rigidbody.velocity.magnitude * 2.237f*1.5f);
	
		if(GameManager.GameType != "TimeTrial") {
			// Outside time trial, this needs an object tagged Enemy that carries AICar_Script.
			// Both positions are waypoint indices.
			EnemyPos = Enemy.GetComponent<AICar_Script>().myWayPoint;
			myPos = gameObject.GetComponent<PlayerCar_Script>().myWayPoint;
		
			// If the enemy is at waypoint 12 and the player at 6, the difference is 6 and the
			// enemy slows down. At 3 it boosts. At 4 or 5 neither message is sent.
			Difference = EnemyPos - myPos;
			if(Difference > 5) {
				Enemy.SendMessage("SlowDown");
			}
			else if(Difference < 4){
				Enemy.SendMessage("BoostUp");
			}
		
			// Whichever car has the higher waypoint index takes UpRect and Name1.
			if(myPos<EnemyPos) {
				PlayerR = DownRect;
				PlayerNameR = Name2;
				EnemyR = UpRect;
				EnemyNameR = Name1;
			}
			if(myPos>EnemyPos) {
				PlayerR = UpRect;
				PlayerNameR = Name1;
				EnemyR = DownRect;
				EnemyNameR = Name2;
			}
			// On a tie the player's picture and name take the upper slot.
			if(myPos == EnemyPos) {
				PlayerR = UpRect;
				PlayerNameR = Name1;
				EnemyR = DownRect;
				EnemyNameR = Name2;
			}
		}
		// Time.time is scaled time, so time spent paused or in help, with the time scale at 0,
		// does not add to the clock.
		if(start) {
			timecount = Time.time - starttime;
			int Min = (int)Mathf.Floor(timecount/60);
			int Sec = (int)(timecount%60);
			// Third field is hundredths of a second; 75.34 s shows as 01:15:34.
			int Mili = (int)(timecount*100%100);
			// 75.34 s gives 75340 ms, the value Finish compares and submits.
			TimeMiliSec = (long) ((timecount) * 1000);
			timeCounter = string.Format("{0:00}:{1:00}:{2:00}",Min,Sec,Mili);
		}
	}
	void OnGUI() {
		// A 1920x1200 screen gives rx = ry = 1.5, so every Rect authored for the native layout is
		// stretched to match.
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0 , 0), Quaternion.identity, new Vector3(rx, ry, 1.0f)); 
		// The HUD is hidden while paused and after Finish clears show.
		if(!ShowPause && show){
		GUI.DrawTexture(SpeedoMeterR, SpeedoMeter, ScaleMode.ScaleToFit, true, 0);
		
		GUI.Label(SpeedR,speed.ToString(), mySkin.customStyles[0]);
		GUI.Label(GearR,PlayerCar_Script.myGear.ToString(), mySkin.customStyles[1]);
		GUI.DrawTexture(TimerR, TimerTex, ScaleMode.ScaleToFit, true, 0);
		GUI.Label(timerR, timeCounter,mySkin.customStyles[1]);
		// Help freezes time and audio. While ShowHelp is set, the same HelpR rect is drawn again
		// further down as the close button.
		if(!ShowHelp && GUI.Button(HelpR, string.Empty, HelpStyle)) {
			Camera.main.SendMessage("Click");
			Time.timeScale = 0;
			AudioListener.pause = true;
			ShowHelp = true;
		}
		
		if(GameManager.GameType != "TimeTrial") {
			GUI.DrawTexture(StatusR, PlayerStatus, ScaleMode.ScaleToFit, true, 0);
			GUI.DrawTexture(PlayerR, PlayerPic, ScaleMode.ScaleToFit, true, 0);
			GUI.DrawTexture(EnemyR, EnemyPic[Index], ScaleMode.ScaleToFit, true, 0);
			GUI.Label(PlayerNameR, PlayerName, mySkin.customStyles[1]);
			GUI.Label(EnemyNameR, EnemyName, mySkin.customStyles[1]);
		}
		
		// The button is drawn before ShowHelp is tested, so it still appears while help is open
		// but does nothing.
		if(GUI.Button(PauseR, string.Empty, PauseStyle) && !ShowHelp) {
			Camera.main.SendMessage("Click");
			gameObject.GetComponent<PlayerCar_Script>().enabled = false;
			AdMobAndroid.hideBanner(false);
			Time.timeScale = 0;
			AudioListener.pause = true;
			ShowPause = true;
		}
		}
		// The pause menu sits outside the HUD block, so it still draws when ShowPause hides the
		// HUD.
		if(ShowPause) {
			if(GUI.Button(ResumeR,string.Empty, Resume)) {
				Camera.main.SendMessage("Click");
				Time.timeScale = 1;
				AudioListener.pause = false;
				gameObject.GetComponent<PlayerCar_Script>().enabled = true;
				ShowPause = false;
				AdMobAndroid.hideBanner(true);
			}
			if(GUI.Button(MainMenuR, string.Empty, MainMenu)) {
				Camera.main.SendMessage("Click");
				AdMobAndroid.displayInterstital();
				Application.LoadLevel("Menu");
			
			}
		}
		if(ShowHelp) {
			GUI.DrawTexture(HelpInfoR, HelpInfo, ScaleMode.ScaleToFit, true, 0);
			if(GUI.Button(HelpR, string.Empty, HelpStyle)) {
				Time.timeScale = 1;
				AudioListener.pause = false;
				Camera.main.SendMessage("Click");
				ShowHelp = false;
			}
		}
		if(win)
			GUI.DrawTexture(WinR, showWin, ScaleMode.ScaleToFit, true, 0);
		if(lose)
			GUI.DrawTexture(WinR, showLose, ScaleMode.ScaleToFit, true, 0);
		
		//TimeTial
		if(TimeTrial) {
			// Shown once Finish sets TimeTrial. This screen stays up until the player picks the
			// menu or leaderboard button.
			GUI.DrawTexture(TimeTrialR, TimeScreen, ScaleMode.ScaleToFit, true, 0);
			GUI.Label(TotalTimeR, timeCounter, mySkin.customStyles[1]);
			// Rank is read from PlayerPrefs on every frame, so it reflects AddPrize's increments.
			Rank = PlayerPrefs.GetInt("Rank");
			GUI.Label(RankR, Rank.ToString(), mySkin.customStyles[1]);
			if(GUI.Button(MenuR,string.Empty, MainMenu)) {
				AdMobAndroid.displayInterstital();
				Application.LoadLevel("Menu");
			}
			if(GUI.Button(PostR,string.Empty, Post)) {
				PlayService.SendMessage("ShowLeads");
			}
		}
	}
	/// <summary>
	/// Every branch clears start and show first, waits 1.2 s of scaled time, then makes the body
	/// kinematic, turns on the camera blur and disables player control.
	/// </summary>
	IEnumerator Finish () {
		// In time trial Update never writes these positions, so a time-trial run takes this branch
		// only when myPos exceeds EnemyPos.
		if(myPos>EnemyPos) {
			start = false;
			show = false;
			audio.mute = true;
			yield return new WaitForSeconds(1.2f);
			rigidbody.isKinematic = true;
			Camera.main.GetComponent<BlurEffect>().enabled = true;
			GetComponent<PlayerCar_Script>().enabled = false;
			win = true;
			if(GameManager.GameType == "Mission") {
				// This key marks the first mission win, so the achievement message is sent only
				// once per PlayerPrefs store.
				if(!PlayerPrefs.HasKey("1stAchive")) {
					PlayService.SendMessage("Starter");
					PlayerPrefs.SetString("1stAchive","Done");
				}
				PlayerPrefs.SetString(GameManager.EnemyName, "Win");
				// A boss win raises the stored Mission counter by one, from 3 to 4 for example,
				// and clears the boss flag.
				if(GameManager.isBoss) {
					int Mission = 0;
					Mission = PlayerPrefs.GetInt("Mission");
					Mission = Mission + 1;
				PlayerPrefs.SetInt("Mission", Mission);
				GameManager.isBoss = false;
				}
			}
			AddPrize();
			yield return new WaitForSeconds(2);
			AdMobAndroid.displayInterstital();
			Application.LoadLevel("Menu");
		}
		else {
			// Time trial loads no scene here; the buttons on the result screen leave it.
			if(GameManager.GameType == "TimeTrial"){
			start = false;
			show = false;
			audio.mute = true;
			yield return new WaitForSeconds(1.2f);
			rigidbody.isKinematic = true;
			Camera.main.GetComponent<BlurEffect>().enabled = true;
			GetComponent<PlayerCar_Script>().enabled = false;
			TimeTrial = true;
				// A stored 90000 against a new 75340 submits and stores 75340. With no stored
				// score, the first time is always submitted.
				if(PlayerPrefs.HasKey("MyScore") ) {
				int myScore = PlayerPrefs.GetInt("MyScore");
				// Scores are stored in milliseconds; the stored value is replaced when the new
				// time is lower. The int cast wraps above about 24 days.
				if(myScore > TimeMiliSec) {
					PlayService.SendMessage("SubmitScores", TimeMiliSec);
					PlayerPrefs.SetInt("MyScore", (int)TimeMiliSec);
				}
			} else {
				PlayService.SendMessage("SubmitScores", TimeMiliSec);		
				PlayerPrefs.SetInt("MyScore", (int)(TimeMiliSec));
				}
			}
			else {
				start = false;
			show = false;
			audio.mute = true;
			yield return new WaitForSeconds(1.2f);
			rigidbody.isKinematic = true;
			Camera.main.GetComponent<BlurEffect>().enabled = true;
			GetComponent<PlayerCar_Script>().enabled = false;
			lose = true;
			yield return new WaitForSeconds(2);
			AdMobAndroid.displayInterstital();
			Application.LoadLevel("Menu");
			}
		}
		
	}
	/// <summary>
	/// This is the keyboard pause path, used by Escape. It is ignored while help is open, because
	/// help already froze time and its close button restores the time scale.
	/// </summary>
	public void PauseNow() {
		if(!ShowHelp) {
			gameObject.GetComponent<PlayerCar_Script>().enabled = false;
			Time.timeScale = 0;
			AudioListener.pause = true;
			ShowPause = true;
		}
	}
	/// <summary>
	/// Adds one to Rank and adds MissionPrize to Money. Clearing once turns later calls into no-ops
	/// for the rest of this scene.
	/// </summary>
	public void AddPrize() {
		if(once) {
		int Count = 0;
		Count = PlayerPrefs.GetInt("Rank");
		Count = Count + 1;
		PlayerPrefs.SetInt("Rank", Count);
		int MoneyCount = PlayerPrefs.GetInt("Money");
		MoneyCount = MoneyCount + GameManager.MissionPrize;
		PlayerPrefs.SetInt("Money", MoneyCount);
		once = false;
		}
	}
	
}
