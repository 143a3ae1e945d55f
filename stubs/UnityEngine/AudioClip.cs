// Stand-in for the Unity engine: AudioClip, a sound asset that knows only its name and length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		private AudioClip()
		{
		}

		/// <summary> Length in seconds. </summary>
		public float length
		{
			get;
			private set;
		}

		/// <summary> A silent clip of lengthSamples samples at frequency per second. </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return clip;
		}
	}
}
