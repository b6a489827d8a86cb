using UnityEngine;

// This script orbits the attached game object around a target game object. 
// The *object* will circle around the *target* object.
// If no target is provided, a temporary target is created in front of the object

[AddComponentMenu("Camera-Control/3dsMax Camera Style")]
public class CameraOrbit : MonoBehaviour {	
	
	/// <summary>
	/// Set in Awake. FocusHandler changes the target through this.
	/// </summary>
	public static CameraOrbit instance;
	
	public Transform target;
	public Transform transformToControl;
	public Vector3 targetOffset;
	
	public float distance = 5.0f;
	public float maxDistance = 20;
	public float minDistance = .6f;
	public float xSpeed = 200.0f;
	public float ySpeed = 200.0f;
	public int yMinLimit = -80;
	public int yMaxLimit = 80;
	public int zoomRate = 40;
	public float panSpeed = 0.3f;
	public float zoomDampening = 5.0f;
	
	private float xDeg = 0.0f;
	private float yDeg = 0.0f;
	private float currentDistance;
	private float desiredDistance;
	private Quaternion currentRotation;
	private Quaternion desiredRotation;
	private Quaternion rotation;
	private Vector3 position;
	
	
	public void Awake() {
		instance = this;
	}
	
	// Use this for initialization
	private void Start () { Init(); }
	/// <summary>
	/// Init also runs on re-enable. It resets distance and rotation from the current transform and
	/// replaces any inspector distance.
	/// </summary>
	private void OnEnable () { Init(); }

	public void Init()
	{
		transformToControl = transform;
		
		//If there is no target, create a temporary target at 'distance' from the cameras current viewpoint
		if (!target)
		{
			// Placed 'distance' ahead of the camera so the starting view does not jump.
			GameObject go = new GameObject("Cam Target");
			go.transform.position = transform.position + (transform.forward * distance);
			target = go.transform;
		}
		
		distance = Vector3.Distance(transform.position, target.position);
		currentDistance = distance;
		desiredDistance = distance;
		
		//be sure to grab the current rotations as starting points.
		position = transform.position;
		rotation = transform.rotation;
		currentRotation = transform.rotation;
		desiredRotation = transform.rotation;
		
		// Vector3.Angle gives 0 to 180 degrees, unsigned.
		xDeg = Vector3.Angle(Vector3.right, transform.right );
		yDeg = Vector3.Angle(Vector3.up, transform.up );
	}
	
	/*
	 * Camera logic on LateUpdate to only update after all character movement logic has been handled. 
	 */
	private void LateUpdate () 
	{
		// Don't do anything if target is not defined 
		if (!target)
		{
			return;
		}
		
		// Alt plus left click is used for focus picking. This frame skips orbit, zoom and
		// repositioning entirely.
		if(Input.GetMouseButton (0) && Input.GetKey( KeyCode.LeftAlt )) { // mouse 0 + alt key pressed
			return;
		}
		else if (Input.GetMouseButton(0)) // mouse 0 = left mouse
		{
			// With xSpeed 200, a mouse X axis value of 1 adds 4 degrees.
			xDeg += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
			yDeg -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

			////////OrbitAngle
			
			//Clamp the vertical axis for the orbit
			yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);
			// set camera rotation 
			desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
			currentRotation = transformToControl.rotation;
			
			// The lerp factor is deltaTime times 5. At 60 fps that covers about 8% of the
			// remaining turn each frame.
			rotation = Quaternion.Lerp(currentRotation, desiredRotation, Time.deltaTime * zoomDampening);
			transformToControl.rotation = rotation;
		}else if (Input.GetMouseButton(2)) { // middle mouse
         
			// The target is aligned to the camera so that a self-space Translate on right moves
			// along the camera's right.
			target.rotation = transformToControl.rotation;
			target.Translate(Vector3.right * -Input.GetAxis("Mouse X") * panSpeed);
			target.Translate(transformToControl.up * -Input.GetAxis("Mouse Y") * panSpeed, Space.World);
		}
		
		////////Orbit Position
		
		// affect the desired Zoom distance if we roll the scrollwheel
		desiredDistance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomRate * Mathf.Abs(desiredDistance);
		//clamp the zoom min/max
		desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
		// For smoothing of the zoom, lerp distance
		currentDistance = Mathf.Lerp(currentDistance, desiredDistance, Time.deltaTime * zoomDampening);
		
		// calculate position based on the new currentDistance 
		position = target.position - (rotation * Vector3.forward * currentDistance + targetOffset);
		transformToControl.position = position;
		
	}
	
	/// <summary>
	/// Wraps at most one turn, then clamps. For example, -370 becomes -10 before clamping.
	/// </summary>
	private static float ClampAngle(float angle,float min,float max)
	{
		if (angle < -360)
		angle += 360;
		if (angle > 360)
		angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
