/// <summary>
/// Sound identifiers; BasePopup plays infoButtonRollover when a hotspot is selected.
/// </summary>
public enum Sounds {
	startUpChime,
	music,
	headLoop,
	menuButtonClick,
	menuButtonRollover,
	infoButtonRollover,
	ringRotate1,
	ringRotate2,
	crowd
}
