// Stand-in for the sound manager plug-in: plays sounds and music on AudioSources of its own objects.
using System.Collections.Generic;
using UnityEngine;

public static class SoundManager
{
	private static float soundsVolume = 1;
	private static float musicVolume = 1;
	private static int nextId;
	private static GameObject host;
	private static readonly Dictionary<int, Audio> audios = new Dictionary<int, Audio>();

	/// <summary>
	/// Setting it changes the volume of the sounds already playing.
	/// </summary>
	public static float globalSoundsVolume
	{
		get { return soundsVolume; }
		set
		{
			soundsVolume = value;
			ApplyVolumes();
		}
	}

	public static float globalMusicVolume
	{
		get { return musicVolume; }
		set
		{
			musicVolume = value;
			ApplyVolumes();
		}
	}

	/// <summary>
	/// Plays the clip on a new source, placed at sourceTransform when one is given, and returns
	/// its id for GetSoundAudio.
	/// </summary>
	public static int PlaySound(AudioClip clip, float volume = 1f, bool loop = false, Transform sourceTransform = null)
	{
		if (host == null)
		{
			host = new GameObject("SoundManager");
		}
		var owner = new GameObject("Sound");
		owner.transform.SetParent(host.transform, false);
		if (sourceTransform != null)
		{
			owner.transform.position = sourceTransform.position;
		}
		return Play(owner, clip, volume, loop, false);
	}

	/// <summary>
	/// Plays the clip as music; persisted music outlives scene loads.
	/// </summary>
	public static int PlayMusic(AudioClip clip, float volume = 1f, bool loop = true, bool persist = false)
	{
		GameObject owner;
		if (persist)
		{
			owner = new GameObject("SoundManager Music");
			Object.DontDestroyOnLoad(owner);
		}
		else
		{
			if (host == null)
			{
				host = new GameObject("SoundManager");
			}
			owner = new GameObject("Music");
			owner.transform.SetParent(host.transform, false);
		}
		return Play(owner, clip, volume, loop, true);
	}

	/// <summary>
	/// The Audio of that id, or null for an unknown id.
	/// </summary>
	public static Audio GetSoundAudio(int id)
	{
		Audio audio;
		return audios.TryGetValue(id, out audio) ? audio : null;
	}

	private static int Play(GameObject owner, AudioClip clip, float volume, bool loop, bool isMusic)
	{
		// Forgets the sounds whose sources went with their scene.
		var gone = new List<int>();
		foreach (Audio old in audios.Values)
		{
			if (old.audioSource == null)
			{
				gone.Add(old.id);
			}
		}
		foreach (int id in gone)
		{
			audios.Remove(id);
		}

		var audio = new Audio();
		audio.id = nextId++;
		audio.volume = volume;
		audio.isMusic = isMusic;
		audio.audioSource = owner.AddComponent<AudioSource>();
		audio.audioSource.clip = clip;
		audio.audioSource.loop = loop;
		audio.ApplyVolume();
		audio.audioSource.Play();
		audios[audio.id] = audio;
		return audio.id;
	}

	private static void ApplyVolumes()
	{
		foreach (Audio audio in audios.Values)
		{
			audio.ApplyVolume();
		}
	}
}
