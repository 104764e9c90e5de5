// Stand-in for the Unity engine (UnityEngine): AudioSource, AudioClip and AudioListener (no sound; playback time follows Time.time).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		/// <summary>
		/// The stream argument is ignored and only the sizes are kept, with no sample data; in
		/// Unity the created clip also holds samples that SetData and GetData use.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		float m_Volume = 1f;
		float m_Pitch = 1f;
		bool m_Loop;
		[System.NonSerialized] bool m_Playing;
		[System.NonSerialized] float m_Start;
		[System.NonSerialized] float m_Seek;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }

		public bool isPlaying
		{
			get { return m_Playing && m_Clip != null && (m_Loop || Time.time < m_Start + m_Clip.length / m_Pitch); }
		}

		public float time
		{
			get
			{
				if (!isPlaying)
					return 0f;
				float t = Mathf.Max(0f, Time.time - m_Start) * m_Pitch;
				return m_Loop && m_Clip.length > 0f ? t % m_Clip.length : t;
			}
			set
			{
				if (isPlaying)
					m_Start = Time.time - value / m_Pitch;
				else
					m_Seek = value;
			}
		}

		public void Play() { PlayDelayed(0f); }

		public void PlayDelayed(float delay)
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			m_Playing = true;
			m_Start = Time.time + delay - m_Seek / m_Pitch;
			m_Seek = 0f;
		}

		public void Stop() { m_Playing = false; }

		internal override void OnEnabledChanged()
		{
			if (!isActiveAndEnabled)
				m_Playing = false;
		}
	}

	public sealed class AudioListener : Behaviour
	{
	}
}
