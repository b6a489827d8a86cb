using System.Collections.Generic;

/// <summary>
/// The Resources path of each sound.
/// </summary>
public class AudioLibrary {
	
	private static Dictionary<Sounds, string> paths = new Dictionary<Sounds, string> {
		{ Sounds.startUpChime, "Audio/startUpChime" },
		{ Sounds.music, "Audio/music" },
		{ Sounds.headLoop, "Audio/headLoop" },
		{ Sounds.menuButtonClick, "Audio/menuButtonClick" },
		{ Sounds.menuButtonRollover, "Audio/menuButtonRollover" },
		{ Sounds.infoButtonRollover, "Audio/infoButtonRollover" },
		{ Sounds.ringRotate1, "Audio/ringRotate1" },
		{ Sounds.ringRotate2, "Audio/ringRotate2" },
		{ Sounds.crowd, "Audio/crowd" }
	};
	
	/// <summary>
	/// Null for a sound that has no entry.
	/// </summary>
	public static string GetAudioPath(Sounds value) {
		string path;
		return paths.TryGetValue(value, out path) ? path : null;
	}
}
