// Stand-in for UnityEngine's audio types: nothing is heard; AudioSource records what it plays,
// AudioMixer stores its floats (see README.md).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		[System.NonSerialized] bool m_playing;

		// Host-facing record: every clip started by Play or PlayOneShot, in order.
		[System.NonSerialized] public List<AudioClip> played = new List<AudioClip>();

		// Host-facing record of every source's plays, in order, until the host clears it (looping or not).
		public static readonly List<(AudioSource source, AudioClip clip, bool loop)> log = new List<(AudioSource, AudioClip, bool)>();

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get { return m_playing; } }

		public void Play()
		{
			m_playing = true;
			Record(clip, loop);
		}

		public void Stop() { m_playing = false; }

		public void PlayOneShot(AudioClip clip) { Record(clip, false); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { Record(clip, false); }

		void Record(AudioClip clip, bool looping)
		{
			played.Add(clip);
			log.Add((this, clip, looping));
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		// Host-facing: the floats set, by name.
		public readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			floats[name] = value;
			return true;
		}
	}

	public class AudioMixerSnapshot : Object
	{
		// The last transition asked for (seconds), or -1.
		internal float lastTransition = -1f;

		public void TransitionTo(float timeToReach) { lastTransition = timeToReach; }
	}
}
