/*
 * Tests the scripts that work without the full scene. Serializer and request checks call static
 * helpers directly. Sound tests build a bare SoundEngine through Sound(), while input and log
 * tests build the whole scene and drive it with typed commands. The static mute flags are reset in
 * finally so they do not carry into later tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The scripts that stand alone: serializers, request encoding, sound, input and the log.</summary>
public class ScriptTests
{
	[Fact]
	public void SerializersRoundTripEachForm()
	{
		// Lists are written as each value followed by a comma, trailing one included, and parse
		// back from that form.
		Assert.Equal("4,12,", Serializers.SerializeIntList(new List<int> { 4, 12 }));
		Assert.Equal(new List<int> { 4, 12 }, Serializers.DeserializeIntList("4,12,"));

		string pairs = Serializers.SerializeStringIntDictionary(new Dictionary<string, int> { { "a", 1 }, { "b", 2 } });
		Assert.Equal(new Dictionary<string, int> { { "a", 1 }, { "b", 2 } }, Serializers.DeserializeStringIntDictionary(pairs));

		string flags = Serializers.SerializeIntBoolDictionary(new Dictionary<int, bool> { { 1, true }, { 2, false } });
		// Bool dictionaries alternate key and value, each followed by a comma, with bools written
		// True and False.
		Assert.Equal("1,True,2,False,", flags);
		Assert.Equal(new Dictionary<int, bool> { { 1, true }, { 2, false } }, Serializers.DeserializeIntBoolDictionary(flags));
	}

	[Fact]
	public void RequestsAreEncryptedAndWrapped()
	{
		// Encrypt returns text unlike its input that Decrypt restores; an empty string gives null
		// instead of a cipher.
		string secret = SydatorCryptoUtil.Encrypt("-1annpwFalse-1");
		Assert.NotEqual("-1annpwFalse-1", secret);
		Assert.Equal("-1annpwFalse-1", SydatorCryptoUtil.Decrypt(secret));
		Assert.Null(SydatorCryptoUtil.Encrypt(string.Empty));

		// GetJSON nests the request's JSON under a request key, fields in order with more after
		// AchievementId.
		string json = SydatorWebRequests.GetJSON(new SydatorWebRequests.SydatorGiveAchievementRequest { PlayerId = 3, AchievementId = 12 });
		Assert.StartsWith("{request: {\"PlayerId\":3,\"AchievementId\":12,", json);
		Assert.EndsWith("}}", json);
	}


	/// <summary>A SoundEngine set up as the scene sets it: the GUI group and music as the default music.</summary>
	static SoundEngine Sound()
	{
		Engine.Reset();
		GameObject go = new GameObject("Sound");
		// The object stays inactive while the component is added so both selection lists are
		// filled before it becomes active.
		go.SetActive(false);
		SoundEngine sound = go.AddComponent<SoundEngine>();
		sound.soundGroupSelectionList = new[] { new SoundGroupSelection { group = SoundGroups.GUI } };
		sound.soundSelectionList = new[] { new SoundSelection { sound = Sounds.music, soundType = SoundTypes.music } };
		go.SetActive(true);
		return sound;
	}

	[Fact]
	public void SoundPlaysLoadedClipAndReportsItsEnd()
	{
		SoundEngine sound = Sound();
		List<Sounds> ended = new List<Sounds>();

		AudioResource click = sound.PlaySound(Sounds.menuButtonClick, new Vector3(1, 2, 3));
		// The completion handler is attached before the first frame; after half a second the click
		// has ended and raised the event once.
		click.PlaybackCompleteEvent += s => ended.Add(s);
		Engine.Frame();
		Assert.Equal("menuButtonClick", click.audioGameObject.audio.clip.name);
		Assert.True(click.audioGameObject.audio.isPlaying);
		Assert.Equal(new Vector3(1, 2, 3), click.audioGameObject.transform.position);
		Engine.Wait(0.5f);
		Assert.Equal(new List<Sounds> { Sounds.menuButtonClick }, ended);
		// A Sounds value outside the library has no audio path.
		Assert.Null(AudioLibrary.GetAudioPath((Sounds)99));
	}

	[Fact]
	public void MutingSilencesAmbientSoundsAndMusicMutingOnlyMusic()
	{
		SoundEngine sound = Sound();
		AudioResource crowd = sound.PlaySound(Sounds.crowd, 0.5f, false, true, true);
		AudioResource music = sound.PlayDefaultMusic(0.8f, false, true);
		Engine.Frame();
		try {
			// Muting music zeroes only the music, and unmuting restores its 0.8 volume.
			SoundEngine.IsMusicMuted = true;
			Assert.Equal(0f, music.audioGameObject.audio.volume);
			Assert.Equal(0.5f, crowd.audioGameObject.audio.volume);
			SoundEngine.IsMusicMuted = false;
			Assert.Equal(0.8f, music.audioGameObject.audio.volume);

			SoundEngine.IsMuted = true;
			Assert.Equal(0f, crowd.audioGameObject.audio.volume);
			SoundEngine.IsMuted = false;
			Assert.Equal(0.5f, crowd.audioGameObject.audio.volume);
			Assert.True(crowd.audioGameObject.audio.isPlaying);

			// The flags combine: while either one stays set, clearing the other leaves music at 0.
			SoundEngine.IsMusicMuted = true;
			SoundEngine.IsMuted = true;
			SoundEngine.IsMuted = false;
			Assert.Equal(0f, music.audioGameObject.audio.volume);
			SoundEngine.IsMuted = true;
			SoundEngine.IsMusicMuted = false;
			Assert.Equal(0f, music.audioGameObject.audio.volume);
		} finally {
			SoundEngine.IsMuted = false;
			SoundEngine.IsMusicMuted = false;
		}

		// The level is set as a percentage and read back as a fraction: 72 gives 0.72.
		SoundEngine.VolumeLevel = 72;
		Assert.Equal(0.72f, SoundEngine.VolumeLevel, 4);

		List<Sounds> faded = new List<Sounds>();
		crowd.FadeOutEvent += s => faded.Add(s);
		// Stopping with fading on raises FadeOutEvent within a second and then stops playback.
		sound.StopSound(Sounds.crowd, true);
		Engine.Wait(1f);
		Assert.Equal(new List<Sounds> { Sounds.crowd }, faded);
		Assert.False(crowd.audioGameObject.audio.isPlaying);
	}

	[Fact]
	public void InputManagerRaisesMouseAndKeyEvents()
	{
		Scene.Build();
		List<string> seen = new List<string>();
		InputManager.Instance.MousePressEvent += (w, s, hit) => seen.Add("press " + hit.collider.gameObject.name);
		InputManager.Instance.MouseReleaseEvent += (w, s, hit) => seen.Add("release " + hit.collider.gameObject.name);
		InputManager.Instance.MouseOverEvent += (w, s, hit) => seen.Add("over " + hit.collider.gameObject.name);
		InputManager.Instance.MouseOutEvent += (w, s, last) => seen.Add("out " + last.name);
		InputManager.Instance.KeyDownEvent += (t, k) => seen.Add("down " + k);
		InputManager.Instance.KeyUpEvent += (t, k) => seen.Add("up " + k);

		// A click on the head raises over, press and release in order; moving off raises out with
		// the last object, and a key tap reports T as down then up.
		Scene.Run("click 512 214", "move 700 100", "keys t");
		Assert.Equal(new List<string> { "over Head", "press Head", "release Head", "out Head", "down T", "up T" }, seen);
	}

	[Fact]
	public void LogIconTogglesThePanel()
	{
		Scene.Build();
		Logger.Instance.Warn("shown in the panel");
		// Each click on the icon at 1006, 708 flips the panel's visibility.
		Scene.Run("click 1006 708");
		Assert.True(Logger.Instance.isVisible);
		Scene.Run("click 1006 708");
		Assert.False(Logger.Instance.isVisible);
	}
}
