using UnityEngine;

public class Rotate : MonoBehaviour {
	
	public Vector3 speed;
	
	// Use this for initialization
	void Start () {
		
		// Random starting turn of up to one full step of speed, so several props do not spin in
		// lockstep.
		transform.Rotate(speed * Random.Range(0f,1f));
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(speed * Time.deltaTime);
	}
}
