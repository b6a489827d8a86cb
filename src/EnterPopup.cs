/// <summary>
/// Callback signature carrying the entered BasePopup; BasePopup checks achievement progress when it
/// fires.
/// </summary>
public delegate void EnterPopup(BasePopup popup);
