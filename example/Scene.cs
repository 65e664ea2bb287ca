// The host's part of Unity: builds the game's scene in code, as Unity's scene file would hold it
// (the scene file and the art can't be had here; art is blank placeholders).
using System.Reflection;
using Pooling;
using UnityEngine;
using UnityEngine.UI;

public static class AsteroidStormScene
{
	// builds a fresh scene, starts it and returns its GameManager
	public static GameManagerScript build()
	{
		Host.NewScene();

		GameObject camera = new GameObject("Main Camera");
		// Camera.main finds the camera by this tag, and the helpers read its orthographicSize of
		// 100 as the world half height.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographic = true;
		camera.GetComponent<Camera>().orthographicSize = 100;
		camera.transform.position = new Vector3(0, 0, -10);

		GameObject preferencesObject = new GameObject("Preferences");
		preferencesObject.tag = "Preferences";
		PreferencesScript preferences = preferencesObject.AddComponent<PreferencesScript>();
		// The game starts with the rotate-button controls; the settings panel can switch them.
		preferences.controlsType = ControlsType.Type2;

		GameObject buttonManager = new GameObject("ButtonManager");
		buttonManager.tag = "ButtonManager";
		buttonManager.AddComponent<ButtonManagerScript>();

		AudioManagerScript audioManager = new GameObject("AudioManager").AddComponent<AudioManagerScript>();
		// One clip for each SFX value, so AudioManagerScript can index clips by (int)sfx.
		audioManager.clips = new AudioClip[System.Enum.GetValues(typeof(AudioManagerScript.SFX)).Length];
		for(int i = 0; i < audioManager.clips.Length; i++)
		{
			// Position i holds the clip named after SFX value i, so the names follow the enum
			// order.
			audioManager.clips[i] = new AudioClip { name = ((AudioManagerScript.SFX)i).ToString() };
		}

		// Built before the scene starts, because AsteroidManagerScript.Awake looks the pool
		// manager up by its tag and its pools by name.
		buildPoolManager();

		GameObject gameManagerObject = new GameObject("GameManager");
		gameManagerObject.tag = "GameManager";
		// The game, high score, score, music and ad managers share this object, so a lookup by the
		// GameManager tag reaches any of them.
		GameManagerScript gameManager = gameManagerObject.AddComponent<GameManagerScript>();
		gameManagerObject.AddComponent<HighScoreManagerScript>();
		ScoreManagerScript scoreManager = gameManagerObject.AddComponent<ScoreManagerScript>();
		gameManagerObject.AddComponent<MusicManagerScript>();
		gameManagerObject.AddComponent<AdManager>();

		HUDScript hud = buildHUD(gameManager);
		gameManager.HUD = hud;
		scoreManager.HUD = hud;
		scoreManager.eventScoreChanged = new ScoreManagerScript.EventInt();
		// Each score change is passed to the game manager's extra-life check.
		scoreManager.eventScoreChanged.AddListener(gameManager.checkScoreIncreaseAndAwardExtraLifeIfNecessary);
		hud.eventEnteredName = new HUDScript.MyEvent();
		// The name entered on the HUD is handed to the game manager.
		hud.eventEnteredName.AddListener(gameManager.onPlayerEnteredName);

		gameManager.playerPrefab = buildPlayerPrefab();
		// A prefab object carrying the asteroid manager script, assigned to the game manager.
		gameManager.asteroidManagerPrefab = prefab("AsteroidManager");
		gameManager.asteroidManagerPrefab.AddComponent<AsteroidManagerScript>();
		gameManager.effectsManagerPrefab = prefab("EffectsManager");
		gameManager.effectsManagerPrefab.AddComponent<EffectsManagerScript>();

		// the on-screen controls, one set per ControlsType
		GameObject uiButtons = new GameObject("UIButtons");
		uiButtons.tag = "UIButtons";
		UIScript uiScript = uiButtons.AddComponent<UIScript>();
		// One child object for each control set; UIScript holds both.
		uiScript.uiButtonsType1 = child<Image>(uiButtons, "Type1Controls").gameObject;
		uiScript.uiButtonsType2 = child<Image>(uiButtons, "Type2Controls").gameObject;

		// A null parent makes the button a root object; it calls gameManager.onQuit and starts
		// hidden.
		gameManager.m_pauseButton = button(null, "PauseButton", gameManager.onQuit).gameObject;
		gameManager.m_pauseButton.SetActive(false);

		buildSettingsPanel(hud, gameManager, preferences, uiScript);

		GameObject debugMenu = new GameObject("DebugMenu");
		DebugMenuScript debugMenuScript = debugMenu.AddComponent<DebugMenuScript>();
		// The debug menu's only object is an FPS text, hidden at the start.
		debugMenuScript.objects = new GameObject[] { text(debugMenu, "FPS", "FPS").gameObject };
		debugMenuScript.objects[0].SetActive(false);

		// The scene starts only after every object and reference above is in place.
		Host.StartScene();
		return gameManager;
	}

	static HUDScript buildHUD(GameManagerScript gameManager)
	{
		GameObject hudObject = new GameObject("HUD");
		HUDScript hud = hudObject.AddComponent<HUDScript>();

		GameObject livesPanel = new GameObject("LivesPanel");
		livesPanel.tag = "HUDPanelLives";
		livesPanel.transform.position = new Vector3(100, 1000, 0);	// in screen space, top left

		GameObject lifeIcon = prefab("LifeIcon");
		lifeIcon.AddComponent<SpriteRenderer>();
		// The lives display is a child of the HUD and uses the LifeIcon prefab.
		hud.hudLives = new GameObject("HUDLives").AddComponent<HUDLives>();
		hud.hudLives.transform.parent = hudObject.transform;
		hud.hudLives.prefab = lifeIcon;
		hud.hudLives.k_numAllocatedInstances = 5;
		hud.hudLives.k_xOffset = 10;

		hud.scoreText = text(hudObject, "ScoreText", "0");
		hud.topScoreText = text(hudObject, "TopScoreText", "0");
		hud.gameOverText = text(hudObject, "GameOverText", "GAME OVER");
		hud.insertCoinText = text(hudObject, "InsertCoinText", "INSERT COIN");
		hud.highScoreTitleText = text(hudObject, "HighScoreTitleText", "HIGH SCORES");
		hud.highScoresText = text(hudObject, "HighScoresText", "");
		hud.highScores_PositionsText = text(hudObject, "HighScoresPositionsText", "");
		hud.highScores_ScoresText = text(hudObject, "HighScoresScoresText", "");
		hud.highScores_NamesText = text(hudObject, "HighScoresNamesText", "");
		hud.asteroidStormImage = child<Image>(hudObject, "AsteroidStormImage");
		hud.developedByText = text(hudObject, "DevelopedByText", "Developed by Studio Games");
		hud.titleLargeButton = button(hudObject, "TitleLargeButton", gameManager.onPressedBigScreenButton);
		hud.settingsButton = button(hudObject, "SettingsButton", gameManager.onPressedSettingsButton);
		// These texts start hidden; the top score, insert-coin, title image and credit text stay
		// visible.
		foreach(Component hidden in new Component[] { hud.scoreText, hud.gameOverText, hud.highScoreTitleText, hud.highScoresText,
			hud.highScores_PositionsText, hud.highScores_ScoresText, hud.highScores_NamesText })
		{
			hidden.gameObject.SetActive(false);
		}

		GameObject namePanel = new GameObject("EnterYourNamePanel");
		namePanel.transform.parent = hudObject.transform;
		hud.enterYourNamePanel = namePanel.AddComponent<RectTransform>();
		text(namePanel, "EnterYourNameText", "ENTER YOUR NAME");
		hud.enterNameInputField = child<InputField>(namePanel, "NameInputField");
		// The OK button calls the HUD's own handler.
		button(namePanel, "OkButton", hud.onFinishEnteringName);
		namePanel.SetActive(false);

		hud.privacyPanel = new GameObject("PrivacyPanel");
		hud.privacyPanel.transform.parent = hudObject.transform;
		text(hud.privacyPanel, "PrivacyText", "We use analytics and ads. Please read our privacy policy.");
		button(hud.privacyPanel, "AgreeButton", gameManager.onPressedPrivacyAgreeButton);
		button(hud.privacyPanel, "PrivacyPolicyButton", gameManager.onPressed_Privacy_OpenPrivacyPolicy_Button);
		// Both the name panel and the privacy panel are built hidden.
		hud.privacyPanel.SetActive(false);
		return hud;
	}

	static void buildSettingsPanel(HUDScript hud, GameManagerScript gameManager, PreferencesScript preferences, UIScript uiScript)
	{
		hud.settingsPanel = new GameObject("SettingsPanel");
		// The settings panel sits under the HUD object.
		hud.settingsPanel.transform.parent = hud.transform;
		button(hud.settingsPanel, "ResumeButton", gameManager.onPressedSettingsResumeButton);
		button(hud.settingsPanel, "PrivacyButton", gameManager.onPressedSettingsPrivacyButton);
		// Each control button stores the choice in preferences and then asks uiScript to refresh
		// from them.
		button(hud.settingsPanel, "Type1Button", () => { preferences.controlsType = ControlsType.Type1; uiScript.refreshBasedOnPreferences(); });
		button(hud.settingsPanel, "Type2Button", () => { preferences.controlsType = ControlsType.Type2; uiScript.refreshBasedOnPreferences(); });
		button(hud.settingsPanel, "ExitButton", gameManager.onSelectExitApp);
		hud.settingsPanel.SetActive(false);
	}

	static void buildPoolManager()
	{
		GameObject poolManagerObject = new GameObject("PoolManager");
		poolManagerObject.tag = "PoolManager";
		PoolManagerScript poolManager = poolManagerObject.AddComponent<PoolManagerScript>();
		poolManager.poolDefinitions = new System.Collections.Generic.List<PrefabPoolDef>();

		string[] asteroidPoolNames = { "AsteroidLargePool", "AsteroidMediumPool", "AsteroidSmallPool" };
		int[] points = { 20, 50, 100 };
		float[] speeds = { 20, 35, 50 };
		float[] radii = { 16, 8, 4 };
		// i runs over Large, Medium, Small. For example, i = 1 gives AsteroidMedium with radius 8,
		// 50 points, speed 35, bangLarge + 1 = bangMedium, and a pool of 30 << 1 = 60.
		for(int i = 0; i < 3; i++)
		{
			GameObject asteroid = prefab("Asteroid" + (AsteroidType)i, "Asteroid", radii[i]);
			AsteroidScript asteroidScript = asteroid.AddComponent<AsteroidScript>();
			asteroidScript.k_type = (AsteroidType)i;
			asteroidScript.k_points = points[i];
			asteroidScript.k_speed = speeds[i];
			asteroidScript.k_bangSFX = AudioManagerScript.SFX.bangLarge + i;
			// The pool sizes are 30, 60 and 120, doubling because each split makes two. The names
			// must match AsteroidManagerScript.k_poolNames in type order.
			addPool(poolManager, asteroidPoolNames[i], asteroid, 30 << i);
		}

		// A radius of 0 means the fragments get no collider.
		addPool(poolManager, "ExplosionFragmentsPool", projectilePrefab("ExplosionFragment", "Fragment", 0, 20, 60, 1), 60);
		for(int i = 1; i <= 3; i++)
		{
			// Three pools named ShipFragmentsPool1 to ShipFragmentsPool3, matching the names set
			// in buildPlayerPrefab.
			addPool(poolManager, "ShipFragmentsPool" + i, projectilePrefab("ShipFragment", "Fragment", 0, 10, 30, 2), 2);
		}
		// A fixed speed of 150, with minimum and maximum equal, and a lifetime of 1.5 seconds.
		addPool(poolManager, "EnemyBulletPool", projectilePrefab("EnemyBullet", "EnemyBullet", 1, 150, 150, 1.5f), 8);
		addPool(poolManager, "EnemyShipPool", enemyShipPrefab("EnemyShip", 10, 60, 0.5f), 1);
		addPool(poolManager, "EnemySmallShipPool", enemyShipPrefab("EnemySmallShip", 5, 90, 0.9f), 1);
	}

	static GameObject buildPlayerPrefab()
	{
		// The Player tag is what AsteroidScript checks before killing the ship.
		GameObject player = prefab("PlayerShip", "Player", 5);
		ShipControllerScript ship = player.AddComponent<ShipControllerScript>();
		ship.m_degreesPerSecondType1 = 360;
		ship.thrustAudioClip = new AudioClip { name = "thrust" };
		ship.rendererNormalShipPrefab = prefab("ShipRenderer").AddComponent<VectorObjectRendererScript>();
		ship.rendererThrustingShipPrefab = prefab("ThrustingShipRenderer").AddComponent<VectorObjectRendererScript>();
		ship.m_shipFragmentPools = new ShipControllerScript.PoolRef[3];
		for(int i = 0; i < 3; i++)
		{
			// Gives ShipFragmentsPool1 to ShipFragmentsPool3, the pools made in buildPoolManager.
			ship.m_shipFragmentPools[i].poolName = "ShipFragmentsPool" + (i + 1);
		}

		ship.bulletManagerPrefab = prefab("BulletManager");
		BulletManagerScript bulletManager = ship.bulletManagerPrefab.AddComponent<BulletManagerScript>();
		// The Bullet tag makes AsteroidScript treat these as shots; they have a fixed speed of 300
		// and a lifetime of 1 second.
		bulletManager.bulletPrefab = projectilePrefab("Bullet", "Bullet", 1, 300, 300, 1);
		return player;
	}

	static GameObject enemyShipPrefab(string name, float radius, float xSpeed, float accuracy)
	{
		GameObject enemyShip = prefab(name, "EnemyShip", radius);
		EnemyShipScript enemyShipScript = enemyShip.AddComponent<EnemyShipScript>();
		enemyShipScript.k_xSpeed = xSpeed;
		// The vertical speed is half the horizontal one, for example 60 gives 30.
		enemyShipScript.k_ySpeed = xSpeed * 0.5f;
		enemyShipScript.k_minTimeToTravelHorizontal = 1;
		enemyShipScript.k_maxTimeToTravelHorizontal = 2;
		enemyShipScript.k_minTimeToTravelDiagonal = 0.5f;
		enemyShipScript.k_maxTimeToTravelDiagonal = 1;
		enemyShipScript.k_accuracy = accuracy;
		return enemyShip;
	}

	static GameObject projectilePrefab(string name, string tag, float radius, float minSpeed, float maxSpeed, float life)
	{
		GameObject projectile = prefab(name, tag, radius);
		ProjectileScript projectileScript = projectile.AddComponent<ProjectileScript>();
		// These fields are private, so they are set by reflection.
		setSerialized(projectileScript, "k_minSpeed", minSpeed);
		setSerialized(projectileScript, "k_maxSpeed", maxSpeed);
		setSerialized(projectileScript, "k_lifeInSeconds", life);
		return projectile;
	}

	static void addPool(PoolManagerScript poolManager, string name, GameObject prefab, int amount)
	{
		poolManager.poolDefinitions.Add(new PrefabPoolDef { name = name, prefab = prefab, amount = amount });
	}

	// a prefab, with a trigger collider when it has a radius
	static GameObject prefab(string name, string tag = "Untagged", float radius = 0)
	{
		// The tag is always set; a collider is added only for a positive radius.
		GameObject prefab = Host.MakePrefab(new GameObject(name));
		prefab.tag = tag;
		if(radius > 0)
		{
			prefab.AddComponent<CircleCollider2D>().radius = radius;
		}
		return prefab;
	}

	// what the inspector sets on a [SerializeField] private field
	static void setSerialized(object component, string field, object value)
	{
		// With no private instance field of that name, GetField returns null and the call throws;
		// the value's type must also fit the field, or SetValue throws.
		component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
	}

	static T child<T>(GameObject parent, string name) where T : Component
	{
		GameObject obj = new GameObject(name);
		// With a null parent, the object stays at the root of the scene.
		if(parent)
		{
			obj.transform.parent = parent.transform;
		}
		return obj.AddComponent<T>();
	}

	static Text text(GameObject parent, string name, string value)
	{
		Text text = child<Text>(parent, name);
		text.text = value;
		return text;
	}

	static Button button(GameObject parent, string name, UnityEngine.Events.UnityAction onClick)
	{
		Button button = child<Button>(parent, name);
		// The handler is added as a listener; the button is returned so callers can keep or hide
		// it.
		button.onClick.AddListener(onClick);
		return button;
	}
}
