/// <summary>
/// Callback signature carrying a popup subject; every BasePopup resets and hides when it fires.
/// </summary>
public delegate void LeavePopup(PopupSubjects subject);
