/*
 * Draws a debug overlay with Unity's immediate-mode GUI, but only after Enabled is set. While
 * enabled, Update caches the game manager and then, through it, the asteroid manager. OnGUI lays
 * out a Debug toggle; when it is open it also shows screen and touch stats, an FPS toggle that
 * drives objects[0], and the debug strings of both managers. Every row shares one button style
 * whose font size follows the screen height.
 */
using UnityEngine;
 
public class DebugMenuScript : MonoBehaviour
{
    /// <summary>
    /// Only element 0 is used: it is switched on or off on every GUI pass to match the FPS toggle,
    /// so the array needs at least one entry once the menu opens.
    /// </summary>
    public GameObject[] objects;

    public bool Enabled
    {
    get;
    set;
    }

	bool m_menuActive;
	bool m_toggleFPS;

	GameManagerScript m_gameManager;
	AsteroidManagerScript m_asteroidManager;

 	GUIStyle m_buttonStyle;

    public float fontSizeHeightFraction = 0.03f;

    void Start()
	{
		// Because Enabled starts false, nothing is looked up or drawn until other code turns it
		// on.
		Enabled = false;
 		m_buttonStyle = new GUIStyle("button");
 		m_buttonStyle.fontSize = Helpers.fractionOfScreenHeightAsInt( fontSizeHeightFraction );
 		m_buttonStyle.alignment = TextAnchor.MiddleLeft;
		m_buttonStyle.normal.textColor = Color.white;
	}

	void Update()
	{
		if (Enabled)
		{
			// Each lookup runs only while the cached reference is missing. The asteroid manager
			// comes from the game manager, so this order is required.
			if (!m_gameManager)
			{
				m_gameManager = GameObject.FindGameObjectWithTag( "GameManager" ).GetComponent< GameManagerScript >();
				Helpers.assert( m_gameManager, "Couldn't find GameManager" );
			}
			
			if (!m_asteroidManager)
			{
				m_asteroidManager = m_gameManager.getAsteroidManager();
				Helpers.assert( m_asteroidManager, "Couldn't find m_asteroidManager" );
			}
		}
	}

    void OnGUI()
    {
		if (Enabled)
		{
	 		// The font size is recomputed every pass so the text follows resolution changes made
	 		// after Start.
	 		m_buttonStyle.fontSize = Helpers.fractionOfScreenHeightAsInt( fontSizeHeightFraction );
			
			// The flag is passed by ref so a click flips the field itself.
			printToggleButton( ref m_menuActive, "Debug" );

			if (m_menuActive)
			{
				printText( "Width: " + Screen.width ) ;
				printText( "Height: " + Screen.height ) ;
				printText( "touchCount: " + Input.touchCount ) ;

				printToggleButton( ref m_toggleFPS, "ToggleFPS" );
				objects[ 0 ].SetActive( m_toggleFPS );

				// This relies on Update having filled both managers, and Unity runs Update before
				// OnGUI within a frame.
				printText( m_gameManager.debugToString() ) ;
				printText( m_asteroidManager.debugToString() ) ;
			}
		}
    }

    void printText( string msg )
    {
        // GetRect reserves a layout slot sized to the text in this style, so rows stack in the
        // order they are printed.
        Rect rect = GUILayoutUtility.GetRect( new GUIContent( msg ), m_buttonStyle);
        GUI.Label( rect, msg, m_buttonStyle);
    }

    void printToggleButton( ref bool theBool, string str )
    {
        Rect rect = GUILayoutUtility.GetRect( new GUIContent( str ), m_buttonStyle );        
        // GUI.Button returns true only on the click event, so each click flips the flag once.
        if (GUI.Button( rect, str, m_buttonStyle ))
        {
            theBool = !theBool;
        }
    }


}
