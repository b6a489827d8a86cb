/// <summary>
/// Hotspot counts per popup; BasePopup compares them by order, so keep the order.
/// </summary>
public enum PopupTypes {
	oneHotspot,
	twoHotspots,
	threeHotspots,
	fourHotspots,
	fiveHotspots,
	noHotSpots,
}
