/*
 * Callback signature receiving a Unity event type and key code for key-down.
 */
using UnityEngine;

public delegate void KeyDown(EventType type, KeyCode code);
