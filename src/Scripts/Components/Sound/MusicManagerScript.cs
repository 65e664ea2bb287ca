/*
 * Plays a beat that alternates between two sounds while started, with the gap between beats set by
 * a tempo in [0,1]. Update adds up frame time and, each time it passes the gap, plays beat1 or
 * beat2 in turn through the audio manager singleton.
 */
using UnityEngine;

public class MusicManagerScript : MonoBehaviour
{
  private float m_timer;
  private float m_gapBetweenbeats;
  private bool  m_isPlaying;
  private bool  m_beatsToggle;
  
  public float k_minGapBetweenBeats = 1.0f;
  public float k_maxGapBetweenBeats = 2.0f;
  
  // parameter [0,1] as a percentage 0=slow tempo 1=fast tempo
  public void setTempo(float tempo)
  {
    Helpers.assert(tempo>=0.0f && tempo<=1.0f, "Illegal value passed to setTempo() " + tempo);
    
    // Lerp runs from the max gap to the min gap, so with the defaults tempo 0 gives 2 seconds, 0.5
    // gives 1.5 and 1 gives 1.
    m_gapBetweenbeats = Mathf.Lerp(k_maxGapBetweenBeats, k_minGapBetweenBeats, tempo);
  }
  
  public void startPlaying()
  {
    m_isPlaying = true;
  }

  public void stopPlaying()
  {
    m_isPlaying = false;
  }
    
  void Start () 
  {
    m_timer = 0.0f;
    setTempo(0.0f);
  }
    

  void Update () 
  {
    if (m_isPlaying == false)
      return;
    
    m_timer += Time.deltaTime;
    if (m_timer > m_gapBetweenbeats)
    {
      // Keeps the overshoot, e.g. timer 2.1 with gap 2.0 leaves 0.1, so beats do not drift.
      m_timer = m_timer % m_gapBetweenbeats;
      
      if (m_beatsToggle)
      {
        AudioManagerScript.Instance.playOneShot(AudioManagerScript.SFX.beat1);
      }
      else
      {
        AudioManagerScript.Instance.playOneShot(AudioManagerScript.SFX.beat2);
      }

      m_beatsToggle = !m_beatsToggle;
    }
  }
}
