using UnityEngine;

public class ClickSound : MonoBehaviour {
	
	// CarGUI sends Click to the main camera on every button.
	void Click () {
		audio.Play();
	}
}
