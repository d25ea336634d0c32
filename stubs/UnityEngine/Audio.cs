// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener, UnityEngine.Audio's AudioMixer/AudioMixerGroup):
// no sound is made; play state, clip, volume and mixer values are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		bool playing, paused;
		float startTime, startOffset;
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public float spatialBlend;
		public float spread;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public bool loop;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		public bool isPlaying
		{
			get
			{
				if (!playing || paused) return false;
				if (loop || clip == null || clip.length <= 0f) return true;
				return startOffset + Time.time - startTime < clip.length;
			}
		}

		public float time
		{
			get { return playing && !paused ? startOffset + Time.time - startTime : startOffset; }
			set { startOffset = value; startTime = Time.time; }
		}

		public void Play() { playing = true; paused = false; startOffset = 0f; startTime = Time.time; }
		public void Stop() { playing = false; paused = false; startOffset = 0f; }
		public void Pause()
		{
			if (!playing || paused) return;
			startOffset = time;
			paused = true;
		}
		public void UnPause()
		{
			if (!paused) return;
			paused = false;
			startTime = Time.time;
		}
		public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
	}
}

namespace UnityEngine.Audio
{

	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}
