/*
 * Sound playback kinds; music is pinned to 3, so the value 2 has no name.
 */
using UnityEngine;

public enum SoundTypes 
{
	type3D,
	type2D,
	music = 3
}
