using UnityEngine;

public class CarCamAround : MonoBehaviour {
	
	public Transform target;
	private float distance = 5;
	private float heightDamping = 2;
	private float rotationDamping = 3;
	private Vector3 lastPos = Vector3.zero;
	private Vector3 currentVelocity = Vector3.zero;
	private float wantedRotationAngle;
	public float rot;
	
	void  LateUpdate (){
		if (!target)
			return;
		// Horizontal target velocity is worked out and lastPos tracked, but vel is not read
		// afterwards.
		Vector3 vel = (target.position - lastPos)/Time.deltaTime;
		vel.y = 0;
		lastPos = target.position;
		rot += Time.deltaTime;
			
		// Angle falls 30 degrees per second from -45, so the camera circles the target once every
		// 12 seconds; rot keeps growing, which the angle wrap of Quaternion.Euler absorbs.
		wantedRotationAngle = -45 - (rot *30);
					
		float wantedHeight = 1.25f;
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// The computed angle replaces the camera's own yaw outright, so rotationDamping never
		// takes effect here.
		currentRotationAngle = wantedRotationAngle;
	
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		Vector3 cur = target.position;
		cur -= currentRotation * Vector3.forward * distance;
		// Set the height of the camera
		cur.y = currentHeight;
	
		// Smooths toward the orbit point; at 60 fps each frame covers about a sixth of the gap.
		transform.position = Vector3.Lerp (transform.position, cur,  Time.deltaTime * 10);
		
		// Looks at the target's ground point (y zeroed) so the camera tilts down toward the car's
		// base.
		Vector3 groundPoint = target.position;
		groundPoint.y = 0;
		
		transform.LookAt(groundPoint);
	}
	
}
