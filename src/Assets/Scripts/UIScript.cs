/*
 * Shows the on-screen button group that matches the control type in Preferences and hides the
 * other one. Preferences is found in Start, so refreshBasedOnPreferences can re-apply the choice
 * after a change, provided Start has already run.
 */
using UnityEngine;
using UnityEngine.UI;

// Script controls the UI for each level.
public class UIScript : MonoBehaviour {
	private PreferencesScript preferences = null;

	public GameObject uiButtonsType1 = null;
	public GameObject uiButtonsType2 = null;

	public void refreshBasedOnPreferences()
	{
		showAndHideAppropriateUI();
	}

	// Use this for initialization
	void Start()
	{
		preferences = GameObject.FindGameObjectWithTag("Preferences").GetComponent<PreferencesScript>();
		showAndHideAppropriateUI();
	}

	private void showAndHideAppropriateUI()
	{
		switch(preferences.controlsType)
		{
		case ControlsType.Type1:
			uiButtonsType1.SetActive(true);
			uiButtonsType2.SetActive(false);
			break;
		case ControlsType.Type2:
			uiButtonsType1.SetActive(false);
			uiButtonsType2.SetActive(true);
			break;
		default:
			Helpers.assert(true);
			break;
		}

	}
	
}
