// Stand-in for the Unity engine: AudioSource. Plays nothing; keeps its settings and when its clip is playing.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		[SerializeField]
		private AudioClip m_Clip;
		[SerializeField]
		private float m_Volume = 1f;
		[SerializeField]
		private float m_Pitch = 1f;
		[SerializeField]
		private bool m_Loop;
		[SerializeField]
		private bool m_PlayOnAwake = true;
		[SerializeField]
		private float m_MaxDistance = 500f;
		[SerializeField]
		private AudioRolloffMode m_RolloffMode = AudioRolloffMode.Logarithmic;
		[SerializeField]
		private float m_SpatialBlend;

		// Playback: the clip's start lies at startTime (Time.time); while paused the position is
		// held and the pause is added to startTime on UnPause.
		private bool started;
		private bool paused;
		private float startTime;
		private float pauseTime;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return m_Pitch; }
			set { m_Pitch = value; }
		}

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		/// <summary> Kept only; nothing plays by itself. </summary>
		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
			set { m_PlayOnAwake = value; }
		}

		public float maxDistance
		{
			get { return m_MaxDistance; }
			set { m_MaxDistance = value; }
		}

		public AudioRolloffMode rolloffMode
		{
			get { return m_RolloffMode; }
			set { m_RolloffMode = value; }
		}

		public float spatialBlend
		{
			get { return m_SpatialBlend; }
			set { m_SpatialBlend = Mathf.Clamp01(value); }
		}

		/// <summary>
		/// True from the start (now, or after PlayDelayed's delay) until the clip's length has
		/// passed, or for good when looping; false while paused or stopped or with no clip.
		/// </summary>
		public bool isPlaying
		{
			get
			{
				if (!started || paused || m_Clip == null)
				{
					return false;
				}
				float now = Time.time;
				return now >= startTime && (m_Loop || now < startTime + m_Clip.length);
			}
		}

		// Whether a non-looping clip has run to its end.
		private bool Finished()
		{
			return started && !paused && !m_Loop && m_Clip != null && Time.time >= startTime + m_Clip.length;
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
