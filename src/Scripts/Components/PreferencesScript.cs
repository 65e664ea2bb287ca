using UnityEngine;

public enum ControlsType
{
	Type1,	// aim with a stick, the ship turns towards it
	Type2,	// rotate left / right buttons
}

// The player's preferences, on the Preferences object
public class PreferencesScript : MonoBehaviour
{
	public ControlsType controlsType;
}
