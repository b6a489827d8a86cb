/*
 * Callback signatures reporting which Sounds value finished fading in or out.
 */
using UnityEngine;

public delegate void FadeInComplete(Sounds value);

public delegate void FadeOutComplete(Sounds value);
