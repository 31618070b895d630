using UnityEngine;

public class GUIManager : MonoBehaviour {
	
	private Transform pressed;
	
	// MogaMenu sends the highlighted button when A goes down and up; a press ends on the release
	// of the same button.
	void ButtonDown (Transform button) {
		pressed = button;
	}
	void ButtonUp (Transform button) {
		if(button != pressed)
			return;
		pressed = null;
		if(button.name == "Exit")
			Application.Quit();
		else if(button.name == "Leaderboard")
			GameObject.Find("PlayServices").SendMessage("ShowLeads");
		else
			Application.LoadLevel(button.name);
	}
}
