/*
 * Callback signature for mouse movement, passing the pointer position in world and screen space.
 */
using UnityEngine;

public delegate void MouseMove(Vector3 worldValue, Vector3 screenValue);
