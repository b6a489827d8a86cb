/*
 * Parameterless callback signature signalling that a player logout attempt failed.
 */
using UnityEngine;

public delegate void PlayerLogoutError();
