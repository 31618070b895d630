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
	
	// Only the next checkpoint counts; entering checkpoint 0 counts a lap.
	void OnTriggerEnter (Collider other) {
		if(other.transform == checkPointArray[currentCheckpoint]) {
			if(currentCheckpoint == 0)
				currentLap++;
			currentCheckpoint = (currentCheckpoint + 1) % checkPointArray.Length;
		}
	}
	
}
