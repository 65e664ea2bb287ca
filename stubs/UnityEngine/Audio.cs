// Part of the plain stand-in for the Unity engine (not Unity), used because Unity can't be had here.
// Audio: nothing sounds; each Play / PlayOneShot adds the clip's name (+ "@" + pitch when not 1) to Host.sounds.
using System.Globalization;

namespace UnityEngine
{
	public class AudioClip : Object {}

	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] bool m_Loop;
		[SerializeField] float m_Pitch = 1;
		bool m_Playing;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }

		// a looping Play lasts until Stop (or until the source is disabled or its object inactive); any other is over at once
		public bool isPlaying { get { return m_Playing && enabled && gameObject.activeInHierarchy; } }

		// as in Unity, a disabled source or one on an inactive object does not play
		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			m_Playing = m_Loop;
			Record(m_Clip);
		}

		public void Stop() { m_Playing = false; }

		public void PlayOneShot(AudioClip clip)
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			Record(clip);
		}

		void Record(AudioClip clip)
		{
			if (clip == null) return;
			Host.sounds.Add(m_Pitch == 1 ? clip.name : clip.name + "@" + m_Pitch.ToString(CultureInfo.InvariantCulture));
		}
	}
}
