/*
 * Callback signature passing the Animations value tied to a keystroke.
 */
using UnityEngine;

public delegate void KeyStroke(Animations anim);
