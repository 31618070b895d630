using UnityEngine;

public class AICar_Script : MonoBehaviour {
	
	public float Speed = 20;
	public float SlowSpeed = 15;
	public float BoostSpeed = 30;
	public float dist = 5;
	public int myWayPoint = 0;
	
	private Transform[] waypoints;
	private int currentWaypoint = 0;
	
	void Start () {
		// Gathered as PlayerCar_Script gathers them: the container, first, drops out, so both cars
		// count alike.
		Transform[] found = GameObject.Find("_WayPoints").GetComponentsInChildren<Transform>();
		waypoints = new Transform[found.Length - 1];
		for(int i = 1; i < found.Length; i++)
			waypoints[i - 1] = found[i];
	}
	
	void Update () {
		if((waypoints[currentWaypoint].position - transform.position).magnitude < dist) {
			currentWaypoint++;
			myWayPoint++;
			if(currentWaypoint >= waypoints.Length)
				currentWaypoint = 0;
		}
		transform.LookAt(waypoints[currentWaypoint].position);
		transform.position += transform.rotation * Vector3.forward * Speed * Time.deltaTime;
	}
	
	// CarGUI's rubber band sends one of these every frame.
	void SlowDown () {
		Speed = SlowSpeed;
	}
	void BoostUp () {
		Speed = BoostSpeed;
	}
}
