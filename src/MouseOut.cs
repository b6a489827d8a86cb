/*
 * Callback signature for mouse-out, passing both positions and the last GameObject.
 */
using UnityEngine;

public delegate void MouseOut(Vector3 worldValue, Vector3 screenValue, GameObject lastGameObject);
