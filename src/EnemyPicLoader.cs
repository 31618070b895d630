using UnityEngine;

public class EnemyPicLoader : MonoBehaviour {
	public float native_width = 1280;
	public float native_height = 800;
	
	public static int EnemyIndex;
	public Texture2D[] EnemyPics;
	public Rect EnemyPicR = new Rect(0, 0, 0, 0);
	
	// MogaMission sends Back and fwd from the d-pad; the index stays within the pictures.
	void Back() {
		if(EnemyIndex > 0)
			EnemyIndex--;
	}
	void fwd() {
		if(EnemyIndex < EnemyPics.Length - 1)
			EnemyIndex++;
	}
	void OnGUI() {
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1.0f));
		GUI.DrawTexture(EnemyPicR, EnemyPics[EnemyIndex], ScaleMode.ScaleToFit, true, 0);
	}
}
