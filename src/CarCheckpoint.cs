using UnityEngine;

public class CarCheckpoint : MonoBehaviour {
	
	public Transform[] checkPointArray;
	public static int currentCheckpoint;
	public static int currentLap;
	public static Vector3 startPos;

	// Use this for initialization
	void Start () {	
		// Static lap state is reset per scene start, so values from a previous race do not carry
		// over.
		currentCheckpoint = 0;
		currentLap = 0;
		startPos = transform.position;
	}
	
}
