/*
 * Callback signature receiving a Unity event type and key code for key-up.
 */
using UnityEngine;

public delegate void KeyUp(EventType type, KeyCode code);
