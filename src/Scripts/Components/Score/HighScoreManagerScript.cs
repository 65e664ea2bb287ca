using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a table of k_maxEntries entries, highest score first. Every reader indexes
/// 0..k_maxEntries-1, so the list must never be shorter than that.
/// </summary>
[System.Serializable]
public class HighScoreManagerScript : MonoBehaviour
{
  [System.Serializable]
  public struct Entry
  {
    // the data must be public and not use get/sets because of this Unity issue:
    // "Unity can't serialise properties"
    // http://stackoverflow.com/questions/24666278/unity-cant-serialise-properties
    //
    // There's limited support for Dictionaries as well, so probably easier to have a good ol list of structs
    // http://answers.unity3d.com/questions/460727/how-to-serialize-dictionary-with-unity-serializati.html
    
    public int    score;
    public string name;

    public Entry(int score, string name)
    {
      this.score = score;
      this.name  = name;
    }
  };  
  
  
  // data we wish to serialise
  public List<Entry> m_entries;
  /// <summary>
  /// JsonUtility saves and restores these public fields along with the entries, so a loaded table
  /// also brings back its own key and size.
  /// </summary>
  public string k_prefsKey        = "AsteroidsHighScores"; // for PlayerPrefs
  public int    k_maxEntries      = 10;
  
  public int getTopScore()
  {
    // Assumes the table is not empty.
    return (m_entries[0].score);
  }
  
  
  // for the HUD system
  public string zzzgetString()
  {
    // this is going to be awful, but it's a prototype!
    var topScoreChars = m_entries[0].score.ToString().Length;

    var format = "{0,10}.{1," + (topScoreChars + 3) + "}  {2,20}\n";
    var result = "                   HIGH SCORES\n\n";
    for (int i=0; i<k_maxEntries; i++)
    {
      result += string.Format(format, (i+1).ToString(), m_entries[i].score, m_entries[i].name);
    }
    
    return (result);
  }
  
  public string getString_Positions()
  {
    var result = string.Empty;
    for (int i=0; i<k_maxEntries; i++)
      result += (i+1).ToString() + ".\n";
    return (result);
  }
  
  public string getString_Scores()
  {
    var result = string.Empty;
    for (int i=0; i<k_maxEntries; i++)
      result += m_entries[i].score.ToString() + '\n';
    return (result);
  }
  
  public string getString_Names()
  {
    var result = string.Empty;
    for (int i=0; i<k_maxEntries; i++)
      result += m_entries[i].name + '\n';
    return (result);
  }
  
  public void addEntry(int score, string name)
  {
    // determine if the score is large enough to be added to the list
    int newScorePosition = checkNewScorePosition(score);
    // A result of -1 means the score did not make the table, and nothing changes.
    if (newScorePosition < 1)
      return;

    // if so, we need to move the lower ranking entries down first.
    for (int i=k_maxEntries-1; i>newScorePosition-1;  --i)
      movePreviousEntryDown(i);

    // Walking up from the bottom shifts each entry down one slot and drops the last one. Entry is
    // a struct, so the copy taken here must be written back.
    Entry e = m_entries[newScorePosition-1];
    e.score = score;
    e.name  = name;
    m_entries[newScorePosition-1] = e;
  }
  
  // returns the position [1,10] where this score would fit
  // returns -1 if the score is too low to make it into the table
  public int checkNewScorePosition(int newScore)
  {
    int newScorePosition = -1; // error flag

    // check if we actually need to place the entry at all
    if (newScore >= m_entries[k_maxEntries-1].score)
    {
      // check if we are placing top
      if (newScore >= m_entries[0].score)
      {
        newScorePosition = 1;
      }
      else
      {
        int i;
        for (i=k_maxEntries-1; i>0; --i)
        {
          if (newScore < m_entries[i].score)
          {
            break;
          }
        }
        // Example: with scores 100,90,80,...,10 and a new score of 85, the loop stops at i=1
        // (85<90), giving position 3.
        newScorePosition = i + 2; // add 2 because of the way the arry offsets.
      }
    }
    
    return newScorePosition;
  }
  
  
  /// <summary>
  /// Defaults exist before any Start runs; loadFromPlayerPrefs replaces them only if saved data is
  /// found.
  /// </summary>
  void Awake()
  {
    init();
  }

  void Start() 
  {
    
  }
    
  
  void Update () 
  {
    
  }


  private void init()
  {
    // create a new list
    m_entries = new List<Entry>(k_maxEntries);
    
    // populate the list with initial data
    // The data here is used on first run and if the player has let his/her Playerprefs cache file expire
    for (int i=0; i<k_maxEntries; i++)
    {
      m_entries.Add( new Entry(0, string.Empty) );
    }
  }
  
  private void movePreviousEntryDown(int index)
  {
    m_entries[index] = m_entries[index-1];
  }
 
  
  
  // for persistence: local storage
  public void saveToPlayerPrefs()
  {
    // serialise our class into a string
    string serialisedJSON = JsonUtility.ToJson(this);
    
    // store the result into PlayerPrefs
    PlayerPrefs.SetString(k_prefsKey, serialisedJSON);
  }
  
  public void loadFromPlayerPrefs()
  {
    // load the string from player prefs
    string serialisedJSON = PlayerPrefs.GetString(k_prefsKey, string.Empty);
    // An empty string means nothing was saved, so the defaults from init stay.
    if (serialisedJSON != string.Empty)
    {
      // deseralise onto this class
      JsonUtility.FromJsonOverwrite (serialisedJSON, this);
    }
  }
}
