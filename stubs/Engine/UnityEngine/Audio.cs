// Stand-in for Unity's audio: AudioClip (a silent clip, one second long) and AudioSource as a speaker that records
// what it plays (AudioSource.Played) and reports isPlaying for the clip's length in real (unscaled) time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float m_Length = 1f;

		// Resources.Load makes its placeholders with this one and then names them.
		internal AudioClip()
		{
		}

		internal AudioClip(string name)
		{
			this.name = name;
		}

		internal AudioClip(string name, float length) : this(name)
		{
			m_Length = length;
		}

		public float length { get { return m_Length; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip(name, frequency > 0 ? (float)lengthSamples / frequency : 0f);
		}
	}

	public class AudioSource : Behaviour
	{
		// Test hook (not Unity API): the names of the clips started by Play, PlayOneShot and PlayClipAtPoint, in order;
		// cleared by Engine.Reset.
		public static readonly List<string> Played = new List<string>();

		static readonly List<AudioSource> s_Playing = new List<AudioSource>();

		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool m_Playing;
		bool m_Paused;
		float m_Time;

		static AudioSource()
		{
			Engine.OnFrame += Tick;
			Engine.OnReset += () =>
			{
				lock (Played)
				{
					Played.Clear();
				}
				s_Playing.Clear();
			};
		}

		public bool isPlaying { get { return m_Playing && !m_Paused; } }

		static void Record(AudioClip clip)
		{
			lock (Played)
			{
				Played.Add(clip.name);
			}
		}

		public void Play()
		{
			if ((object)clip == null)
			{
				return;
			}
			m_Playing = true;
			m_Paused = false;
			m_Time = 0f;
			if (!s_Playing.Contains(this))
			{
				s_Playing.Add(this);
			}
			Record(clip);
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_Time = 0f;
			s_Playing.Remove(this);
		}

		static void Tick()
		{
			AudioSource[] sources = s_Playing.ToArray();
			foreach (AudioSource source in sources)
			{
				if (source == null || (object)source.clip == null)
				{
					s_Playing.Remove(source);
					continue;
				}
				if (source.m_Paused)
				{
					continue;
				}
				source.m_Time += Time.unscaledDeltaTime;
				float length = source.clip.length;
				if (source.m_Time >= length)
				{
					if (source.loop && length > 0f)
					{
						source.m_Time %= length;
					}
					else
					{
						source.m_Playing = false;
						source.m_Time = 0f;
						s_Playing.Remove(source);
					}
				}
			}
		}
	}
}
