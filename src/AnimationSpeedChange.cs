/// <summary>
/// Callback signature for changing animation speed by an amount, over a duration, after a delay.
/// </summary>
public delegate void AnimationSpeedChange(float amount, float duration, float delay);
