/*
 * Parameterless callback signature for a completed grant of an achievement component.
 */
using UnityEngine;

public delegate void PlayerGiveAchievementComponent();
