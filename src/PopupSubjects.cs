/// <summary>
/// Popup subjects; BasePopup handles EarnedAchievement and FullView in special ways.
/// </summary>
public enum PopupSubjects {
	Nothing,
	Arm,
	Back,
	FightDeck,
	Head,
	Boots,
	Mat,
	PowerCore,
	Sternum,
	TurnBuckles,
	EarnedAchievement,
	FullView,
}
