using UnityEngine;

public class MogaButton : MonoBehaviour {
	
	public Texture2D Normal;
	public Texture2D Highlight;
	
	// MogaMenu sends these as the d-pad moves the highlight onto the button and off it.
	void OnMoga () {
		guiTexture.texture = Highlight;
	}
	void OffMoga () {
		guiTexture.texture = Normal;
	}
}
