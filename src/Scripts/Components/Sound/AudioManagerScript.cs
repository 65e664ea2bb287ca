/*
 * Plays sound effects through two audio sources made in Awake. The first source plays one-shot
 * clips, looked up by SFX value with an optional pitch. The second source loops the extra-life
 * clip until the time set by playLoopExtraLife has run out in Update. The clips array must be
 * filled before Awake runs.
 */
using UnityEngine;

// Plays the game's sound effects; one clip per SFX, in SFX order
public class AudioManagerScript : MonoBehaviour
{
	public enum SFX
	{
		insertedCoin,
		fire,
		bangLarge,
		bangMedium,
		bangSmall,
		bangPlayerShip,
		beat1,
		beat2,
		extraLife,
	}

	/// <summary>
	/// Set in Awake, so the most recently woken instance is the one callers reach.
	/// </summary>
	public static AudioManagerScript Instance;

	/// <summary>
	/// Indexed by (int)SFX, so it needs at least one clip for each SFX value, in enum order.
	/// </summary>
	public AudioClip[] clips;

	AudioSource m_oneShotAudioSource;
	AudioSource m_extraLifeAudioSource;
	float m_extraLifeTimeRemaining;

	public void playOneShot(SFX sfx)
	{
		playOneShotPitch(sfx, 1.0f);
	}

	public void playOneShotPitch(SFX sfx, float pitch)
	{
		// The pitch is kept on the shared source until the next call; playOneShot sets it back to
		// 1.
		m_oneShotAudioSource.pitch = pitch;
		m_oneShotAudioSource.PlayOneShot(clips[(int)sfx]);
	}

	// loops the extra life sound for the given time
	public void playLoopExtraLife(float seconds)
	{
		// A second call restarts the countdown rather than adding to it.
		m_extraLifeTimeRemaining = seconds;
		Helpers.startAudioPlayingIfNotAlready(m_extraLifeAudioSource);
	}

	void Awake()
	{
		Instance = this;
		m_oneShotAudioSource = gameObject.AddComponent<AudioSource>();
		m_extraLifeAudioSource = gameObject.AddComponent<AudioSource>();
		// Reads clips in Awake, so a missing extraLife entry fails here.
		m_extraLifeAudioSource.clip = clips[(int)SFX.extraLife];
		m_extraLifeAudioSource.loop = true;
	}

	void Update()
	{
		if(m_extraLifeTimeRemaining > 0)
		{
			// Counts down by frame time; for example, 2 seconds lasts about 120 frames at 60 fps.
			m_extraLifeTimeRemaining -= Time.deltaTime;
			if(m_extraLifeTimeRemaining <= 0)
			{
				Helpers.stopAudioIfPlaying(m_extraLifeAudioSource);
			}
		}
	}
}
