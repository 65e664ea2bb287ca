/*
 * Drives the player's ship each frame. It reads rotation and thrust input through the button
 * manager and preferences, moves the local position by a damped velocity, fires through a bullet
 * manager it instantiates, and times a shield that works by disabling the ship's collider. init,
 * run from Start, must finish before Update, because every update step uses the objects it looks
 * up. Death comes from an enemy bullet trigger or from a die call: it stops thrust audio, spawns
 * fragments from named pools and reports to the game manager. Two child renderers, normal and
 * thrusting, are switched on and off to show thrust and the shield flicker.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Pooling;

public class ShipControllerScript : ZuluMonoBehaviour {

	[Serializable]
	public struct PoolRef
	{
		public string poolName;
		public Pool pool;
	}
	public bool disableCollisionWithAsteroids = false;
	public AudioClip thrustAudioClip;
	private AudioSource m_thrustAudioSource = null;
	private PreferencesScript preferences = null;
	private GameManagerScript m_gameManagerScript = null;
	private ButtonManagerScript m_buttonManagerScript = null;
	public GameObject bulletManagerPrefab = null;
	private GameObject m_bulletManager = null;
	public VectorObjectRendererScript rendererNormalShipPrefab = null;
	public VectorObjectRendererScript rendererThrustingShipPrefab = null;
	private Vector2 m_velocity;
	/// <summary>
	/// Turn speed toward the stick angle under Type1 controls; Type2 uses m_degreesPerSecondType2
	/// instead, which is rebuilt every frame from k_rotationsPerSecond.
	/// </summary>
	public float m_degreesPerSecondType1;
	private float m_degreesPerSecondType2;
	private float m_angleDegrees;
	/// <summary>
	/// Angle the stick last pointed at under Type1; m_angleDegrees eases toward it rather than
	/// jumping to it.
	/// </summary>
	private float m_targetAngleDegrees;
	/// <summary>
	/// Captured from the ship's local position in init, so resetPosition returns the ship to
	/// wherever it started in the scene.
	/// </summary>
	private Vector3 m_resetToPosition;
	private VectorObjectRendererScript m_rendererNormalShip = null;
	private VectorObjectRendererScript m_rendererThrustingShip = null;
	private bool m_isThrusting = false;
	/// <summary>
	/// Also serves as the shield flag: a disabled collider means shielded, so anything that
	/// re-enables it also ends the shield.
	/// </summary>
	private Collider2D collisionComponent = null;
	private float m_shieldTimeRemaining = 0;
	public float k_shieldFlickerToggleTime = 0.2f;
	[SerializeField] private float k_initialAngleDegrees = 45.0f;
	[SerializeField] private float k_rotationsPerSecond = 1.0f; // just for type2.
	[SerializeField] private float k_thrustPerSecond = 1;
	/// <summary>
	/// Applied once per frame, so the decay depends on frame rate: at 60 fps, 0.994^60 is about
	/// 0.70, leaving roughly 70% of the speed after one second.
	/// </summary>
	[SerializeField] private float k_velocityDampingMultiplier = 0.994f;
	[SerializeField] private float k_gunForwardOffset = 10;

	private enum ShipRenderer
	{
		Normal,
		Thrusting
	}

	public PoolRef[] m_shipFragmentPools;

	public void init()
	{
		preferences = GameObject.FindGameObjectWithTag("Preferences").GetComponent<PreferencesScript>();
		Helpers.assert(preferences != null, "Couldn't find Preferences object");
		m_resetToPosition = transform.localPosition;

		m_gameManagerScript = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerScript>();
		// The bullet manager is a separate object at the origin, not a child of the ship; shoot
		// looks up its BulletManagerScript on each shot.
		m_bulletManager = Instantiate(bulletManagerPrefab, Vector3.zero, Quaternion.identity);

		resetVelocity();
		// m_angleDegrees still holds its default of 0 here, so the ship starts unrotated until
		// resetAngle applies k_initialAngleDegrees.
		refreshRotation();
		// Must be fetched before selectShipRenderer and shieldEnable below, because both read or
		// write the collider's enabled flag.
		collisionComponent = GetComponent<Collider2D>();

		GameObject buttonManager = GameObject.FindGameObjectWithTag("ButtonManager");
		if(buttonManager)
		{
			m_buttonManagerScript = buttonManager.GetComponent<ButtonManagerScript>();
		}

		m_rendererNormalShip = Instantiate(rendererNormalShipPrefab);
		m_rendererThrustingShip = Instantiate(rendererThrustingShipPrefab);

		// Parenting makes both renderers follow the ship's position and rotation.
		m_rendererNormalShip.transform.parent = this.gameObject.transform;
		m_rendererThrustingShip.transform.parent = this.gameObject.transform;

		selectShipRenderer(ShipRenderer.Normal);

		populateShipFragmentPools();

		// The ship starts with its collider enabled, so it can be hit until activateShield is
		// called.
		shieldEnable(false);

		setupAudio();
	}

	public void resetPositionAndVelocity()
	{
		resetPosition();
		resetVelocity();
	}

	public void resetPositionVelocityAndAngle()
	{
		resetPositionAndVelocity();
		resetAngle();
	}

	public bool isAlive()
	{
		// Being alive is read from the game state rather than tracked here; any state other than
		// Play counts as not alive.
		return m_gameManagerScript.getGameState() == GameManagerScript.GameState.Play;
	}

	public void activateShield(float shieldTime)
	{
		shieldEnable(true);
		// updateShield counts this down each frame and re-enables the collider once the time
		// passes zero.
		m_shieldTimeRemaining = shieldTime;
	}

	void Start ()
	{
		init();
	}
		
	/// <summary>
	/// Rotation input only changes m_angleDegrees, and refresh at the end copies it to the
	/// transform. Movement and firing in this frame therefore use the previous frame's heading.
	/// </summary>
	void Update ()
	{
		updateRotation();
		updateMovement();
		updateFiring();
		updateShield();
		refresh();

		if(Input.GetKey(KeyCode.Space))
		{
			die();
		}
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		// Inactive objects are ignored, so a ship or bullet that is already hidden takes no
		// further hits. While shielded, the collider is off and no trigger arrives at all.
		if(gameObject.activeSelf && collider.gameObject.activeSelf)
		{
			if(collider.CompareTag("EnemyBullet"))
			{
				gameObject.SetActive(false);
				collider.gameObject.SetActive(false); // hide the bullet

				MonoBehaviourPoolItem mbpi = collider.GetComponent<MonoBehaviourPoolItem>();
				mbpi.returnToPool();
				die();
			}
		}
	}

	private void spawnShipFragments()
	{
		for(int i=0; i<m_shipFragmentPools.Length; i++)
		{
			// Each fragment spawns from the ship's transform, with the rotation forced to 90
			// degrees about z.
			transform.rotation = Quaternion.Euler(0, 0, 90);
			m_shipFragmentPools[i].pool.spawn<ProjectileScript>(transform);
		}
	}

	private void populateShipFragmentPools()
	{
		PoolManagerScript poolManager = GameObject.FindGameObjectWithTag("PoolManager").GetComponent<PoolManagerScript>();
		for(int i=0; i<m_shipFragmentPools.Length; i++)
		{
			// Pools are resolved by name once, in init; spawnShipFragments uses these cached
			// references.
			m_shipFragmentPools[i].pool = poolManager.getPool( m_shipFragmentPools[i].poolName );
			Helpers.assert(m_shipFragmentPools != null, "Couldn't find " + m_shipFragmentPools[i].poolName );
		}
	}

	/// <summary>
	/// Silences the looping thrust, plays the explosion, clears the buttons, scatters the
	/// fragments, and then hands off to the game manager with this ship and a null second argument.
	/// </summary>
	public void die()
	{
		stopThrustingAudioIfPlaying();
		AudioManagerScript.Instance.playOneShot(AudioManagerScript.SFX.bangPlayerShip);
		m_buttonManagerScript.clearButtons();
		spawnShipFragments();
		m_gameManagerScript.onShipHitByAsteroid(this, null);
	}

	private void resetPosition()
	{
		transform.localPosition = m_resetToPosition;
	}

	private void resetAngle()
	{
		m_angleDegrees = k_initialAngleDegrees;
		m_targetAngleDegrees = k_initialAngleDegrees;
		refreshRotation();
	}

	private void resetVelocity()
	{
		m_velocity.x = m_velocity.y = 0.0f;
	}

	public void refreshRotation()
	{
		// Only z is taken from m_angleDegrees; x and y are zeroed so the ship stays flat in the 2D
		// plane.
		Vector3 targetEulers = transform.eulerAngles;
		targetEulers.x = 0;
		targetEulers.y = 0;
		targetEulers.z = m_angleDegrees;
		transform.eulerAngles = targetEulers;
	}

	private void recalculateDegreesPerSecond()
	{
		// For example, 1 rotation per second gives 360 degrees per second. This is recomputed
		// every frame, so edits in the inspector take effect at once.
		m_degreesPerSecondType2 = k_rotationsPerSecond * 360.0f;
	}

	private void refresh()
	{
		recalculateDegreesPerSecond();
		refreshRotation();
	}

	private void updateRotation()
	{
		switch(preferences.controlsType)
		{
		case ControlsType.Type1:
			VirtualJoystick vjoy = m_buttonManagerScript.aimDirectionStick;
			if(vjoy.isStickBeingPushed())
			{
				m_targetAngleDegrees = vjoy.getAngleDegrees();
			}

			// The real joystick is checked after the on-screen stick, so when both are pushed the
			// real stick's angle wins. With neither pushed, the target angle stays as it was.
			RealJoystick joy = m_buttonManagerScript.realJoyStick;
			if(joy.isStickBeingPushed())
			{
				m_targetAngleDegrees = joy.getAngleDegrees();
			}

			Helpers.interpolateAngle(ref m_angleDegrees, m_targetAngleDegrees, m_degreesPerSecondType1, Time.deltaTime);
			break;

		case ControlsType.Type2:
			// Left adds to the angle and right subtracts, so holding both cancels out. Keyboard,
			// on-screen and joystick buttons all count.
			if(Input.GetKey("left") || m_buttonManagerScript.getButton(ButtonID.RotateLeft) || m_buttonManagerScript.getButton(ButtonID.JoyRotateLeft) )
			{
				m_angleDegrees += m_degreesPerSecondType2 * Time.deltaTime;
			}
			if(Input.GetKey("right") || m_buttonManagerScript.getButton(ButtonID.RotateRight) || m_buttonManagerScript.getButton(ButtonID.JoyRotateRight) )
			{
				m_angleDegrees -= m_degreesPerSecondType2 * Time.deltaTime;
			}
			break;
		}
	}



	private void updateMovement()
	{
		// Either the thrust button or joystick fire 1 counts as thrust.
		m_isThrusting = m_buttonManagerScript.getButton(ButtonID.Thrust) || m_buttonManagerScript.getButton(ButtonID.JoyFire1);

		if (m_isThrusting)
		{
			startThrustingAudioPlayingIfNotAlready();
			Vector2 direction = getPointingDirectionV2();
			// Thrust is added at the full k_thrustPerSecond once per frame along the current
			// heading, with no frame-time scaling; the position step below does scale by
			// Time.deltaTime.
			m_velocity += k_thrustPerSecond * direction;
			// Alternates the renderers every 0.05 seconds. At Time.time 1.23 the remainder is
			// 0.03, which shows Normal; at 1.27 it is 0.07, which shows Thrusting.
			selectShipRenderer(Time.time % 0.1f < 0.05f ? ShipRenderer.Normal : ShipRenderer.Thrusting);
		} else
		{
			stopThrustingAudioIfPlaying();
			selectShipRenderer(ShipRenderer.Normal);
		}
		transform.localPosition += new Vector3(m_velocity.x * Time.deltaTime, m_velocity.y * Time.deltaTime, 0);
		Helpers.doWrapAround(gameObject);

		// Damping comes after the move, so this frame travels at the undamped speed.
		m_velocity *= k_velocityDampingMultiplier;
	}

	private void updateFiring()
	{
		if(m_buttonManagerScript.getDebouncedButton(ButtonID.Fire) || m_buttonManagerScript.getDebouncedButton(ButtonID.JoyFire2))
		{
			shoot();
		}
	}

	private void updateShield()
	{
		// Runs every frame, so when no shield is active the remaining time stays clamped at 0 and
		// the collider is re-enabled each frame.
		m_shieldTimeRemaining -= Time.deltaTime;
		if(m_shieldTimeRemaining < 0)
		{
			m_shieldTimeRemaining = 0;
			shieldEnable(false);
		}
	}

	private Vector2 getPointingDirectionV2()
	{
		// Heading is taken from the transform's z angle: 0 degrees points along +x, and 45 degrees
		// gives (0.707, 0.707).
		float radians = transform.eulerAngles.z * Mathf.Deg2Rad;
		Vector2 direction = new Vector2(Mathf.Cos(radians), Mathf.Sin(radians));
		return direction;
	}

	private Vector3 getPointingDirectionV3()
	{
		float radians = transform.eulerAngles.z * Mathf.Deg2Rad;
		Vector3 direction = new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0);
		return direction;
	}

	private Vector3 getGunPosition()
	{
		// Bullets start k_gunForwardOffset units, for example 10, ahead of the ship's centre along
		// its heading.
		return transform.localPosition + getPointingDirectionV3()* k_gunForwardOffset;
	}

	private void shoot()
	{
		Vector3 position = getGunPosition();
		Vector2 direction = getPointingDirectionV2();
		BulletManagerScript bms = m_bulletManager.GetComponent<BulletManagerScript>();
		if(bms)
		{
			// The fire sound plays only when the bullet manager reports that a shot was made.
			if(bms.shoot(position, direction))
			{
				AudioManagerScript.Instance.playOneShot(AudioManagerScript.SFX.fire);
			}
		}
	}

	private void selectShipRenderer(ShipRenderer type)
	{
		// While shielded the ship blinks. With a toggle time of 0.2, a Time.time % 0.2 above 0.1
		// shows the requested renderer and anything lower hides both, so the ship is visible for
		// the second half of each 0.2-second cycle.
		if(isShielded())
		{
			bool flicker = (Time.time % k_shieldFlickerToggleTime) > (k_shieldFlickerToggleTime * 0.5f);

			if(flicker)
			{
				if(type == ShipRenderer.Normal)
				{
					m_rendererNormalShip.gameObject.SetActive(true);
					m_rendererThrustingShip.gameObject.SetActive(false);
				} else
				{
					m_rendererNormalShip.gameObject.SetActive(false);
					m_rendererThrustingShip.gameObject.SetActive(true);
				}
			} else
			{
				m_rendererNormalShip.gameObject.SetActive(false);
				m_rendererThrustingShip.gameObject.SetActive(false);
			}

		} else
		{
			if(type == ShipRenderer.Normal)
			{
				m_rendererNormalShip.gameObject.SetActive(true);
				m_rendererThrustingShip.gameObject.SetActive(false);
			} else
			{
				m_rendererNormalShip.gameObject.SetActive(false);
				m_rendererThrustingShip.gameObject.SetActive(true);
			}
		}
	}

	private void shieldEnable(bool trueOrFalse)
	{
		// The shield is simply the collider being disabled; isShielded reads the same flag back.
		collisionComponent.enabled = !trueOrFalse;
	}

	private bool isShielded()
	{
		return !collisionComponent.enabled;
	}

	private void setupAudio()
	{
		setupThrustAudio();
	}

	private void setupThrustAudio()
	{
		// The AudioSource is added during init as looping and disabled; after that, only the
		// thrust start and stop helpers drive it.
		m_thrustAudioSource = this.gameObject.AddComponent<AudioSource>();
		m_thrustAudioSource.clip = thrustAudioClip;
		m_thrustAudioSource.loop = true;
		m_thrustAudioSource.enabled = false;
	}

	private void startThrustingAudioPlayingIfNotAlready()
	{
		Helpers.startAudioPlayingIfNotAlready(m_thrustAudioSource);
	}

	private void stopThrustingAudioIfPlaying()
	{
		Helpers.stopAudioIfPlaying(m_thrustAudioSource);
	}
}
