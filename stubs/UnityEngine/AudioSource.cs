// Stand-in for the Unity engine: AudioSource. Plays nothing; keeps its settings and when its clip is playing.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		/// <summary> Kept only; nothing plays by itself. </summary>
		public bool playOnAwake = true;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

		private float volumeValue = 1f;
		private float spatialBlendValue;

		// Playback: the clip's start lies at startTime (Time.time); while paused the position is
		// held and the pause is added to startTime on UnPause.
		private bool started;
		private bool paused;
		private float startTime;
		private float pauseTime;

		public float volume
		{
			get { return volumeValue; }
			set { volumeValue = Mathf.Clamp01(value); }
		}

		public float spatialBlend
		{
			get { return spatialBlendValue; }
			set { spatialBlendValue = Mathf.Clamp01(value); }
		}

		/// <summary>
		/// True from the start (now, or after PlayDelayed's delay) until the clip's length has
		/// passed, or for good when looping; false while paused or stopped or with no clip.
		/// </summary>
		public bool isPlaying
		{
			get
			{
				if (!started || paused || clip == null)
				{
					return false;
				}
				float now = Time.time;
				return now >= startTime && (loop || now < startTime + clip.length);
			}
		}

		// Whether a non-looping clip has run to its end.
		private bool Finished()
		{
			return started && !paused && !loop && clip != null && Time.time >= startTime + clip.length;
		}

		public void Play()
		{
			started = true;
			paused = false;
			startTime = Time.time;
		}

		public void PlayDelayed(float delay)
		{
			started = true;
			paused = false;
			startTime = Time.time + delay;
		}

		/// <summary>
		/// Holds the position. On a source that is not playing it holds the clip's start, so that
		/// UnPause starts it.
		/// </summary>
		public void Pause()
		{
			if (paused)
			{
				return;
			}
			if (!started || Finished())
			{
				startTime = Time.time;
			}
			started = true;
			paused = true;
			pauseTime = Time.time;
		}

		public void UnPause()
		{
			if (!paused)
			{
				return;
			}
			paused = false;
			startTime += Time.time - pauseTime;
		}

		public void Stop()
		{
			started = false;
			paused = false;
		}
	}
}
