/*
 * Moves and rotates its GameObject with iTween, either toward a given Transform or back to the
 * pose recorded in Start. The last instance to run Awake is exposed through a static property
 * whose setter ignores assignments.
 */
using UnityEngine;
public class CameraTarget : MonoBehaviour {
	
	private static CameraTarget instance;
	public static CameraTarget Instance {
		get { return instance; }
		set { }
	}
	
	public Transform destination;
	public bool demoMode = false;
	
	public Vector3 originalPosition;
	public Vector3 originalRotation;
	
	public void Awake() {
		instance = this;
		// In demo mode a half-size sphere child marks the target's position.
		if (demoMode) { // make primitive 
			GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			sphere.transform.parent = transform;
			sphere.transform.localPosition = Vector3.zero;
			sphere.transform.localScale *= 0.5f;
		}
	}
	
	public void Start() {
		originalPosition = transform.position;
		originalRotation = transform.eulerAngles;
	}

	public void ReturnToFullView() {
		// Stopping running tweens first keeps an older move or rotation from competing with the
		// new 5 second ones.
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject, iTween.Hash("position", originalPosition, "time", 5, "easetype", iTween.EaseType.easeInOutSine));
		iTween.RotateTo(gameObject, iTween.Hash("rotation", originalRotation,"time", 5, "easetype", iTween.EaseType.easeInOutSine));
	}
	
	public void GoToPoint(Transform obj) {
		destination = obj;
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject, iTween.Hash("position", destination,"time", 5,"easetype", iTween.EaseType.easeInOutSine));
		iTween.RotateTo(gameObject, iTween.Hash("rotation", destination,"time", 5, "easetype", iTween.EaseType.easeInOutSine));
	}
}
