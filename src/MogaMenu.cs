/*
 * Lets a MOGA controller drive the main menu: the d-pad moves a highlight between eight menu
 * buttons and the A button presses the highlighted one. Start finds the controller manager,
 * records whether a controller is connected and caches its player-one key codes. Each frame, while
 * a controller was found, A press and release are forwarded to the GUI object, d-pad presses move
 * the selection to a stored neighbour, and a chain of equality checks highlights the current
 * button and loads its four neighbours. OnEnable and Start both put the selection back on
 * Missions.
 */
using System;
using UnityEngine;

[Serializable]
public class MogaMenu : MonoBehaviour
{
	private Moga_Input Input;
	private GameObject mogaManagerObject;
	private Moga_ControllerManager mogaManagerScript;
	public bool mogaFound;
	public GameObject Missions;
	public GameObject Challenges;
	public GameObject TimeTrial;
	public GameObject Leaderboard;
	public GameObject Garage;
	public GameObject Settings;
	public GameObject HelpButton;
	public GameObject Exit;
	public GameObject SelectedButton;
	private KeyCode Up;
	private KeyCode Down;
	private KeyCode Left;
	private KeyCode Right;
	private KeyCode ButtonA;
	/// <summary>
	/// Captured on A press and reused on release, so ButtonUp carries the same transform as the
	/// matching ButtonDown.
	/// </summary>
	private Transform button;
	public GameObject itsUp;
	public GameObject itsDown;
	public GameObject itsLeft;
	public GameObject itsRight;
	public GameObject GUManagerGO;

	public virtual void Start()
	{
		mogaManagerObject=GameObject.Find("MogaControllerManager");
		GUManagerGO=GameObject.Find("GUI");
		Input=(Moga_Input) gameObject.GetComponent(typeof(Moga_Input));
		if( mogaManagerObject )
		{
			mogaManagerScript=mogaManagerObject.GetComponent<Moga_ControllerManager>();
			// Read only here, so a controller connected after Start is not noticed by this menu.
			mogaFound=mogaManagerScript.isControllerConnected();
			if( mogaManagerScript )
			{
				Moga_Input.RegisterMogaController();
				this.Up=mogaManagerScript.p1ButtonDPadUp;
				this.Down=mogaManagerScript.p1ButtonDPadDown;
				this.Left=mogaManagerScript.p1ButtonDPadLeft;
				this.Right=mogaManagerScript.p1ButtonDPadRight;
				this.ButtonA=mogaManagerScript.p1ButtonA;
			}
		}
		if( mogaFound )
		{
			// The four neighbour fields form the navigation table for the current button; they
			// must match the Missions entry in the Update chain.
			this.SelectedButton=Missions;
			this.SelectedButton.SendMessage("OnMoga");
			this.itsUp=Garage;
			this.itsDown=TimeTrial;
			this.itsLeft=Challenges;
			this.itsRight=Challenges;
		}
	}

	public virtual void Update()
	{
		if( mogaFound )
		{
			if( SelectedButton )
			{
				if( Moga_Input.GetKeyDown(this.ButtonA) )
				{
					this.button=SelectedButton.transform;
					// The GUI object receives the button's Transform, so it handles the press as
					// if the button had been clicked.
					GUManagerGO.SendMessage("ButtonDown",this.button);
				}
				else
				{
					if( Moga_Input.GetKeyUp(this.ButtonA) )
					{
						GUManagerGO.SendMessage("ButtonUp",this.button);
						SelectedButton.SendMessage("OffMoga");
						// After every press and release the highlight returns to Missions; the old
						// button is turned off first so two buttons are never lit at once.
						this.SelectedButton=Missions;
					}
				}
			}
			// All four checks use the neighbours loaded on an earlier frame; if Up and Down are
			// both pressed in one frame, the selection ends on the original button's down
			// neighbour.
			if( Moga_Input.GetKeyDown(this.Up) )
			{
				SelectedButton.SendMessage("OffMoga");
				this.SelectedButton=itsUp;
			}
			if( Moga_Input.GetKeyDown(this.Down) )
			{
				SelectedButton.SendMessage("OffMoga");
				this.SelectedButton=itsDown;
			}
			if( Moga_Input.GetKeyDown(this.Left) )
			{
				SelectedButton.SendMessage("OffMoga");
				this.SelectedButton=itsLeft;
			}
			if( Moga_Input.GetKeyDown(this.Right) )
			{
				SelectedButton.SendMessage("OffMoga");
				this.SelectedButton=itsRight;
			}
			// Runs every frame, so OnMoga is sent to the selected button each frame. Example: from
			// Missions, Up selects Garage, whose entry sets Down back to Missions.
			if( SelectedButton == Missions )
			{
				SelectedButton.SendMessage("OnMoga");
				this.itsUp=Garage;
				this.itsDown=TimeTrial;
				this.itsLeft=Challenges;
				this.itsRight=Challenges;
			}
			if( SelectedButton == TimeTrial )
			{
				SelectedButton.SendMessage("OnMoga");
				this.itsUp=Missions;
				this.itsDown=Garage;
				this.itsLeft=Leaderboard;
				this.itsRight=Leaderboard;
			}
			if( SelectedButton == Challenges )
			{
				SelectedButton.SendMessage("OnMoga");
				this.itsUp=Exit;
				this.itsDown=Leaderboard;
				this.itsLeft=Missions;
				this.itsRight=Missions;
			}
			if( SelectedButton == Leaderboard )
			{
				SelectedButton.SendMessage("OnMoga");
				this.itsUp=Challenges;
				this.itsDown=Exit;
				this.itsLeft=TimeTrial;
				this.itsRight=TimeTrial;
			}
			if( SelectedButton == Garage )
			{
				SelectedButton.SendMessage("OnMoga");
				this.itsUp=TimeTrial;
				this.itsDown=Missions;
				this.itsLeft=Exit;
				this.itsRight=Settings;
			}
			if( SelectedButton == Settings )
			{
				SelectedButton.SendMessage("OnMoga");
				this.itsUp=TimeTrial;
				this.itsDown=Missions;
				this.itsLeft=Garage;
				this.itsRight=HelpButton;
			}
			if( SelectedButton == HelpButton )
			{
				SelectedButton.SendMessage("OnMoga");
				this.itsUp=Leaderboard;
				this.itsDown=Challenges;
				this.itsLeft=Settings;
				this.itsRight=Exit;
			}
			if( SelectedButton == Exit )
			{
				SelectedButton.SendMessage("OnMoga");
				this.itsUp=Leaderboard;
				this.itsDown=Challenges;
				this.itsLeft=HelpButton;
				this.itsRight=Garage;
			}
		}
	}

	/// <summary>
	/// On the first enable this runs before Start, while mogaFound is still false, so Start repeats
	/// this setup; on later re-enables it resets the highlight to Missions.
	/// </summary>
	public virtual void OnEnable()
	{
		if( mogaFound )
		{
			this.SelectedButton=Missions;
			this.SelectedButton.SendMessage("OnMoga");
			this.itsUp=Garage;
			this.itsDown=TimeTrial;
			this.itsLeft=Challenges;
			this.itsRight=Challenges;
		}
	}

	public virtual void Main()
	{
	}


}
