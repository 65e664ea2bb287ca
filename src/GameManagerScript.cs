/*
 * Drives the whole game as a finite state machine. Start builds the managers, pools and prefabs
 * and then enters InitOnce, and each Update runs the branch for the current GameState while
 * StateTime counts the seconds spent in it. Every transition in Update goes through setGameState,
 * which runs the leave handler for the old state, resets StateTime and runs the enter handler for
 * the new one, so HUD and ship setup live in those handlers rather than in Update. A game moves
 * through InitGame, SpawnWaveAsteroids, Play, WaveCleared or PlayerDied, GameOver and optionally
 * NameEntry, then returns to the attract screens. Score, lives and wave number are shared by the
 * HUD refresh, extra-life awards and enemy-ship spawning.
 */
using UnityEngine;
using Pooling;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class GameManagerScript : MonoBehaviour
{
	/// <summary>
	/// States of the game loop; setGameState and initOnce are the only places that assign the
	/// current one.
	/// </summary>
	public enum GameState
	{
		InitOnce,
		PrivacyMenu,
		AttractScreen,
		AttractHighScoreScreen,
		Settings,
		InitGame,
		SpawnWaveAsteroids,
		
		Play,
		PlayPaused,
		
		WaveCleared,
		PlayerDied,
		
		GameOver,
		NameEntry,
		NameEntryCompleted,
	}
	
	/// <summary>
	/// resetGame sets this wave number for each new game, but calcNumAsteroidsForWave still counts
	/// from wave 1, so starting at wave 3 with defaults spawns 1 + 2*2 = 5 large asteroids.
	/// </summary>
	[SerializeField] int 	k_startingWave							= 1;
	[SerializeField] int 	k_numberOfLargeAsteroidsOnWave1			= 1;
	/// <summary>
	/// Passed as the third argument of spawnAsteroidsTowardsScreenEdges for real waves, while the
	/// attract screens pass 1.0.
	/// </summary>
	[SerializeField] float 	k_spawnPosEdgePercentRatio				= 0.25f;
	[SerializeField] int 	k_extraAsteroidsPerWave					= 2;
	[SerializeField] float 	k_timeDelayBetweenWaves					= 2;
	[SerializeField] int 	k_numberOfStartingLives 				= 3;
	[SerializeField] float 	k_attractScreenTime						= 2;
	[SerializeField] float 	k_attractHighScoreScreenTime			= 2;
	[SerializeField] float	k_gameOverTime							= 2;
	[SerializeField] float 	k_debugMenuActivationTime				= 5;	//seconds
	
	/// <summary>
	/// Seconds the enemy-ship countdown starts from; doEnemyShipSpawning drains it faster as
	/// asteroids thin out, so with defaults the wait can shrink to 30 / 4 = 7.5 seconds.
	/// </summary>
	[SerializeField] float 	k_maxTimeForEnemyShipToSpawn			= 30f;
	
	/// <summary>
	/// These three values define the line used in doEnemyShipSpawning: with defaults the timer
	/// drains at 1x at 30 asteroids and at 4x at 6 asteroids, interpolated between and clamped to
	/// that range.
	/// </summary>
	[SerializeField] float 	k_numAsteroidsThresholdForFasterOccurringEnemyShips	= 30f;
	[SerializeField] float 	k_numAsteroidsForFastestOccurringEnemyShips			= 6f;
	[SerializeField] float 	k_maxEnemyShipsTimerAccl						= 4f;
	
	/// <summary>
	/// The enemy timer only counts down while fewer than this many asteroids remain to shoot;
	/// otherwise it holds its current value.
	/// </summary>
	[SerializeField] float 	k_numAsteroidsThresholdForEnemyShipsToEvenCome		= 28f;
	
	[SerializeField] float 	k_playerShieldedTime					= 5f;
	/// <summary>
	/// Score interval per extra life; it must be nonzero, since
	/// checkScoreIncreaseAndAwardExtraLifeIfNecessary divides by it.
	/// </summary>
	public int k_pointsForExtraLifeEvery							= 1000;
	/// <summary>
	/// Must be nonzero, because the GameOver branch takes m_gamesPlayedCount modulo this value to
	/// decide when to call showAd.
	/// </summary>
	public int k_numGamesToShowAdvertAfter							= 2;

	public HUDScript		HUD;
	public GameObject		playerPrefab;
	public GameObject		asteroidManagerPrefab;
	public GameObject		effectsManagerPrefab;
	
	public GameObject		m_pauseButton;
	
	
	
	/// <summary>
	/// PlayerPrefs key set to 1 once the privacy menu has been shown; it is read in the InitOnce
	/// branch.
	/// </summary>
	string shownPrivacyMenu_Key											= "ShownPrivacyMenu";
	
	
	
	
	
	
	WaveManager						m_waveManager;
	int								m_numPlayerLivesRemaining;
	GameState						m_gameState;
	ShipControllerScript			m_shipControllerScript;
	AsteroidManagerScript			m_asteroidManagerScript;
	EffectsManagerScript			m_effectsManagerScript;	//spawns explosion effects
	HighScoreManagerScript			m_highScoreManagerScript;
	ScoreManagerScript				m_scoreManagerScript;
	MusicManagerScript				m_musicManagerScript;
	
	GameObject						m_uiButtons;
	
	Pool							m_explosionFragmentsPool;
	
	float							m_debugMenuActivationTimer;//used to hold down 5 fingers on down for a while to activate DebugMenu (only in a debug build, of course)

	//these are not [SerializedField] as we should never need to re-launch during testing, but they're public in case we ever want to
	public float					m_enemyShipTimer;
	Pool							m_enemyShipPool;
	Pool							m_enemySmallShipPool;


	/// <summary>
	/// Set by onQuit during Play; the Play branch then switches to AttractScreen, and entering Play
	/// clears it again.
	/// </summary>
	bool						m_quitPlay;		//stops further spawning of asteroids

	public Pool ExplosionFragmentsPool
	{
		get { return m_explosionFragmentsPool; }
	}

	public int						m_gamesPlayedCount;

	/// <summary>
	/// setGameState resets this to zero and each Update adds Time.deltaTime after the switch, so a
	/// state entered during a frame already holds that frame's delta when its branch first runs.
	/// </summary>
	private float 					StateTime {get; set;} //could be abused for delaying states, or really cool behaviours
	public AsteroidManagerScript getAsteroidManager()
	{
		return m_asteroidManagerScript;
	}
	
	public EffectsManagerScript getEffectsManager()
	{
		return m_effectsManagerScript;
	}
	
	public ShipControllerScript getPlayer()
	{
		return m_shipControllerScript;
	}

	public void showAd()
	{
	}
	
	public GameState getGameState()
	{
		return m_gameState;
	}
	
	public string debugToString()
	{
		string result = "Score: " + m_scoreManagerScript.getScore();
		result += "\nLives: " + m_numPlayerLivesRemaining;
		result += "\nState: " + m_gameState;
		result += "\nStateTime: " + System.Math.Round(StateTime, 3);
		result += "\nWave: " + m_waveManager.getWaveNumber();
		return result;
	}


	/// <summary>
	/// Takes a life and shows it, then hands over to PlayerDied, whose branch in Update chooses
	/// between respawning and GameOver, so lives can reach zero here without ending the game at
	/// once.
	/// </summary>
	public void onShipHitByAsteroid(ShipControllerScript ship, Collider2D asteroid)
	{
		m_numPlayerLivesRemaining--;
		refreshHUD();
		setGameState(GameState.PlayerDied);
	}
	
	ButtonManagerScript				m_buttonManagerScript;


	/// <summary>
	/// Valid only during NameEntry: records the current score under the entered name and refreshes
	/// the HUD table, and the NameEntryCompleted enter handler then saves the table.
	/// </summary>
	public void onPlayerEnteredName(string nameEntered)
	{
		Helpers.assert(getGameState() == GameState.NameEntry, "Called onPlayerEnteredName() from an illegal state??! " + getGameState());
		
		m_highScoreManagerScript.addEntry(m_scoreManagerScript.getScore(), nameEntered);
		HUD.setHighScoresInformation(m_highScoreManagerScript);
		
		//advance the game...
		setGameState(GameState.NameEntryCompleted);
	}
	
	/// <summary>
	/// Only raises the flag; the Play branch of Update makes the switch, so the leave-Play handler
	/// still hides the pause button and stops the music.
	/// </summary>
	public void onQuit()
	{
		Helpers.assert(m_gameState == GameState.Play, "called onQuit from state: " + m_gameState);
		m_quitPlay = true;
	}
	
	public void onSelectExitApp()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Reached from either attract state, through the UI or through the fire-button checks in
	/// Update; the InitGame enter handler resets score, lives and wave.
	/// </summary>
	public void onPressedBigScreenButton()
	{
		Helpers.assert(m_gameState == GameState.AttractScreen 
		               || m_gameState == GameState.AttractHighScoreScreen, "called onPressedBigScreenButton from state: " + m_gameState);
		setGameState(GameState.InitGame);
	}
	
	public void onPressedSettingsButton()
	{
		Helpers.assert(m_gameState == GameState.AttractScreen 
		               || m_gameState == GameState.AttractHighScoreScreen, "called onPressedSettingsButton from state: " + m_gameState);
		setGameState(GameState.Settings);
	}
	
	public void onPressedSettingsResumeButton()
	{
		Helpers.assert(m_gameState == GameState.Settings, "called onPressedSettingsResumeButton from state: " + m_gameState);
		setGameState(GameState.AttractScreen);
	}
	
	public void onPressedSettingsPrivacyButton()
	{
		Helpers.assert(m_gameState == GameState.Settings, "called onPressedPrivacyButton from state: " + m_gameState);
		setGameState(GameState.PrivacyMenu);
	}
	
	/// <summary>
	/// Opens the privacy policy page without changing state.
	/// </summary>
	public void onPressed_Privacy_OpenPrivacyPolicy_Button()
	{
		Helpers.assert(m_gameState == GameState.PrivacyMenu, "called onPressed_Privacy_OpenPrivacyPolicy_Button from state: " + m_gameState);
		
		Application.OpenURL("http://www.studio-games.example/onewebmedia/studio-games-privacy-policy-english.html");
	}
	
	public void onPressedPrivacyAgreeButton()
	{
		Helpers.assert(m_gameState == GameState.PrivacyMenu, "called onPressedPrivacyAgreeButton from state: " + m_gameState);
		setGameState(GameState.AttractScreen);
	}
	
	public void incrementNumPlayerLivesRemaining()
	{
		m_numPlayerLivesRemaining++;
	}
	
	/// <summary>
	/// Counts how many whole k_pointsForExtraLifeEvery intervals the score covered before and after
	/// the increase and adds one life per interval crossed; with 1000 points per life, going from
	/// 950 to 2100 (amountIncreased 1150) gives 0 before and 2 after, so two lives are added. The
	/// score manager must already hold the new score.
	/// </summary>
	public void checkScoreIncreaseAndAwardExtraLifeIfNecessary(int amountIncreased)
	{
		int playerCurrentScore = m_scoreManagerScript.getScore();
		int playerPreviousScore = playerCurrentScore - amountIncreased;
		
		int numExtraLivesAtLastPreviousScore = playerPreviousScore / k_pointsForExtraLifeEvery;
		int extraLivesAtCurrentScore = playerCurrentScore / k_pointsForExtraLifeEvery;
		
		bool atLeastOne = false;
		while(extraLivesAtCurrentScore > numExtraLivesAtLastPreviousScore)
		{
			incrementNumPlayerLivesRemaining();
			numExtraLivesAtLastPreviousScore++;
			atLeastOne = true;
		}
		
		// The HUD refresh and jingle run once, however many lives were awarded.
		if(atLeastOne)
		{
			refreshHUD();
			AudioManagerScript.Instance.playLoopExtraLife(1.9f);
		}
	}

	void Awake()
	{	
	}
	
	/// <summary>
	/// Builds everything the state machine uses before the first transition; the PoolManager-tagged
	/// object must exist, because its components are used without a check.
	/// </summary>
	void Start ()
	{
		Helpers.disableScreenDimming();
		m_waveManager								= new WaveManager();
		
		//instantiate our prefabs
		m_shipControllerScript						= Helpers.instantiatePrefab<ShipControllerScript>(playerPrefab);
		m_asteroidManagerScript						= Helpers.instantiatePrefab<AsteroidManagerScript>(asteroidManagerPrefab);
		m_effectsManagerScript						= Helpers.instantiatePrefab<EffectsManagerScript>(effectsManagerPrefab);
		
		m_highScoreManagerScript					= GetComponent<HighScoreManagerScript>();
		//when entering this game we need to know our high score has any previous value.
		//then we keep track of it with the score below in a running fashion, and check it
		//later (at game over) to see if we've surpassed it.
		m_highScoreManagerScript.loadFromPlayerPrefs();
		
		m_scoreManagerScript										= GetComponent<ScoreManagerScript>();
		
		m_musicManagerScript										= GetComponent<MusicManagerScript>();
	
		m_uiButtons												= GameObject.FindGameObjectWithTag("UIButtons");

		//acquire asteroid fragmentation pools
		GameObject poolManagerScript							= GameObject.FindGameObjectWithTag("PoolManager");
		m_explosionFragmentsPool								= poolManagerScript.GetComponent<PoolManagerScript>().getPool("ExplosionFragmentsPool");
		Helpers.assert(m_explosionFragmentsPool != null, "Couldn't find ExplosionFragmentsPool");

		//acquire pools
		m_enemyShipPool											= poolManagerScript.GetComponent<PoolManagerScript>().getPool("EnemyShipPool");
		m_enemySmallShipPool										= poolManagerScript.GetComponent<PoolManagerScript>().getPool("EnemySmallShipPool");

		
		//acquire ref to our ButtonManager (if we're on a platform that supports one)
		GameObject buttonManager									= GameObject.FindGameObjectWithTag("ButtonManager");
		// The ButtonManager is optional here, but the attract and GameOver states call
		// m_buttonManagerScript directly, so those states need it present.
		if(buttonManager)
		{
			m_buttonManagerScript									= buttonManager.GetComponent<ButtonManagerScript>();
		}
		
		
		//ok, now we're all ready to crack on
		setGameState(GameState.InitOnce);
	}
	
	/// <summary>
	/// Runs one frame: the debug gesture check in debug builds, the live top-score refresh, the
	/// current state's branch, then the StateTime advance. A branch that calls setGameState leaves
	/// the new state's branch for the next frame.
	/// </summary>
	void Update () 
	{
		if(Debug.isDebugBuild)
		{
			//are we holding down 5 fingers for a while to activate the debugger menu? must be on a device that even supports 5 fingers..
			doDebugMenuActivationStuff();
		}
		
		//keep score refreshed
		//this is all dependent on the player's score, which can go up faster than we squeeze through the FSM
		refreshTopScoreInLiveFashion();
		
		
		switch(m_gameState)
		{
		case GameState.InitOnce:
			HUD.setHighScoresInformation(m_highScoreManagerScript);
			
			// The flag is written before the switch, so the privacy menu appears only on the first
			// launch that reaches InitOnce.
			bool shownPrivacyMenu = (PlayerPrefs.GetInt(shownPrivacyMenu_Key, 0) == 1);
			if(!shownPrivacyMenu)
			{
				PlayerPrefs.SetInt(shownPrivacyMenu_Key, 1);
				setGameState(GameState.PrivacyMenu);
			}else
			{
				setGameState(GameState.AttractScreen);
			}
			
			break;
		case GameState.PrivacyMenu:
			break;
		case GameState.AttractScreen:
			//check for action to start a new game?
			if(m_buttonManagerScript.getButton( ButtonID.JoyFire1  )
			   || m_buttonManagerScript.getButton( ButtonID.JoyFire2  ))
			{
				onPressedBigScreenButton();
			}
			
			m_musicManagerScript.stopPlaying();
			// The attract and high-score screens alternate on their own timers until a fire button
			// or the big screen button starts a game.
			if(StateTime > k_attractScreenTime) 
			{
				setGameState(GameState.AttractHighScoreScreen);
			}
			break;
		case GameState.AttractHighScoreScreen:
			if(m_buttonManagerScript.getButton( ButtonID.JoyFire1  )
			   || m_buttonManagerScript.getButton( ButtonID.JoyFire2  ))
			{
				onPressedBigScreenButton();
			}
			
			if(StateTime > k_attractHighScoreScreenTime) 
			{
				setGameState(GameState.AttractScreen);
			}
			break;
		case GameState.Settings:
			break;
			
		// InitGame and SpawnWaveAsteroids last one frame each; their enter handlers do the work,
		// and the timer reset restarts the enemy-ship countdown for every wave.
		case GameState.InitGame:
			m_enemyShipTimer								= k_maxTimeForEnemyShipToSpawn;
			
			setGameState(GameState.SpawnWaveAsteroids);
			break;
		case GameState.SpawnWaveAsteroids:
			m_enemyShipTimer								= k_maxTimeForEnemyShipToSpawn;
			
			setGameState(GameState.Play);
			break;
		case GameState.Play:
			// A wave ends when no asteroids are active; the quit check below still runs, so a quit
			// on the same frame overrides WaveCleared.
			if(m_asteroidManagerScript.countTotalActiveAsteroids() == 0)
			{
				setGameState(GameState.WaveCleared);
			}
			else
			{
				doMusic();
				doEnemyShipSpawning();
			}
			
			if(m_quitPlay)
			{
				setGameState(GameState.AttractScreen);
			}
			break;
		case GameState.PlayPaused:
			break;
			
		case GameState.WaveCleared:	
			if(StateTime > k_timeDelayBetweenWaves)
			{
				// The wave number only advances here, after the delay between waves, so the next
				// SpawnWaveAsteroids enter handler sizes the wave from the new number.
				m_waveManager.incrementWaveNumber();

				setGameState(GameState.SpawnWaveAsteroids);
			}
			break;
		case GameState.PlayerDied:
			// With lives left, the ship waits five seconds, then returns with its rotation
			// refreshed and a shield for k_playerShieldedTime; with none, the game moves to
			// GameOver.
			if(m_numPlayerLivesRemaining > 0)
			{
				if(StateTime > 5)
				{
					m_shipControllerScript.refreshRotation();
					m_shipControllerScript.activateShield(k_playerShieldedTime);
					setGameState(GameState.Play);
				}
			}else
			{
				setGameState(GameState.GameOver);
			}
			break;
			
		case GameState.GameOver:
			if(StateTime > k_gameOverTime)
			{
				m_gamesPlayedCount++;
				// With the default of 2, showAd runs after every second finished game.
				if((m_gamesPlayedCount % k_numGamesToShowAdvertAfter) == 0)
					showAd();
				
				// A result of -1 from checkNewScorePosition is taken as no place in the table, so
				// name entry is skipped.
				if(m_highScoreManagerScript.checkNewScorePosition(m_scoreManagerScript.getScore()) != -1)
				{
					setGameState(GameState.NameEntry);
				}else
				{
					setGameState(GameState.AttractScreen);
				}
			}
			break;
			
		case GameState.NameEntry:
			break;
			
		case GameState.NameEntryCompleted:
			// Leaves NameEntryCompleted after 0.05 seconds and shows the updated high-score table.
			if(StateTime > 0.05f)
			{
				setGameState(GameState.AttractHighScoreScreen);
			}
			break;
		}
		
		
		
		
		StateTime +=  Time.deltaTime;
	}

	/// <summary>
	/// Toggles the DebugMenu object once five touches have been held for k_debugMenuActivationTime
	/// seconds, and any other touch count resets progress. Holding D sets the timer straight to the
	/// threshold, so the menu toggles that frame and again on each frame while D stays held.
	/// </summary>
	void doDebugMenuActivationStuff()
	{
		if(Input.touchCount == 5)
		{
			m_debugMenuActivationTimer += Time.deltaTime;
		}else
		{
			m_debugMenuActivationTimer = 0.0f;
		}
		
		if(Input.GetKey(KeyCode.D))
		{
			m_debugMenuActivationTimer = k_debugMenuActivationTime;
		}
		
		
		if(m_debugMenuActivationTimer >= k_debugMenuActivationTime)
		{
			//reset ready for another timeout period
			m_debugMenuActivationTimer = 0.0f;
			
			//find whichever debugMenu is within reach (it'll be on the DontDestroyOnLoad object) and enable/disable it
			GameObject debugMenu = GameObject.Find("DebugMenu");
			if(debugMenu)
			{
				DebugMenuScript debugMenuScript = debugMenu.GetComponent<DebugMenuScript>();
				
				if(debugMenuScript)
				{
					debugMenuScript.Enabled = !debugMenuScript.Enabled;
				}
			}
			
		}
	}
	
	/// <summary>
	/// Undoes the UI of the state being left; setGameState calls it before the state changes, so
	/// m_gameState in the default message is still the old state.
	/// </summary>
	void onLeaveGameState(GameState state)
	{
		switch(state)
		{
		case GameState.InitOnce:
			break;
		case GameState.PrivacyMenu:
			HUD.hidePrivacyPanel();
			HUD.showTitleLargeButton();
			break;
		case GameState.AttractScreen:
			HUD.asteroidStormImage.enabled = false;
			break;
		case GameState.AttractHighScoreScreen:
			
			break;
		case GameState.Settings:
			HUD.showSettingsButton();
			HUD.hideSettingsPanel();
			HUD.showTitleLargeButton();
			break;
		case GameState.InitGame:
			break;
		case GameState.SpawnWaveAsteroids:
			break;
		// Leaving Play for any reason, PlayerDied included, hides the pause button and stops the
		// music; entering Play turns both back on.
		case GameState.Play:
			m_pauseButton.SetActive(false);
			m_musicManagerScript.stopPlaying();
			break;
		case GameState.PlayPaused:
			break;
		case GameState.WaveCleared:
			break;
		case GameState.PlayerDied:
			break;
		case GameState.GameOver:
			break;
		case GameState.NameEntry:
			break;
		case GameState.NameEntryCompleted:
			break;
			
		default:
			Helpers.assert("Called onLeaveGameState() whilst in unimplemented state: " + m_gameState);
			break;
		}
	}
	
	/// <summary>
	/// Sets up the new state once, after setGameState has updated m_gameState and reset StateTime.
	/// </summary>
	void onEnterGameState(GameState state)
	{
		switch(state)
		{
		case GameState.InitOnce:
			break;
		case GameState.PrivacyMenu:
			HUD.hideTitleLargeButton();
			HUD.showPrivacyPanel();
			break;
		case GameState.AttractScreen:
			// Both attract states reset and respawn a background field of 6 large, 8 medium and 12
			// small asteroids, and park the ship disabled with the on-screen controls hidden.
			m_asteroidManagerScript.resetAsteroids();
			m_asteroidManagerScript.spawnAsteroidsTowardsScreenEdges(AsteroidType.Large, 6, 1.0f);
			m_asteroidManagerScript.spawnAsteroidsTowardsScreenEdges(AsteroidType.Medium, 8, 1.0f);
			m_asteroidManagerScript.spawnAsteroidsTowardsScreenEdges(AsteroidType.Small, 12, 1.0f);
			HUD.hideScore();
			HUD.hideLives();
			HUD.hideGameOver();
			HUD.showInsertCoin();
			HUD.hideHighScores();
			HUD.developedByText.enabled = true;
			HUD.enterYourNamePanelEnable(false);
			HUD.asteroidStormImage.enabled = true;
			HUD.showTitleLargeButton();
			HUD.showSettingsButton();
			refreshHUD();
			m_shipControllerScript.resetPositionVelocityAndAngle();
			m_shipControllerScript.disable();
			m_uiButtons.SetActive (false);
			break;
		case GameState.AttractHighScoreScreen:
			m_asteroidManagerScript.resetAsteroids();
			m_asteroidManagerScript.spawnAsteroidsTowardsScreenEdges(AsteroidType.Large, 6, 1.0f);
			m_asteroidManagerScript.spawnAsteroidsTowardsScreenEdges(AsteroidType.Medium, 8, 1.0f);
			m_asteroidManagerScript.spawnAsteroidsTowardsScreenEdges(AsteroidType.Small, 12, 1.0f);
			HUD.hideScore();
			HUD.hideLives();
			HUD.hideGameOver();
			HUD.showInsertCoin();
			HUD.enterYourNamePanelEnable(false);
			HUD.showTitleLargeButton();
			HUD.showSettingsButton();
			refreshHUD();
			HUD.showHighScores();
			HUD.developedByText.enabled = true;
			m_shipControllerScript.resetPositionVelocityAndAngle();
			m_shipControllerScript.disable();
			m_uiButtons.SetActive (false);
			break;
		case GameState.Settings:
			HUD.hideTitleLargeButton();
			HUD.hideSettingsButton();
			HUD.showSettingsPanel();
			break;
			
		// resetGame runs first, so the HUD refresh below shows the starting lives and the reset
		// score.
		case GameState.InitGame:
			resetGame();
			HUD.showScore();
			HUD.showLives();
			HUD.hideGameOver();
			HUD.hideInsertCoin();
			HUD.hideHighScores();
			HUD.developedByText.enabled = false;
			HUD.hideTitleLargeButton();
			HUD.hideSettingsButton();
			refreshHUD();
			m_shipControllerScript.enable();

			m_uiButtons.SetActive (true);
			AudioManagerScript.Instance.playOneShot(AudioManagerScript.SFX.insertedCoin);
			break;
		case GameState.SpawnWaveAsteroids:
			// Wave size grows linearly: with defaults, wave 1 gets 1 large asteroid, wave 2 gets 3
			// and wave 5 gets 9.
			if(m_asteroidManagerScript)
			{
				m_asteroidManagerScript.spawnAsteroidsTowardsScreenEdges(
				    AsteroidType.Large, calcNumAsteroidsForWave(m_waveManager.getWaveNumber()), k_spawnPosEdgePercentRatio);
				m_asteroidManagerScript.waveStart();
			}
			break;
		case GameState.Play:
			// Clearing the flag on entry drops any quit left over from an earlier game.
			m_quitPlay = false;
			m_pauseButton.SetActive(true);
			m_shipControllerScript.enable();
			m_musicManagerScript.startPlaying();
			break;
		case GameState.PlayPaused:
			break;
		case GameState.WaveCleared:
			break;
		case GameState.PlayerDied:
			// The ship stays reset and disabled while dead; the Play enter handler enables it
			// again after a respawn.
			m_shipControllerScript.resetPositionAndVelocity();
			m_shipControllerScript.disable();
			break;
		case GameState.GameOver:
			m_uiButtons.SetActive(false);
			// Clears stick input as the on-screen controls are hidden.
			m_buttonManagerScript.resetStick();
			HUD.showGameOver();
			break;
		case GameState.NameEntry:
			HUD.hideGameOver();
			HUD.enterYourNamePanelEnable(true);
			break;
		case GameState.NameEntryCompleted:
			// Saves the table that onPlayerEnteredName updated.
			m_highScoreManagerScript.saveToPlayerPrefs();
			
			break;
			
		default:
			Helpers.assert("Called onEnterGameState() whilst in unimplemented state: " + m_gameState);
			break;
		}
	}
	
	/// <summary>
	/// Leave handler for the old state, then the new state with StateTime at zero, then the enter
	/// handler; passing the current state runs both handlers again.
	/// </summary>
	void setGameState(GameState state)
	{
		onLeaveGameState(m_gameState);
		
		m_gameState = state;
		StateTime = 0f;
		
		onEnterGameState(state);
	}
	
	/// <summary>
	/// Sets InitOnce directly without running any leave or enter handler, then resets lives, the
	/// wave and the HUD.
	/// </summary>
	void initOnce()
	{
		m_gameState = GameState.InitOnce;
		resetLives();
		
		m_waveManager.setWaveNumber(k_startingWave);
		
		HUD.reset();
		refreshHUD();
	}

	void resetLives()
	{
		m_numPlayerLivesRemaining = k_numberOfStartingLives;
	}

	void resetGame()
	{
		resetLives();
		
		m_scoreManagerScript.reset();
		m_waveManager.setWaveNumber(k_startingWave);
		
		m_asteroidManagerScript.resetAsteroids();
		
		m_enemyShipTimer								= k_maxTimeForEnemyShipToSpawn;
	}

	/// <summary>
	/// With defaults, wave 4 gives 1 + 2*3 = 7.
	/// </summary>
	int calcNumAsteroidsForWave(int waveNumber)
	{
		return k_numberOfLargeAsteroidsOnWave1 + (k_extraAsteroidsPerWave * (waveNumber - 1));
	}
	
	void refreshHUD()
	{
		HUD.setScore(m_scoreManagerScript.getScore());
		HUD.setLives(m_numPlayerLivesRemaining);
	}
	
	/// <summary>
	/// Runs every frame, so the top score rises with the player before the table is updated at game
	/// over.
	/// </summary>
	void refreshTopScoreInLiveFashion()
	{
		int playerScore							= m_scoreManagerScript.getScore();
		int topScoreInHighScoreList				= m_highScoreManagerScript.getTopScore();
		
		int topScore							= System.Math.Max(playerScore, topScoreInHighScoreList);
		HUD.setTopScore(topScore);
	}
	
	/// <summary>
	/// The drain rate lies on a line through the two thresholds; with defaults, m = (1-4)/(30-6) =
	/// -0.125 and c = 1 + 0.125*30 = 4.75, so 14 asteroids give 4.75 - 1.75 = 3x. The clamp holds
	/// fewer than 6 asteroids at 4x.
	/// </summary>
	void doEnemyShipSpawning()
	{
		//y = m*x + c

		float y1								= 1f - k_maxEnemyShipsTimerAccl;
		float x1								= k_numAsteroidsThresholdForFasterOccurringEnemyShips - k_numAsteroidsForFastestOccurringEnemyShips;
		float m									= y1 / x1;
		float c									= 1f - (m * k_numAsteroidsThresholdForFasterOccurringEnemyShips);
		
		//are there few enough asteroids remaining for enemy ships to be even worth spawning?
		int totalNumAsteroidsToShoot			= m_asteroidManagerScript.getNumAsteroidsToEffectivelyShoot();
		// With defaults the count must fall below 28, so the slowest rate actually used is 4.75 -
		// 0.125*27 = 1.375x at 27 asteroids.
		if(totalNumAsteroidsToShoot < k_numAsteroidsThresholdForEnemyShipsToEvenCome)
		{
			//ok reduce timer towards zero
			float reductionPerSecond			= (m * totalNumAsteroidsToShoot) + c;
			reductionPerSecond					= Mathf.Clamp(reductionPerSecond, 1.0f, k_maxEnemyShipsTimerAccl);
			
			m_enemyShipTimer					-= Time.deltaTime * reductionPerSecond;
			
			
			if(m_enemyShipTimer < 0)
			{
				// Waves 1 and 2 always get the regular enemy ship; later waves get it one time in
				// ten and the small ship otherwise.
				if(m_waveManager.getWaveNumber() <= 2 || Random.value < 0.1f)
				{
					m_enemyShipPool.spawn<EnemyShipScript>();
					
				}else
				{
					m_enemySmallShipPool.spawn<EnemyShipScript>();
				}
				
				
				// Resetting to the full time after each spawn spaces the ships out; each wave
				// start also resets it.
				m_enemyShipTimer				= k_maxTimeForEnemyShipToSpawn;
			}
		}
	}
	
	void doMusic()
	{
		// Tempo rises as asteroids are destroyed: if the manager reports 0.25 remaining, the tempo
		// is set to 0.75.
		float progress							= m_asteroidManagerScript.getPercentFractionAsteroidsRemaining();
		m_musicManagerScript.setTempo(1.0f - progress);
	}
	
	/// <summary>
	/// Looks up the AdManager on this object on every call and asserts that it exists.
	/// </summary>
	AdManager getAdManager()
	{
		AdManager adManager						= GetComponent<AdManager>();
		
		
		Helpers.assert(adManager != null, "Is your GameManager missing the component 'AdManager'?");
		
		return adManager;
	}
	
	/// <summary>
	/// Sends a GameOver analytics event with control type, wave, score and name joined into one
	/// string under a single key; the Preferences-tagged object must exist, since GetComponent runs
	/// on the lookup result before the assert.
	/// </summary>
	void sendAnalyticsEventGameOver(int score, string name)
	{
		PreferencesScript preferencesScript				= GameObject.FindGameObjectWithTag("Preferences").GetComponent<PreferencesScript>();
		Helpers.assert(preferencesScript != null, "Couldn't find Preferences object");
		
		string info                             = 
			"Controls: " + preferencesScript.controlsType +
			"   Wave: " +  m_waveManager.getWaveNumber() +
			"   Score: " + score +
			"   Name: " + name;
		
		Analytics.CustomEvent("GameOver", new Dictionary<string, object>() {{"Info v1.55 : " , info}});
	}
}
