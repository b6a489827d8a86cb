using System.Collections.Generic;

/// <summary>
/// The components each achievement needs, by achievement id. A component is the GameObject name of
/// the popup whose hotspots have all been visited.
/// </summary>
public class Achievements {
	
	public static Dictionary<int, string[]> map = new Dictionary<int, string[]> {
		// Explorer: every hotspot of all nine body-part popups.
		{ 12, new string[] { "PopupArm", "PopupBack", "PopupFightDeck", "PopupHead", "PopupBoots", "PopupMat", "PopupPowerCore", "PopupSternum", "PopupTurnBuckles" } }
	};
}
