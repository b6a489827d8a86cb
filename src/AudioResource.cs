/*
 * Wraps one sound ID in a GameObject with an AudioSource, loads its clip on first play, and runs
 * playback checks and fades as coroutines on SoundEngine.instance, because this class is not a
 * MonoBehaviour. PlaySound either starts LoadSound or plays the clip that is already loaded.
 * Unless sound is muted, both paths start MonitorPlayBack for non-looping sounds and FadeIn when
 * fading. Ambient resources join the engine's list so its mute setters can reach them, and the two
 * fading flags let a new fade end the opposite one.
 */
using System.Collections;
using UnityEngine;

public class AudioResource {
	
	public string path;	
	public Sounds soundID;
   public SoundTypes soundType;   
	public GameObject audioGameObject;
	public float volume = 1.0f;
	public bool loop;
	public bool isAmbient;
	public bool doFade;
	
	public AudioResource(Sounds value, SoundTypes valueType) {
		
		soundID = value;      
      soundType = valueType;      
		// When the library has no path, no GameObject is created and audioGameObject stays null.
		path = AudioLibrary.GetAudioPath(value);
		if (path == null) {
			Debug.LogError("AudioLibrary ERROR:  No path for " + value + " is defined in the AudioLibrary.  Please add definition");
			return;
		}
		audioGameObject = new GameObject();
		audioGameObject.AddComponent("AudioSource");
		audioGameObject.name = "AudioResource: " + path;
		audioGameObject.audio.playOnAwake = false;		
	}
	
	// ------------------------------------------------
	// EVENTS !!!!
	// ------------------------------------------------
	
	public event FadeInComplete FadeInEvent;

	public event FadeOutComplete FadeOutEvent;

	public event PlaybackComplete PlaybackCompleteEvent;
	
	// General Methods
	public void PlaySound(bool fadeIn, float? volumeValue, bool markAsLoop, bool markAsAmbient) {
				
		doFade = fadeIn;
		// A null volume keeps the previous value, so passing null replays at the last level used.
		volume = volumeValue.HasValue ? volumeValue.Value: volume;
		loop = markAsLoop;
		isAmbient = markAsAmbient;
		
		if (isAmbient) {
			SoundEngine.instance.AddToAmbientList(this);
		}
		
		// A missing clip means this is the first use; LoadSound applies the settings and plays
		// once the clip is loaded.
		if (audioGameObject.audio.clip == null) {
			SoundEngine.instance.StartCoroutine( LoadSound() );
		}else {
			audioGameObject.audio.loop = loop;
			// When muted, the sound is not played, but an ambient one is already listed, so
			// unmuting later restarts it.
			if (SoundEngine.IsMuted || (soundType == SoundTypes.music && SoundEngine.IsMusicMuted)) {				
				return;
			}
			
			audioGameObject.audio.Play();
			if (!loop) {
				SoundEngine.instance.StartCoroutine( MonitorPlayBack() );
			}
			
			if (doFade) {
				audioGameObject.audio.volume = 0.0f;
				SoundEngine.instance.StartCoroutine( FadeIn() );
			}
		}
	}
	
	public IEnumerator MonitorPlayBack() {
		// Polls every 0.01 s until the clip ends or is stopped.
		while (audioGameObject.audio.isPlaying) {
			yield return new WaitForSeconds(0.01f);
		}
		
		if (isAmbient) {
			SoundEngine.instance.RemoveFromAmbientList(this);
		}
		
		if (PlaybackCompleteEvent != null) {
			PlaybackCompleteEvent(soundID);
		}
	}
	
	public void StopSound(bool fadeOut) {
		if (fadeOut) {
			SoundEngine.instance.StartCoroutine( FadeOut() );
		}else {
			audioGameObject.audio.Stop();
		}
		
		if (isAmbient) {
			SoundEngine.instance.RemoveFromAmbientList(this);
		}
	}
	
	public IEnumerator LoadSound() {
		
		if (audioGameObject && audioGameObject.audio.isPlaying) {
			yield return null; // wait
		}
				
		AudioClip aud = Resources.Load(path) as AudioClip;
		yield return aud;
		
		audioGameObject.audio.clip = aud;
		// A fading sound starts at 0 so FadeIn can ramp it up.
		audioGameObject.audio.volume = doFade ? 0.0f : volume;
		audioGameObject.audio.loop = loop;
      
      if (soundType == SoundTypes.type2D || soundType == SoundTypes.music) {
			audioGameObject.audio.panLevel = 0.0f;
			audioGameObject.audio.rolloffMode = AudioRolloffMode.Linear;	// means 2d sound
		}else {
			audioGameObject.audio.panLevel = 0.5f;
			audioGameObject.audio.rolloffMode = AudioRolloffMode.Logarithmic;
		}
		
		
		if (SoundEngine.IsMuted || (soundType == SoundTypes.music && SoundEngine.IsMusicMuted)) {
			audioGameObject.audio.Stop();
			yield return null;
		}else {
			audioGameObject.audio.Play();
			if (!loop) {
				SoundEngine.instance.StartCoroutine( MonitorPlayBack() );
			}
			
			Debug.Log("IS Playing Sound? " + audioGameObject.audio.isPlaying + ", volume: " + audioGameObject.audio.volume);
			if (doFade) {
				SoundEngine.instance.StartCoroutine( FadeIn() );
			}
		}
		
	}
	
	public IEnumerator FadeOut() {
		isFadingOut = true;
		// Lowers volume by 0.025 per frame, about 40 frames from 1.0. A FadeIn starting meanwhile
		// ends the loop, and the sound is stopped either way.
		while (audioGameObject.audio.isPlaying && audioGameObject.audio.volume > 0.0f && !isFadingIn) {
			audioGameObject.audio.volume -= 0.025f;
			yield return null;
		}
		isFadingOut = false;
		audioGameObject.audio.volume = 0.0f;
		audioGameObject.audio.Stop();
		if (FadeOutEvent != null) {
			FadeOutEvent(soundID);
		}
	}
	
	private bool isFadingIn;
	private bool isFadingOut;
	
	public IEnumerator FadeIn() {
		isFadingIn = true;
		// Raises volume by 0.025 per frame until it passes the target plus 0.05 or reaches 1. For
		// a target of 0.5 it climbs to about 0.55 and is then set back to exactly 0.5.
		while (audioGameObject.audio.isPlaying && audioGameObject.audio.volume < (volume + 0.05f) && audioGameObject.audio.volume < 1.0f && !isFadingOut) {
			audioGameObject.audio.volume += 0.025f;
			yield return null;
		}
		isFadingIn = false;
		audioGameObject.audio.volume = volume;		
		if (FadeInEvent != null) {
			FadeInEvent(soundID);
		}
	}
	
}
