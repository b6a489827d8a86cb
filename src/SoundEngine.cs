/*
 * Holds every AudioResource built from the inspector's group and single-sound selections, looks
 * them up by sound ID for the PlaySound and StopSound overloads, and keeps the list of ambient
 * resources. All PlaySound overloads funnel into the five-argument version, which hands the
 * settings to the resource. The static mute flags are saved to PlayerPrefs and, when changed,
 * fade, silence or restart only the resources in ambientList. The static instance, set in Awake,
 * is also what AudioResource uses to run its coroutines.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class SoundEngine : MonoBehaviour {	
	
	public static SoundEngine instance;
	
	protected static bool _isMuted;
	protected static bool _isMusicMuted;
	protected static float _volumeLevel;
	
	public SoundGroupSelection[] soundGroupSelectionList;
	public SoundSelection[] soundSelectionList;
	
	public List<SoundGroup> soundGroupList;
	public List<AudioResource> audioList;	
	public List<AudioResource> ambientList = new List<AudioResource>();

	// --------------------------------------------
	// GETTER / SETTERS
	// --------------------------------------------
	
	public static bool IsMuted {
		get { return _isMuted; }
		set {
			_isMuted = value; 
			PlayerPrefs.SetInt("isMuted", value ? 1 : 0);			
			// Before Awake has run there is no list to update, so only the flag and the saved
			// preference change.
			if (!instance || instance.ambientList == null) {
				return;
			}
			
			Debug.LogWarning("MUTING SOUND: " + instance.ambientList.Count);
			// Muting fades out and stops fading resources, and sets the others to volume 0 without
			// stopping them.
			if (value) {
				foreach (AudioResource ar in instance.ambientList) {
					if (ar.doFade) {
						instance.StartCoroutine(ar.FadeOut());
					}else {
						ar.audioGameObject.audio.volume = 0.0f;
					}
				}
			}else {
				foreach (AudioResource ar in instance.ambientList) {
					// Music muted on its own stays silent.
					if (_isMusicMuted && ar.soundType == SoundTypes.music) {
						continue;
					}
					// Fading resources restart from volume 0 and ramp up, either through
					// PlaySound, which starts FadeIn itself, or through a direct FadeIn when they
					// are still playing.
					if (ar.doFade) {
						Debug.LogWarning("DO FADE: isPlaying? " + ar.audioGameObject.audio.isPlaying);
						ar.audioGameObject.audio.volume = 0.0f;
						if (!ar.audioGameObject.audio.isPlaying) {
							// AddToAmbientList skips a resource that is already listed, so
							// PlaySound here leaves the enumerated list unchanged.
							ar.PlaySound(ar.doFade, ar.volume, ar.loop, ar.isAmbient);
						}else {
							instance.StartCoroutine(ar.FadeIn());
						}
					}else {
						if (!ar.audioGameObject.audio.isPlaying) {
							ar.PlaySound(ar.doFade, ar.volume, ar.loop, ar.isAmbient);
						}
						ar.audioGameObject.audio.volume = ar.volume;
					}
				}
			}
		}
	}
	
	public static bool IsMusicMuted {
		get {return _isMusicMuted;}
		set {
			_isMusicMuted = value;
			PlayerPrefs.SetInt("isMusicMuted", value ? 1 : 0);			
			if (!instance || instance.ambientList == null) {
				return;
			}
			
			Debug.Log("isMusicMuted: " + value + ", " + instance.ambientList.Count);
			if (value) {
				foreach (AudioResource ar in instance.ambientList) {
					Debug.Log("SoundType: " + ar.soundType);
					// Only music resources react to the music flag.
					if (ar.soundType != SoundTypes.music) {
						continue;
					}
					if (ar.doFade) {
						instance.StartCoroutine(ar.FadeOut());
					}else {
						ar.audioGameObject.audio.volume = 0.0f;
					}
				}
			}else {
				foreach (AudioResource ar in instance.ambientList) {
					// While all sound is muted, music stays silent too.
					if (ar.soundType != SoundTypes.music || _isMuted) {
						continue;
					}
					if (ar.doFade) {
						ar.audioGameObject.audio.volume = 0.0f;
						if (!ar.audioGameObject.audio.isPlaying) {
							ar.PlaySound(ar.doFade, ar.volume, ar.loop, ar.isAmbient);
						}else {
							instance.StartCoroutine(ar.FadeIn());
						}
					}else {
						// Unlike the IsMuted setter, a stopped non-fading music resource only gets
						// its volume back and is not replayed.
						ar.audioGameObject.audio.volume = ar.volume;
					}
				}
			}
		}
	}
	
	public static float VolumeLevel {
		get {return _volumeLevel;}
		set {
			// if someone sent me "72" instead of "0.72"
			if (value > 1.0f) {
				// Values above 1 are treated as percentages: 72 becomes 0.72, while 1.0 and below
				// are kept as given.
				value *= 0.01f;
			}
			_volumeLevel = value;
		}
	}
	
	// ---------------------------------------------
	// FUNCTIONS
	// ---------------------------------------------
	
	public void Awake() {
		
		instance = this;		
		soundGroupList = new List<SoundGroup>();
		audioList = new List<AudioResource>();
		ambientList = new List<AudioResource>();
		// Groups load before single selections, so a sound present in both is found first in its
		// group entry.
		LoadSoundGroups();
		LoadSoundSelections();
	}
	
	// Use this for initialization
	public void Start () {			
	}
	
	public void LoadSoundGroups() {
		foreach (SoundGroupSelection groupSelection in soundGroupSelectionList){
			SoundGroup group = new SoundGroup(groupSelection.group);
			soundGroupList.Add(group);
			foreach (AudioResource ar in group.soundList){
				// AudioResource defines no Equals, so Contains compares references and a freshly
				// built resource is never already listed. Duplicates by sound ID are therefore
				// kept.
				if (!audioList.Contains(ar)) {
					audioList.Add(ar);
				}
			}
		}
	}
	
	public void LoadSoundSelections() {
		Debug.LogWarning("LOad sound selections: " + soundGroupList.Count);
		foreach (SoundSelection soundSelection in soundSelectionList) {			
			AudioResource ar = new AudioResource(soundSelection.sound, soundSelection.soundType);		
			if (!audioList.Contains(ar)) {
				audioList.Add(ar);			
			}
		}
	}	
	
	public AudioResource GetAudioResource(Sounds value) {		
		// Linear search returning the first resource with that ID, or null when none was loaded.
		foreach (AudioResource ar in audioList) {			
			if (ar.soundID == value) {
				return ar;
			}
		}		
		return null;		
	}

 
   public SoundSelection GetDefaultMusic() {
      
      // The first selection of type music counts as the default, and null is returned when there
      // is none.
      foreach (SoundSelection soundSelection in soundSelectionList) {
         if (soundSelection.soundType == SoundTypes.music) {
            return soundSelection;
         }
      }     
      return null;
   }
   
	// The public interface ----------------------------------
	
	public AudioResource PlaySound(Sounds value) {
		return PlaySound(value, null, false, false, false);
	}
	
	public AudioResource PlaySound(Sounds value, Vector3 position) {
		AudioResource ar = PlaySound(value, null, false, false, false);
		if (ar != null && ar.audioGameObject != null) {
			// Moving the object affects only non-2D sounds, which LoadSound gives panLevel 0.5 and
			// logarithmic rolloff.
			ar.audioGameObject.transform.position = position;
		}
		return ar;
	}
	
	public AudioResource PlaySound(Sounds value, float volume) {
		return PlaySound(value, volume, false, false, false);
	}
	
	public AudioResource PlaySound(Sounds value, float volume, bool fadeIn) {
		return PlaySound(value, volume, fadeIn, false, false);
	}
	
	public AudioResource PlaySound(Sounds value, bool fadeIn) {
		return PlaySound(value, null, fadeIn, false, false);
	}
	
	public AudioResource PlaySound(Sounds value, bool fadeIn, bool loop) {
		return PlaySound(value, null, fadeIn, loop, false);
	}
	
	public AudioResource PlaySound(Sounds value, bool fadeIn, bool loop, bool isAmbient) {
		return PlaySound(value, null, fadeIn, loop, isAmbient);
	}
   
   // i.e. plays Music from the soundSelection block
   public AudioResource PlayDefaultMusic(float volume, bool fadeIn, bool loop) {
      SoundSelection ss = GetDefaultMusic();
      if (ss != null) {
         // Default music is always played as ambient, so the mute setters can silence and resume
         // it.
         return PlaySound(ss.sound, volume, fadeIn, loop, true);
      }
      return null;
   }

	
	public AudioResource PlaySound(Sounds value, float? volume, bool fadeIn, bool loop, bool isAmbient) {
		AudioResource ar = GetAudioResource(value);
		
		if (ar != null) {			
			ar.PlaySound(fadeIn, volume,  loop, isAmbient);
		}else {
			Debug.LogWarning("SoundEngine ERROR:  No group or selection was added that contains '" + value + "'.  Please add selection to the SoundEngine object in the IDE");
		}
		// Returns null for an unknown ID, so callers must check before using the result.
		return ar;
	}
	
	public void StopSound(Sounds value) {
		StopSound(value, false);
	}
	
	public void StopSound(Sounds value, bool fadeOut) {
		AudioResource ar = GetAudioResource(value);
		if (ar != null) {
			ar.StopSound(fadeOut);	
		}
	}
   
   public void StopDefaultMusic(bool fadeOut) {
      SoundSelection ss = GetDefaultMusic();
      if (ss != null) {
         StopSound(ss.sound, fadeOut);
      }
   }
	
	
	// ------------------------------------------------------
	// EVENTS!!!
	// ------------------------------------------------------
	public void AddToAmbientList(AudioResource ar) {
		// Duplicates are ignored, so a resource played several times is listed once.
		if (!ambientList.Contains(ar)) {
			ambientList.Add(ar);
		}
	}
	
	public void RemoveFromAmbientList(AudioResource ar) {
		ambientList.Remove(ar);
	}
}
