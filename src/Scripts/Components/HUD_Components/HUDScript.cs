using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Every method here only toggles or fills one HUD element; nothing tracks which screen is showing,
/// so the caller picks the combination.
/// </summary>
public class HUDScript : MonoBehaviour
{
  public Text scoreText;
  public HUDLives hudLives;
  public Text gameOverText;
  public Text insertCoinText;
  public Text highScoreTitleText;
  public Text highScoresText;
  public Text highScores_PositionsText;
  public Text highScores_ScoresText;
  public Text highScores_NamesText;
  public Text topScoreText;
  public Image asteroidStormImage;
  public RectTransform enterYourNamePanel;
  public InputField enterNameInputField;
  public Text developedByText;
  public Button titleLargeButton;
  public Button settingsButton;
  public GameObject settingsPanel;
  public GameObject privacyPanel;

  [System.Serializable]
  public class MyEvent : UnityEvent<string> {}
  public MyEvent eventEnteredName;

  public void reset()
  {
    // An active object tagged HUDPanelLives must exist when reset runs. FindGameObjectWithTag
    // returns null otherwise, and the assert fires.
    var livesPanelObj = GameObject.FindGameObjectWithTag("HUDPanelLives");
    Helpers.assert(livesPanelObj != null);
    
    // because the lives graphics only appear if the player actually has lives remaining, we need to cache the position
    // of the lives panel so that we can always position the lives graphics there without changing the layout
    // To do this we grab the location in viewport space and convert it to world space
    
    // convert livesPanelObj pos to viewport space
    Vector3 posInViewport = Camera.main.ScreenToViewportPoint(livesPanelObj.transform.position);
    
    // convert back to world space
    posInViewport = Camera.main.ViewportToWorldPoint(new Vector3(posInViewport.x, posInViewport.y, -Camera.main.transform.position.z));
    
    // The depth passed above is the camera's distance to the z=0 plane. For example, a camera at
    // z=-10 gives depth 10, so the lives graphics land on that plane.
    hudLives.transform.position = posInViewport;
    
    // Zeroing lives hides the lives graphics until the game sets the real count.
    setScore(0);
    setLives(0);
    hideInsertCoin();
    hideGameOver();
  }
  
  
  
  // * SCORE *
  public void setScore(int score)
  {
    scoreText.text = score.ToString();
  }

  public void showScore()
  {
    scoreText.gameObject.SetActive(true);
  }

  public void hideScore()
  {
    scoreText.gameObject.SetActive(false);
  }
  /// <summary>
  /// The panel keeps whatever was last copied, so call this again after the table changes.
  /// </summary>
  public void setHighScoresInformation(HighScoreManagerScript highScoreManager)
  {
    highScores_PositionsText.text =  highScoreManager.getString_Positions();
    highScores_ScoresText.text    =  highScoreManager.getString_Scores();
    highScores_NamesText.text     =  highScoreManager.getString_Names();
  }
  
  private void setHighScores_Positions(string positions)
  {
    highScores_PositionsText.text = positions;
  }
  private void showHighScores_Positions()
  {
    highScores_PositionsText.gameObject.SetActive(true);
  }
  private void hideHighScores_Positions()
  {
    highScores_PositionsText.gameObject.SetActive(false);
  } 
  
  
  private void setHighScores_Scores(string scores)
  {
    highScores_ScoresText.text = scores;
  }
  private void showHighScores_Scores()
  {
    highScores_ScoresText.gameObject.SetActive(true);
  }
  private void hideHighScores_Scores()
  {
    highScores_ScoresText.gameObject.SetActive(false);
  }
  
  
  private void setHighScores_Names(string names)
  {
    highScores_NamesText.text = names;
  }
  private void showHighScores_Names()
  {
    highScores_NamesText.gameObject.SetActive(true);
  }
  private void hideHighScores_Names()
  {
    highScores_NamesText.gameObject.SetActive(false);
  } 

  public void showHighScores()
  {
    highScoreTitleText.gameObject.SetActive(true);
    showHighScores_Positions();
    showHighScores_Scores();
    showHighScores_Names();
  }

  public void hideHighScores()
  {
    highScoreTitleText.gameObject.SetActive(false);
    
    hideHighScores_Positions();
    hideHighScores_Scores();
    hideHighScores_Names();
  }
  
  
  // For when the user's score exceeds the high score table
  public void setTopScore(int topScore)
  {
    topScoreText.text = topScore.ToString();
  }
  
  
  
  // For when we ask the user to enter his/her name
  public void enterYourNamePanelEnable(bool trueOrFalse)
  {
    enterYourNamePanel.gameObject.SetActive(trueOrFalse);
  }

  /// <summary>
  /// The raw input text is passed on as typed; it may be empty, and nothing trims or limits it
  /// here.
  /// </summary>
  public void onFinishEnteringName()
  {
    // invoke an event to tell the main game that we now know the user's name,
    // it will potentially add a new entry in the high score table.
    string name = enterNameInputField.text;
    eventEnteredName.Invoke(name);
  }


  // * LIVES *
  // This function can be used at start of game to initialize the amount
  // of lives, or during gameplay (e.g. when the player loses a life)
  public void setLives(int lives)
  {
    hudLives.setNumberLives(lives);
  }

  public void showLives()
  {
    hudLives.gameObject.SetActive(true);
  }

  public void hideLives()
  {
    hudLives.gameObject.SetActive(false);
  }

  
  
  // * GAME OVER *
  public void showGameOver()
  {
    gameOverText.gameObject.SetActive(true);
  }

  public void hideGameOver()
  {
    gameOverText.gameObject.SetActive(false);
  }

  
  
  // * INSERT COIN *
  public void showInsertCoin()
  {
    insertCoinText.gameObject.SetActive(true);
  }

  public void hideInsertCoin()
  {
    insertCoinText.gameObject.SetActive(false);
  }

  
    
  // * LARGE TITLE BUTTON *
  // "Press Here" -> Start/Restart Game
  public void showTitleLargeButton()
  {
    titleLargeButton.gameObject.SetActive(true);
  }

  public void hideTitleLargeButton()
  {
    titleLargeButton.gameObject.SetActive(false);
  }

  
  
  // * SETTINGS BUTTON *
  // "Settings" -> to open the Settings panel
  public void showSettingsButton()
  {
    settingsButton.gameObject.SetActive(true);
  }

  public void hideSettingsButton()
  {
    settingsButton.gameObject.SetActive(false);
  }
  
    
  // * SETTINGS PANEL *
  public void showSettingsPanel()
  {
    settingsPanel.gameObject.SetActive(true);
  }

  public void hideSettingsPanel()
  {
    settingsPanel.gameObject.SetActive(false);
  }


  // * PRIVACY PANEL *
  public void showPrivacyPanel()
  {
    privacyPanel.gameObject.SetActive(true);
  }

  public void hidePrivacyPanel()
  {
    privacyPanel.gameObject.SetActive(false);
  }

  
  
  // ----------------------------------------------------------------------------------------------
  void Start() 
  {
    // The lives position is taken only when reset runs. If the panel moves later, reset must be
    // called again.
    reset();
  }
    
  // Update is called once per frame
  void Update () 
  {
    
  }
}
