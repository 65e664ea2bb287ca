/*
 * Game tests driven through the host's frame loop: when the enemy ship comes and what it does, its
 * size by wave, scoring and ramming, the player's death, respawn shield, game over and extra
 * lives. Each test starts a game, forces a situation by setting fields or positions directly, then
 * runs frames and checks the described screen or the game state. At 60 frames a second, frame
 * counts stand for times, so 300 frames is 5 s.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using State = GameManagerScript.GameState;

public class EnemyAndDeathTests : GameTest
{
	[Fact]
	public void EnemyShip_ComesWhenFewAsteroidsAreLeft_ShootsAtThePlayer_AndLeaves()
	{
		startGame();
		// Host only checks enabled circles for overlaps, so with its collider off the ship can't
		// be hit while the test waits.
		ship.gameObject.GetComponent<Collider2D>().enabled = false;	// out of harm's way
		int frames = runUntil(() => active("EnemyShip").Length > 0, 1800);
		// At 3.875x, 30 s of timer takes about 7.74 s, which is about 464 frames, inside the 400
		// to 500 range.
		Assert.InRange(frames, 400, 500);	// 30 s at 3.875x for the 7 shots left
		Assert.Equal("EnemyShip(Clone)", active("EnemyShip")[0].name);
		runUntil(() => Host.sounds.Contains("fire@0.85"), 120);
		Assert.NotEmpty(active("EnemyBullet"));
		// runUntil returns maxFrames when the condition never came true, so fewer frames means the
		// ship really left.
		Assert.True(runUntil(() => active("EnemyShip").Length == 0, 1200) < 1200);

		// back to the pool mid-diagonal, it comes again level
		m_gameManager.m_enemyShipTimer = 0;
		steps("1");
		EnemyShipScript enemyShip = active("EnemyShip")[0].GetComponent<EnemyShipScript>();
		// Waits until the ship is moving vertically, so the return to the pool happens
		// mid-diagonal.
		runUntil(() => field<float>(enemyShip, "m_yVel") != 0, 150);
		enemyShip.returnToPool();
		m_gameManager.m_enemyShipTimer = 0;
		steps("1");
		float y = enemyShip.transform.position.y;
		steps("30");
		// The next spawn must have cleared the vertical speed, so y stays exactly the same over 30
		// frames.
		Assert.Equal(y, enemyShip.transform.position.y);
	}

	[Fact]
	public void EnemyShipTimer_RunsFasterTheFewerAsteroidsAreLeft_AndNotAtAllWithMany()
	{
		startGame();
		steps("60");
		// 60 frames is 1 s, so at 3.875x the timer drops by 3.875.
		Assert.Equal(30 - 3.875f, m_gameManager.m_enemyShipTimer, 0.01f);

		asteroidManager.spawnAsteroidsTowardsScreenEdges(AsteroidType.Large, 3, 1.0f);	// 28 shots
		m_gameManager.m_enemyShipTimer = 30;
		steps("60");
		// The timer must not move at all, so this compares exactly, with no tolerance.
		Assert.Equal(30, m_gameManager.m_enemyShipTimer);

		asteroidManager.resetAsteroids();
		asteroidManager.spawnAsteroidsTowardsScreenEdges(AsteroidType.Small, 1, 1.0f);
		steps("60");
		// 1 s at the 4x limit takes 4 off the timer.
		Assert.Equal(30 - 4, m_gameManager.m_enemyShipTimer, 0.01f);	// at most 4x
	}

	[Fact]
	public void EnemyShip_LargeOnWaves1And2_SmallLater()
	{
		startGame();
		m_gameManager.m_enemyShipTimer = 0;
		steps("1");
		Assert.Equal("EnemyShip(Clone)", active("EnemyShip").Single().name);
		Assert.Equal(30, m_gameManager.m_enemyShipTimer, 0);

		active("EnemyShip")[0].GetComponent<EnemyShipScript>().returnToPool();
		field<WaveManager>(m_gameManager, "m_waveManager").setWaveNumber(3);
		m_gameManager.m_enemyShipTimer = 0;
		steps("1");
		Assert.Equal("EnemySmallShip(Clone)", active("EnemyShip").Single().name);
	}

	[Fact]
	public void EnemyShip_ShotFor200Points_OrRammingKillsThePlayer()
	{
		startGame();
		m_gameManager.m_enemyShipTimer = 0;
		steps("1");
		string screen = shoot(active("EnemyShip")[0].transform);
		Assert.Contains("ScoreText: 200", screen);
		Assert.Contains("bangSmall", screen);
		Assert.Contains("10 Fragment", screen);
		Assert.Empty(active("EnemyShip"));

		m_gameManager.m_enemyShipTimer = 0;
		steps("1");
		active("EnemyShip")[0].transform.position = ship.transform.position;
		screen = steps("1");
		Assert.Contains("bangPlayerShip", screen);
		// The trailing newline keeps "Lives: A A A" from matching too.
		Assert.Contains("Lives: A A\n", screen);
		Assert.Equal(State.PlayerDied, m_gameManager.getGameState());
	}

	[Fact]
	public void Death_TheShipComesBackAfter5sWithAFlickering5sShield()
	{
		startGame();
		string screen = steps("1 space");
		Assert.Contains("Sounds: bangPlayerShip", screen);
		Assert.Contains("Lives: A A\n", screen);
		Assert.Contains("3 Fragment", screen);
		Assert.DoesNotContain("Ship:", screen);

		Assert.DoesNotContain("Ship:", steps("299"));
		// 1 + 299 + 2 frames is just over 5 s since the death.
		Assert.Contains("Ship: (0, 0) 45deg shielded", steps("2"));
		active("Asteroid")[0].transform.position = ship.transform.position;	// no collisions while shielded
		bool flickered = false;
		for(int i = 0; i < 60; i++)
		{
			steps("1");
			// A frame with no active vector renderer means the ship was hidden, which is the
			// flicker.
			flickered |= !Host.SceneObjects.Any(o => o.activeInHierarchy && o.GetComponent<VectorObjectRendererScript>());
		}
		Assert.True(flickered);
		Assert.Equal(State.Play, m_gameManager.getGameState());
		Assert.DoesNotContain("shielded", steps("240"));
	}

	[Fact]
	public void Death_ByAsteroidEnemyBulletOrEnemyShip_TheLastLifeEndsTheGame()
	{
		startGame();
		active("Asteroid")[0].transform.position = ship.transform.position;
		Assert.Contains("Lives: A A\n", steps("1"));

		// 601 frames is just over 10 s, enough for the 5 s return and the 5 s shield.
		steps("601");
		Pooling.PoolManagerScript poolManager = GameObject.FindGameObjectWithTag("PoolManager").GetComponent<Pooling.PoolManagerScript>();
		poolManager.getPool("EnemyBulletPool").spawn<ProjectileScript>(ship.transform.position);
		Assert.Contains("Lives: A\n", steps("1"));

		steps("601");
		m_gameManager.m_enemyShipTimer = 0;
		steps("1");
		active("EnemyShip")[0].transform.position = ship.transform.position;
		string screen = steps("2");
		Assert.DoesNotContain("Lives:", screen);
		Assert.Contains("GameOverText: GAME OVER", screen);
		Assert.Equal(State.GameOver, m_gameManager.getGameState());
	}

	[Fact]
	public void ExtraLife_Every1000Points_WithTheExtraLifeSoundFor1_9s()
	{
		startGame();
		scoreManager.add(990);
		string screen = shoot(active("Asteroid")[0].transform);
		Assert.Contains("Lives: A A A A\n", screen);
		Assert.Contains("extraLife", screen);
		AudioSource extraLifeSound = field<AudioSource>(AudioManagerScript.Instance, "m_extraLifeAudioSource");
		// 1.9 s is 114 frames: after 112 it still plays, and 3 more frames end it.
		steps("112");
		Assert.True(extraLifeSound.isPlaying);
		steps("3");
		Assert.False(extraLifeSound.isPlaying);

		scoreManager.add(2000);	// two thousands crossed at once
		Assert.Contains("Lives: A A A A A\n", steps("1"));	// the 5 icons allocated
		Assert.Contains("Lives: 6", m_gameManager.debugToString());
	}

	/// <summary>
	/// Clears Host.sounds first, so sound checks only see what played in these frames.
	/// </summary>
	int runUntil(System.Func<bool> done, int maxFrames)
	{
		int frames = 0;
		Host.sounds.Clear();
		while(!done() && frames < maxFrames)
		{
			Host.RunFrame();
			frames++;
		}
		return frames;
	}
}
