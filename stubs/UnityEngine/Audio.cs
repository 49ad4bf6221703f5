// Stand-in for the Unity engine's audio types: plain data holders, nothing is heard. A blank clip has no
// length, so a sound that does not loop is over as soon as it starts.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; }

		public bool isPlaying { get { return playing && loop && clip != null; } }

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioListener : Behaviour
	{
	}

	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1,
	}
}
