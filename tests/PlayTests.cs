/*
 * Plays the game through typed steps. It covers starting by button or gamepad, turning and
 * thrusting in both control layouts, wrapping at the edges, the bullet limit, splitting and
 * scoring, waves, the beat that quickens as a wave empties, and quitting by pause. The counts
 * follow the split rule shown here: a large asteroid becomes two medium ones and each medium
 * becomes two small ones, so one large asteroid means seven shots.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using State = GameManagerScript.GameState;

public class PlayTests : GameTest
{
	[Fact]
	public void StartGame_FromTheTitleButton_ScoreLivesCoinAndOneLargeAsteroid()
	{
		steps("1", "click AgreeButton");
		string screen = steps("click TitleLargeButton");
		Assert.Contains("ScoreText: 0", screen);
		Assert.Contains("Lives: A A A", screen);
		Assert.Contains("Sounds: insertedCoin", screen);
		// Holding d for one frame brings up the debug menu, whose Debug button shows the state
		// lines.
		screen = steps("1", "1 d", "click Debug");
		Assert.Contains("State: Play", screen);
		Assert.Contains("Wave: 1", screen);
		// The game begins with one large asteroid, against the 26 drifting on the attract screen.
		Assert.Contains("Asteroids L/M/S: 1/0/0", screen);
	}

	[Fact]
	public void StartGame_FromTheGamepad()
	{
		steps("1", "click AgreeButton");
		// JoyFire2 inserts a coin just as the title button does, and two more frames reach Play.
		Assert.Contains("insertedCoin", steps("1 JoyFire2"));
		steps("2");
		Assert.Equal(State.Play, m_gameManager.getGameState());
	}

	[Fact]
	public void Fly_Type2_RotatesThrustsAndWrapsAroundTheEdges()
	{
		startGame();
		// The ship starts at 45 degrees and turns 6 degrees a frame. So 30 frames left give 45 +
		// 180 = 225, then 15 frames right give 225 - 90 = 135.
		Assert.Contains("225deg", steps("30 RotateLeft"));
		Assert.Contains("135deg", steps("15 right"));

		string screen = steps("31 Thrust");
		Assert.Contains("thrust", screen);
		Assert.Contains(Enumerable.Range(0, 6).Select(i => steps("1 Thrust")), s => s.Contains("thrusting"));	// the flame flickers
		Vector3 position = ship.transform.position;
		Assert.True(position.x < -3 && position.y > 3);	// off up and left, at 135 degrees

		// Near the left edge, one frame carries the ship round to the right side, past x = 170.
		ship.transform.position = new Vector3(-178, 0, 0);
		steps("1");
		Assert.True(ship.transform.position.x > 170);
	}

	[Fact]
	public void Fly_Type1_TurnsTowardsTheStick()
	{
		steps("1", "click AgreeButton", "click SettingsButton", "click Type1Button", "click ResumeButton", "click TitleLargeButton", "1");
		// In Type1 the stick sets a heading rather than a turn: left points to 180 degrees and
		// down to 270, given 30 frames to turn there.
		steps("30 Horizontal=-1");
		Assert.Equal(180, ship.transform.eulerAngles.z, 1);
		steps("30 AimVertical=-1");
		Assert.Equal(270, ship.transform.eulerAngles.z, 1);

		Vector3 position = ship.transform.position;
		// A bad value makes Program.step return a message instead of null, so it is called
		// directly rather than through steps.
		Assert.Equal("not a number: Horizontal=one (NAME=VALUE)", Program.step("30 Thrust Horizontal=one"));
		steps("1");
		Assert.Equal(position, ship.transform.position);	// nothing of the bad step stays held
	}

	[Fact]
	public void Shoot_OneBulletAPress_AndNoneWhenAllAreFlying()
	{
		startGame();
		// Each press fires one bullet: 30 held frames add only one, and four in flight is the cap,
		// after which a press plays no fire sound.
		Assert.Contains("Sounds: fire", steps("1 Fire"));
		steps("5");
		Assert.Single(active("Bullet"));
		Vector3 bullet = active("Bullet")[0].transform.position;
		Assert.True(bullet.x > 20 && System.Math.Abs(bullet.x - bullet.y) < 0.01f);	// where the ship points (45 degrees)
		steps("30 Fire");
		Assert.Equal(2, active("Bullet").Length);
		// Empty frames release Fire between presses, so each press counts.
		steps("1", "1 Fire", "1", "1 Fire");
		Assert.Equal(4, active("Bullet").Length);	// all of them
		Assert.DoesNotContain("fire", steps("1", "1 Fire"));
	}

	[Fact]
	public void Shoot_AsteroidsSplitIntoSmallerOnesForPoints_AndTheNextWaveComes()
	{
		startGame();
		AsteroidScript large = active("Asteroid")[0].GetComponent<AsteroidScript>();
		// A large asteroid gives 20 points and ten fragments and splits into two medium ones.
		string screen = shoot(large);
		Assert.Contains("ScoreText: 20", screen);
		Assert.Contains("bangLarge", screen);
		Assert.Contains("10 Fragment", screen);
		Assert.Equal(2, asteroidManager.countTotalActiveAsteroids());
		// This counts the shots still needed, including future splits: each medium is itself plus
		// two small, so 2 × 3 = 6 of the wave's 7.
		Assert.Equal(6, asteroidManager.getNumAsteroidsToEffectivelyShoot());
		Assert.Equal(6f / 7, asteroidManager.getPercentFractionAsteroidsRemaining(), 3);

		AsteroidScript medium = active("Asteroid")[0].GetComponent<AsteroidScript>();
		Assert.Equal(AsteroidType.Medium, medium.k_type);
		Assert.Contains("ScoreText: 70", shoot(medium));
		// After a medium (50 points, 70 in all), one medium and two small remain: 3 + 2 = 5.
		Assert.Equal(2 * 1 + 3, asteroidManager.getNumAsteroidsToEffectivelyShoot());

		while(active("Asteroid").Length > 0)
		{
			shoot(active("Asteroid")[0].GetComponent<AsteroidScript>());
		}
		// One large, two medium and four small give 20 + 100 + 400 = 520.
		Assert.Contains("ScoreText: " + (20 + 2 * 50 + 4 * 100), steps("1"));
		Assert.Equal(State.WaveCleared, m_gameManager.getGameState());
		Assert.Equal(0f, asteroidManager.getPercentFractionAsteroidsRemaining());

		// After 122 frames, wave 2 starts with three large asteroids, or 3 × 7 = 21 shots.
		steps("122");
		Assert.Equal(State.Play, m_gameManager.getGameState());
		Assert.Contains("Wave: 2", m_gameManager.debugToString());
		Assert.Equal(3, active("Asteroid").Length);
		Assert.Equal(21, asteroidManager.getNumAsteroidsToEffectivelyShoot());
	}

	[Fact]
	public void Music_BeatsAlternate_FasterAsTheWaveIsCleared()
	{
		startGame();
		// With the wave whole, beats come 120 frames apart and alternate between two sounds.
		Assert.Equal(120, framesBetweenBeats(out string first, out string second));
		Assert.NotEqual(first, second);

		shoot(active("Asteroid")[0].GetComponent<AsteroidScript>());
		shoot(active("Asteroid")[0].GetComponent<AsteroidScript>());
		shoot(active("Asteroid")[0].GetComponent<AsteroidScript>());
		Assert.Equal(4f / 7, asteroidManager.getPercentFractionAsteroidsRemaining(), 3);
		// With three of seven gone, 120 - 60 × 3/7 gives about 94 frames.
		Assert.InRange(framesBetweenBeats(out first, out second), 80, 100);	// 2 s - (3/7) s
	}

	[Fact]
	public void Quit_ThePauseButtonReturnsToTheAttractScreen()
	{
		startGame();
		Assert.Contains("[PauseButton]", steps("1"));
		string screen = steps("click PauseButton");
		Assert.Equal(State.AttractScreen, m_gameManager.getGameState());
		Assert.Contains("[TitleLargeButton]", screen);
		Assert.DoesNotContain("[PauseButton]", screen);
	}

	/// <summary>
	/// Counts frames from the one where the first beat sounds to the one where the second does. It
	/// gives up after 600 frames; with fewer than two beats by then, reading beats[1] throws.
	/// </summary>
	int framesBetweenBeats(out string first, out string second)
	{
		Host.sounds.Clear();
		int frames = 0, firstAt = -1;
		while(Host.sounds.Count(s => s.StartsWith("beat")) < 2 && frames < 600)
		{
			int before = Host.sounds.Count(s => s.StartsWith("beat"));
			Host.RunFrame();
			frames++;
			// The first beat's frame is kept only when the count goes from none to some.
			if(before == 0 && Host.sounds.Any(s => s.StartsWith("beat")))
			{
				firstAt = frames;
			}
		}
		string[] beats = Host.sounds.Where(s => s.StartsWith("beat")).ToArray();
		first = beats[0];
		second = beats[1];
		return frames - firstAt;
	}
}
