using UnityEngine;
using UnityEngine.Events;

// - Score
// - Tally up Score:
//   - We need to be able to notify it via events so you can tie it up to everything on the game.
//   - Example: if the player kills an asteroid, we need to call a method in the ScoreManager that asteroid, knowing exactly how much to add to the score
// - Display score
// - Reset to 0 when game restarted

public class ScoreManagerScript : MonoBehaviour 
{
  [System.Serializable]
  public class EventInt : UnityEvent<int> {}
  public EventInt eventScoreChanged;
  
  public HUDScript HUD;
  
  private int m_score;

  public void reset()
  {
    // Neither refreshes the HUD nor raises the event; Start calls refreshHUD straight after.
    m_score = 0;
  }
  
  public void add(int amountToAdd)
  {
    m_score += amountToAdd;
    
    // Listeners receive the amount added, not the new total; use getScore for the total.
    eventScoreChanged.Invoke(amountToAdd);
    
    refreshHUD();
  }
  

  public int getScore()
  {
    return (m_score);
  }
  
  void Start()
  {
    reset();
    refreshHUD();
  }
  
  // Update is called once per frame
  void Update()
  { 
  }
  
  
  private void refreshHUD()
  {
    // HUD must be assigned, or every score change throws.
    HUD.setScore(m_score);
  }
}
