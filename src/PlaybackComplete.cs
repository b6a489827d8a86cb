/*
 * Callback signature reporting which Sounds value finished playing back.
 */
using UnityEngine;

public delegate void PlaybackComplete(Sounds value);
