/*
 * Parameterless callback signature signalling that a player registration has completed.
 */
using UnityEngine;

public delegate void PlayerRegister();
