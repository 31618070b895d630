/*
 * Turns MOGA controller d-pad left and right presses into "Back" and "fwd" messages sent to
 * components on this same GameObject. Start resolves the controller manager and caches the two key
 * codes. Input is ignored unless a controller was connected when Start ran.
 */
using System;
using UnityEngine;

[Serializable]
public class MogaMission : MonoBehaviour
{
	private Moga_Input Input;
	private GameObject mogaManagerObject;
	private Moga_ControllerManager mogaManagerScript;
	public bool mogaFound;
	private KeyCode Left;
	private KeyCode Right;

	public virtual void Start()
	{
		mogaManagerObject=GameObject.Find("MogaControllerManager");

		Input=(Moga_Input) gameObject.GetComponent(typeof(Moga_Input));

		if( mogaManagerObject )
		{
			mogaManagerScript=mogaManagerObject.GetComponent<Moga_ControllerManager>();

			mogaFound=mogaManagerScript.isControllerConnected();

			if( mogaManagerScript )
			{
				Moga_Input.RegisterMogaController();

				this.Left=mogaManagerScript.p1ButtonDPadLeft;
				this.Right=mogaManagerScript.p1ButtonDPadRight;
			}
		}
	}

	public virtual void Update()
	{
		if( mogaFound )
		{
			if( Moga_Input.GetKeyDown(this.Left) )
			{
				// SendMessage reaches every component on this GameObject that has a method with
				// this name.
				gameObject.SendMessage("Back");
			}
			if( Moga_Input.GetKeyDown(this.Right) )
			{
				gameObject.SendMessage("fwd");
			}
		}
	}

	public virtual void Main()
	{
	}
}
