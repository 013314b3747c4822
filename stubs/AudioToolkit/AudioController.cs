// Stand-in for Audio Toolkit's AudioController: a plain sound device that plays nothing, and remembers the
// music playing (musicPlaying, null when none), whether it is paused, the category volumes and each item's pitch.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController>
{
	public static string musicPlaying;
	static bool musicPaused;
	static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
	static readonly Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();

	// A new device starts silent with its volumes at 1.
	void Awake()
	{
		if (!RegisterInstance())
			return;
		musicPlaying = null;
		musicPaused = false;
		categoryVolumes.Clear();
		items.Clear();
	}

	public static AudioObject Play(string audioID)
	{
		return new AudioObject(GetAudioItem(audioID).subItems[0].PitchShift);
	}

	public static AudioObject PlayMusic(string audioID)
	{
		musicPlaying = audioID;
		musicPaused = false;
		return Play(audioID);
	}

	public static void StopMusic(float fadeOut)
	{
		musicPlaying = null;
		musicPaused = false;
	}

	public static void PauseMusic(float fadeOut)
	{
		musicPaused = musicPlaying != null;
	}

	public static void UnpauseMusic(float fadeIn)
	{
		musicPaused = false;
	}

	public static bool IsPlaying(string audioID)
	{
		return audioID == musicPlaying && !musicPaused;
	}

	public static void SetCategoryVolume(string name, float volume)
	{
		categoryVolumes[name] = volume;
	}

	public static float GetCategoryVolume(string name)
	{
		float volume;
		return categoryVolumes.TryGetValue(name, out volume) ? volume : 1f;
	}

	// Every name has an item with one sub item.
	public static AudioItem GetAudioItem(string audioID)
	{
		AudioItem item;
		if (!items.TryGetValue(audioID, out item))
		{
			item = new AudioItem(audioID);
			items[audioID] = item;
		}
		return item;
	}
}

// Stand-in for Audio Toolkit's AudioObject: one played sound; plays nothing.
public class AudioObject
{
	public float pitch;

	public AudioObject(float pitch)
	{
		this.pitch = pitch;
	}
}

// Stand-in for Audio Toolkit's AudioItem: a named sound with its sub items.
public class AudioItem
{
	public string Name;
	public AudioSubItem[] subItems;

	public AudioItem(string name)
	{
		Name = name;
		subItems = new AudioSubItem[] { new AudioSubItem() };
	}
}

// Stand-in for Audio Toolkit's AudioSubItem: the pitch shift of one clip of an item.
public class AudioSubItem
{
	public float PitchShift;
}
