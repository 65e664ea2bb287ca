/*
 * Drives the game through typed steps to check the high-score table. It covers entering a name
 * after a placing score, keeping that name on disk for a rebuilt scene, skipping entry below a
 * full table, the ordering and tie rules, and the JSON save and load of a vector shape. Each test
 * starts from its own empty data folder.
 */
using System.IO;
using UnityEngine;
using Xunit;
using State = GameManagerScript.GameState;

public class HighScoreTests : GameTest
{
	/// <summary>
	/// This is read through m_gameManager, so after a rebuild it reaches the new scene's table.
	/// </summary>
	HighScoreManagerScript highScores => m_gameManager.GetComponent<HighScoreManagerScript>();

	[Fact]
	public void HighScore_TheNameGoesIntoTheTable_AndIsThereInTheNextRun()
	{
		startGame();
		// One large asteroid is worth 20 points, the only non-zero score in the table below.
		shoot(active("Asteroid")[0].transform);
		Assert.Contains("NameInputField: []", gameOver());
		steps("type ACE", "click OkButton");
		string screen = steps("5");
		Assert.Contains("HighScoresScoresText: 20 / 0", screen);
		Assert.Contains("HighScoresNamesText: ACE", screen);
		Assert.Contains("TopScoreText: 20", screen);

		// This rebuild uses the same data folder, so ACE and the privacy agreement come back from
		// disk and no AgreeButton click is needed. The 130 frames pass the switch to the
		// high-score screen.
		m_gameManager = AsteroidStormScene.build();
		Assert.Contains("HighScoresNamesText: ACE", steps("1", "130"));

		steps("click TitleLargeButton", "1");
		// The score is added directly; 30 beats 20, so BOB goes above ACE.
		scoreManager.add(30);
		gameOver();
		steps("type BOB", "click OkButton");
		Assert.Contains("HighScoresNamesText: BOB / ACE", steps("5"));
	}

	[Fact]
	public void HighScore_AScoreBelowTheTable_GoesBackToTheAttractScreen()
	{
		// Ten entries, added lowest first, fill the table.
		for(int score = 100; score <= 1000; score += 100)
		{
			highScores.addEntry(score, "P" + score);
		}
		startGame();
		scoreManager.add(90);
		string screen = gameOver();
		Assert.DoesNotContain("NameInputField", screen);
		Assert.Equal(State.AttractScreen, m_gameManager.getGameState());
	}

	[Fact]
	public void HighScore_PlaceInAFullTable_TiesGoAbove_LowerEntriesMoveDown()
	{
		for(int score = 100; score <= 1000; score += 100)
		{
			highScores.addEntry(score, "P" + score);
		}
		// Positions are 1-based and a tie goes above the equal entry, so 900 takes P900's place 2.
		// A score of 99, below the last entry of 100, gives -1.
		Assert.Equal(1, highScores.checkNewScorePosition(1000));
		Assert.Equal(2, highScores.checkNewScorePosition(950));
		Assert.Equal(2, highScores.checkNewScorePosition(900));
		Assert.Equal(10, highScores.checkNewScorePosition(100));
		Assert.Equal(-1, highScores.checkNewScorePosition(99));

		highScores.addEntry(950, "NEW");
		// NEW lands at 2 and P100 falls off the end, so the table keeps ten entries.
		Assert.Equal("P1000\nNEW\nP900\nP800\nP700\nP600\nP500\nP400\nP300\nP200\n", highScores.getString_Names());
		highScores.addEntry(50, "LOW");
		Assert.DoesNotContain("LOW", highScores.getString_Names());
	}

	[Fact]
	public void VectorObject_SavesItselfAsJson_AndLoadsItBack()
	{
		VectorObjectDefinitionScript vectorObject = new GameObject("Shape").AddComponent<VectorObjectDefinitionScript>();
		vectorObject.points = new[] { new Vector3(1, 2, 0), new Vector3(3, 4, 0) };
		vectorObject.m_JSONMode = VectorObjectDefinitionScript.JSONMode.Save;
		// Each frame runs the component, which acts on the mode that is set.
		Host.RunFrame();
		vectorObject.m_JSONMode = VectorObjectDefinitionScript.JSONMode.Save;	// saved again: the file holds the latest
		Host.RunFrame();
		string json = File.ReadAllText(Path.Combine(m_dataPath, "gamesave.save"));
		Assert.Contains("\"points\":[{\"x\":1,\"y\":2,\"z\":0},{\"x\":3,\"y\":4,\"z\":0}]", json);
		Assert.Contains("\"renderType\":1", json);

		// The points are cleared so that the load has to bring them back from the file.
		vectorObject.points = new Vector3[0];
		vectorObject.m_JSONMode = VectorObjectDefinitionScript.JSONMode.Load;
		Host.RunFrame();
		Assert.Equal(VectorObjectDefinitionScript.JSONMode.Nothing, vectorObject.m_JSONMode);
		Assert.Equal(new[] { new Vector3(1, 2, 0), new Vector3(3, 4, 0) }, vectorObject.points);
	}

	// three deaths, then the 2 s of GAME OVER
	string gameOver()
	{
		// Three presses give the three deaths, each but the last followed by a 301-frame wait.
		// GAME OVER is on screen one frame after the third.
		steps("1 space", "301", "1 space", "301", "1 space");
		Assert.Contains("GAME OVER", steps("1"));
		// The returned screen shows NameInputField only when the score places in the table.
		return steps("121");
	}
}
