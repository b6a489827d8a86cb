/// <summary>
/// Callback signature for CameraController's completion event; BasePopup shows its popup when the
/// subject matches.
/// </summary>
public delegate void CameraAnimationComplete(PopupSubjects currentPopupSubject);
