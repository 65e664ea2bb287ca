/*
 * One asteroid, drawn from a pool. It moves at a fixed speed in a random direction picked in
 * reset, and wraps around the screen edges. When it hits a bullet, it scores, makes an explosion,
 * plays its bang and returns itself to the pool, and the asteroid manager splits it. When it hits
 * the player, it kills the ship unless the ship ignores asteroids.
 */
using UnityEngine;

// One asteroid: drifts, wraps, and breaks up when shot
public class AsteroidScript : MonoBehaviourPoolItem
{
	/// <summary>
	/// k_type, k_points, k_speed and k_bangSFX are set for each size when the scene is built.
	/// </summary>
	public AsteroidType k_type;
	public int k_points = 20;
	public float k_speed = 1.0f;
	public AudioManagerScript.SFX k_bangSFX = AudioManagerScript.SFX.bangLarge;

	GameManagerScript m_gameManager;
	ScoreManagerScript m_scoreManager;
	Vector2 m_velocity;

	// off in a random direction at this type's speed
	public override void reset()
	{
		// For example, an angle of π/2 gives a velocity of (0, k_speed), which is straight up.
		float angleRad = Random.Range(0.0f, Maths.TwoPI);
		m_velocity = new Vector2(k_speed * Mathf.Cos(angleRad), k_speed * Mathf.Sin(angleRad));
	}

	void Start()
	{
		// The game manager and the score manager are read from the one object tagged GameManager.
		GameObject gameManager = GameObject.FindGameObjectWithTag("GameManager");
		m_gameManager = gameManager.GetComponent<GameManagerScript>();
		m_scoreManager = gameManager.GetComponent<ScoreManagerScript>();
	}

	void Update()
	{
		// Scaled by Time.deltaTime, so the speed is in world units per second whatever the frame
		// rate.
		transform.localPosition += new Vector3(m_velocity.x * Time.deltaTime, m_velocity.y * Time.deltaTime, 0);
		Helpers.doWrapAround(gameObject);
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		// Skips a collision where either object was deactivated earlier in the same frame.
		if(gameObject.activeSelf && collider.gameObject.activeSelf)
		{
			if(collider.CompareTag("Bullet"))
			{
				// The bullet goes back to its own pool, so it can't hit another asteroid.
				collider.GetComponent<MonoBehaviourPoolItem>().returnToPool();
				m_scoreManager.add(k_points);
				m_gameManager.getEffectsManager().spawnExplosionFragments(transform.localPosition);
				AudioManagerScript.Instance.playOneShot(k_bangSFX);
				returnToPool();
				// The split is spawned at this asteroid's current position, which is still read
				// after returnToPool.
				m_gameManager.getAsteroidManager().splitAsteroid(k_type, transform.localPosition);
			}
			else if(collider.CompareTag("Player"))
			{
				ShipControllerScript player = collider.GetComponent<ShipControllerScript>();
				// This flag lets the ship pass through asteroids without dying.
				if(!player.disableCollisionWithAsteroids)
				{
					player.die();
				}
			}
		}
	}
}
