/*
 * Sound group enum whose only member is GUI.
 */
using UnityEngine;

public enum SoundGroups {
	GUI
}
