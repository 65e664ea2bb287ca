using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// the engine stand-in has global state: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: a fresh data folder and a fresh scene, built by the start's own code
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Field initializers run before the constructor, so the folder exists when the variable is
	/// set.
	/// </summary>
	protected readonly string m_dataPath = Directory.CreateTempSubdirectory("asteroids").FullName;
	protected GameManagerScript m_gameManager;

	protected GameTest()
	{
		// Set before building, so the scene's saved files land in this test's folder.
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_dataPath);
		m_gameManager = AsteroidStormScene.build();
		// Seeded after building, so play draws the same numbers every run.
		UnityEngine.Random.InitState(7);
	}

	public void Dispose()
	{
		Directory.Delete(m_dataPath, true);
	}

	protected ShipControllerScript ship => m_gameManager.getPlayer();
	protected AsteroidManagerScript asteroidManager => m_gameManager.getAsteroidManager();
	protected ScoreManagerScript scoreManager => m_gameManager.GetComponent<ScoreManagerScript>();

	// typed steps, as the start takes them; returns the screen after the last
	protected string steps(params string[] lines)
	{
		string screen = null;
		foreach(string line in lines)
		{
			Assert.Null(Program.step(line));
			screen = Program.describeScreen();
		}
		return screen;
	}

	protected void startGame()
	{
		// A frame for the privacy screen, agree, start, then one frame to reach Play.
		steps("1", "click AgreeButton", "click TitleLargeButton", "1");
		Assert.Equal(GameManagerScript.GameState.Play, m_gameManager.getGameState());
	}

	protected static GameObject[] active(string tag)
	{
		return Host.SceneObjects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
	}

	// parks the asteroids out of the line of fire (45 degrees), fires, then puts the target on the bullet's way
	protected string shoot(Component target)
	{
		foreach(GameObject asteroid in active("Asteroid"))
		{
			asteroid.transform.position = new Vector3(-150, 80, 0);
		}
		// One frame, one frame holding Fire, then six frames of flight.
		steps("1", "1 Fire", "6");
		target.transform.position = active("Bullet").Last().transform.position + new Vector3(3.5f, 3.5f, 0);	// one frame ahead
		return steps("1");
	}

	protected static T field<T>(object obj, string name)
	{
		// An unknown field name makes GetField give null, and this throws.
		return (T)obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj);
	}
}
