/*
 * Builds the AudioResources for a named group at construction. Each new SoundGroup creates fresh
 * resources, each with its own GameObject when the path resolves.
 */
using System.Collections.Generic;

public class SoundGroup {

	public SoundGroups group;
	public List<AudioResource> soundList;

	public SoundGroup(SoundGroups value){
		group = value;
		soundList = new List<AudioResource>();
		ResolveGroupSounds();
	}


	private void ResolveGroupSounds(){

		// Only the GUI group is filled; any other group value leaves soundList empty.
		switch (group){
			case SoundGroups.GUI:
				
				soundList.Add( new AudioResource(Sounds.startUpChime, SoundTypes.type2D) );
				// Typed as music, so the music mute flag applies to these once they are played as
				// ambient.
				soundList.Add( new AudioResource(Sounds.music, SoundTypes.music) );
				soundList.Add( new AudioResource(Sounds.headLoop, SoundTypes.music) );
				soundList.Add( new AudioResource(Sounds.menuButtonClick, SoundTypes.type2D) );
				soundList.Add( new AudioResource(Sounds.menuButtonRollover, SoundTypes.type2D) );
				soundList.Add( new AudioResource(Sounds.infoButtonRollover, SoundTypes.type2D) );
				soundList.Add( new AudioResource(Sounds.ringRotate1, SoundTypes.type2D) );
				soundList.Add( new AudioResource(Sounds.ringRotate2, SoundTypes.type2D) );
				soundList.Add( new AudioResource(Sounds.crowd, SoundTypes.type2D) );
			
				break;
		}
	}

}
