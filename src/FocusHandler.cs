/*
 * On mouse release with left Alt held, retargets the orbit camera to the clicked object and shows
 * its name.
 */
using UnityEngine;

public class FocusHandler : MonoBehaviour {

	public GUIText title;
	
	void Start () {
		InputManager.Instance.MouseReleaseEvent += HandleInputManagerInstanceMouseReleaseEvent;
	}

	void HandleInputManagerInstanceMouseReleaseEvent (Vector3 worldValue, Vector3 screenValue, RaycastHit hitObject)
	{

		// The name is logged for every release, before the Alt check.
		Debug.Log("HandleInput: " + hitObject.collider.gameObject.name);
		if ( !Input.GetKey( KeyCode.LeftAlt ) ) {
			return;
		}
		
		CameraOrbit.instance.target = hitObject.collider.gameObject.transform;
		title.text = hitObject.collider.gameObject.name;
	}
}
