/// <summary>
/// Callback signature that takes a single control code as a string.
/// </summary>
public delegate void ControlUp(string code);
