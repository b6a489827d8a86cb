/*
 * Callback signature for mouse-over, passing both positions and the raycast hit.
 */
using UnityEngine;

public delegate void MouseOver(Vector3 worldValue, Vector3 screenValue, RaycastHit hitObject);
