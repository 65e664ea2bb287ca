/*
 * Checks the menus from boot. These are the privacy screen on the first run only, the attract
 * screen taking turns with the high-score screen every 121 frames, and the settings menu with its
 * two control layouts, resume, privacy and exit. The agreement is kept in the data folder, so a
 * rebuilt scene skips it.
 */
using UnityEngine;
using Xunit;
using State = GameManagerScript.GameState;

public class MenuTests : GameTest
{
	[Fact]
	public void Boot_FirstRunShowsPrivacy_AgreeLeadsToAttract_LaterRunsStartThere()
	{
		Assert.Contains("[AgreeButton]", steps("1"));
		// The policy button opens a web page, which the screen text records.
		Assert.Contains("Opened: http://www.studio-games.example/", steps("click PrivacyPolicyButton"));
		string screen = steps("click AgreeButton");
		Assert.DoesNotContain("[AgreeButton]", screen);
		Assert.Contains("[TitleLargeButton]", screen);

		// With the same data folder and a new scene, two frames reach the attract screen with no
		// privacy step.
		m_gameManager = AsteroidStormScene.build();
		screen = steps("2");
		Assert.DoesNotContain("[AgreeButton]", screen);
		Assert.Equal(State.AttractScreen, m_gameManager.getGameState());
	}

	[Fact]
	public void Attract_TakesTurnsWithTheHighScoreScreen_WhileAsteroidsDrift()
	{
		string screen = steps("1", "click AgreeButton");
		// The attract screen shows 26 drifting asteroids before any game starts.
		foreach(string shown in new[] { "[TitleLargeButton]", "[SettingsButton]", "[AsteroidStormImage]", "DevelopedByText:", "TopScoreText: 0", "World: 26 Asteroid" })
		{
			Assert.Contains(shown, screen);
		}
		Vector3 drifting = active("Asteroid")[0].transform.position;

		// After 121 frames the high-score screen replaces the title image. The empty table shows
		// zero scores, and the asteroids keep moving.
		screen = steps("121");
		Assert.Contains("HighScoresPositionsText: 1. / 2.", screen);
		Assert.Contains("HighScoresScoresText: 0 / 0", screen);
		Assert.DoesNotContain("[AsteroidStormImage]", screen);
		Assert.NotEqual(drifting, active("Asteroid")[0].transform.position);

		// Another 121 frames bring the title back.
		screen = steps("121");
		Assert.Contains("[AsteroidStormImage]", screen);
		Assert.DoesNotContain("HighScoresPositionsText", screen);
	}

	[Fact]
	public void Settings_ResumePrivacyControlsAndExit()
	{
		steps("1", "click AgreeButton");
		string screen = steps("click SettingsButton");
		foreach(string button in new[] { "[ResumeButton]", "[PrivacyButton]", "[Type1Button]", "[Type2Button]", "[ExitButton]" })
		{
			Assert.Contains(button, screen);
		}
		Assert.DoesNotContain("[TitleLargeButton]", screen);

		UIScript ui = Host.SceneObjects.Find(o => o.name == "UIButtons").GetComponent<UIScript>();
		// The two layouts exclude each other: choosing one hides the other.
		steps("click Type1Button");
		Assert.True(ui.uiButtonsType1.activeSelf);
		Assert.False(ui.uiButtonsType2.activeSelf);
		steps("click Type2Button");
		Assert.False(ui.uiButtonsType1.activeSelf);
		Assert.True(ui.uiButtonsType2.activeSelf);

		Assert.Contains("[TitleLargeButton]", steps("click ResumeButton"));
		// Privacy leads back to the agreement screen, and agreeing again returns to the attract
		// screen before exit.
		Assert.Contains("[AgreeButton]", steps("click SettingsButton", "click PrivacyButton"));
		Assert.Contains("Application quit", steps("click AgreeButton", "click SettingsButton", "click ExitButton"));
	}
}
