// Stand-in for the Unity engine (not Unity's code): clips, sources that play for their clip's length and
// print a line for each sound (the stand-in's speaker), and a mixer that keeps snapshot weights.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = lengthSamples / (float)frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		double playingUntil;

		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;

		public bool isPlaying => enabled && Time.unscaledNow < playingUntil;

		public void Play() => Sound(clip);

		public void Stop()
		{
			playingUntil = 0;
		}

		public void PlayOneShot(AudioClip oneShot) => Sound(oneShot);

		void Sound(AudioClip sound)
		{
			if (enabled && sound != null)
			{
				playingUntil = Time.unscaledNow + sound.length;
				Console.WriteLine("♪ " + name + ": " + sound.name);
			}
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerSnapshot : Object
	{
		/// <summary>
		/// The weight the last transition gave it.
		/// </summary>
		public float weight;
	}

	public class AudioMixer : Object
	{
		AudioMixerSnapshot[] snapshots;

		public AudioMixer(string name, params string[] snapshotNames)
		{
			this.name = name;
			snapshots = snapshotNames.Select(n => new AudioMixerSnapshot { name = n }).ToArray();
		}

		public AudioMixerSnapshot FindSnapshot(string name) => snapshots.FirstOrDefault(s => s.name == name);

		public void TransitionToSnapshots(AudioMixerSnapshot[] toSnapshots, float[] weights, float timeToReach)
		{
			for (int i = 0; i < toSnapshots.Length; i++)
			{
				toSnapshots[i].weight = weights[i];
			}
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "mixer: {0} in {1} s", string.Join(", ", toSnapshots.Select(s => s.name + " " + s.weight.ToString(CultureInfo.InvariantCulture))), timeToReach));
		}
	}
}
