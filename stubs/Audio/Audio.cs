// Stand-in for the sound manager plug-in: one sound or music that it plays.
using UnityEngine;

public class Audio
{
	public int id;
	public AudioSource audioSource;

	/// <summary>
	/// The volume it was played with; the source plays it times the global volume of its kind.
	/// </summary>
	public float volume;
	public bool isMusic;

	public void Stop()
	{
		if (audioSource != null)
		{
			audioSource.Stop();
		}
	}

	/// <summary>
	/// Sets the source's volume from the played volume and the current global volume.
	/// </summary>
	public void ApplyVolume()
	{
		if (audioSource != null)
		{
			audioSource.volume = volume * (isMusic ? SoundManager.globalMusicVolume : SoundManager.globalSoundsVolume);
		}
	}
}
