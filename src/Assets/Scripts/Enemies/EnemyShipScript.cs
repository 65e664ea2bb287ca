/*
 * A pooled enemy ship that enters from a random side edge, crosses the screen and periodically
 * shoots at the player. reset picks a direction, a start height and a first vertical heading, then
 * arms the movement and firing timers. Each frame it alternates straight and diagonal legs on two
 * timers and counts down to the next shot. Crossing the far edge returns the ship to the pool.
 * Hitting a bullet or the player adds k_points, spawns fragments, plays a sound and returns it
 * too.
 */
using System;
using UnityEngine;
using Pooling;

public class EnemyShipScript : MonoBehaviourPoolItem
{
    GameManagerScript m_gameManager;
    ScoreManagerScript m_scoreManager;

    public enum DirectionType { LeftToRight, RightToLeft }
    DirectionType m_directionType;

    float m_xVel;
    float m_yVel;

    /// <summary>
    /// Only one of these timers runs at a time. An expired timer is parked at -1 so the else-if in
    /// updateMovement moves on to the other one.
    /// </summary>
    float m_horizontalTimeLeft;
    float m_diagonalTimeLeft;

    /// <summary>
    /// True sends the next diagonal leg up (+y); it is flipped after each use, so successive legs
    /// alternate up and down.
    /// </summary>
    bool m_upAndDownToggler;

    public float k_xSpeed = 0.1f;
    public float k_ySpeed = 0.1f;
    
    /// <summary>
    /// These are viewport fractions, so the defaults keep spawns within the middle 80% of the
    /// screen height.
    /// </summary>
    public float k_minimumStartY = 0.1f;
    public float k_maximumStartY = 0.9f;


    public float k_minTimeToTravelHorizontal = 1f;
    public float k_maxTimeToTravelHorizontal = 1f;

    public float k_minTimeToTravelDiagonal = 1f;
    public float k_maxTimeToTravelDiagonal = 1f;

    [Tooltip("How accurate to shoot at the player. 1.0f is perfect. 1.0f is perfect. 0.0f the worst")]
    [Range(0.0f, 1.0f)]
    public float k_accuracy;
    public float k_timeBetweenShots = 1.0f;
    float m_shootTimeRemaining;

    Pool m_enemyBulletPool;

    public int k_points = 200;





	void Awake()
	{
	}
	
    /// <summary>
    /// m_yVel is zeroed so every run starts on a straight leg. randomizeEverything sets the
    /// direction before the position, which needs it to choose the entry edge.
    /// </summary>
    public override void reset()
    {
        m_yVel = 0f;
        randomizeEverything();

        setupMovementTimers();
        resetFiringTimer();
    }
	

	void Start()
	{
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent< GameManagerScript >();
        m_scoreManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ScoreManagerScript>();

        PoolManagerScript pmgr = GameObject.FindGameObjectWithTag( "PoolManager" ).GetComponent< PoolManagerScript >();
        m_enemyBulletPool = pmgr.getPool( "EnemyBulletPool");
     
		reset();
	}
	
    void Update()
    {      
        updateMovement();
        updateFiring();
    }

    void OnTriggerEnter2D( Collider2D collider  )
    {
        // Contacts are ignored when either object has already been deactivated.
        if (gameObject.activeSelf && collider.gameObject.activeSelf)
        {
            bool deactivateOtherObj = false;
            bool spawnPoints = false;
            bool playSound = false;
            bool spawnExplosion = false;

            if (collider.CompareTag( "Bullet" ))
            {
                gameObject.SetActive( false );
                collider.gameObject.SetActive( false );
                deactivateOtherObj = true;
                spawnPoints = true;
                playSound = true;
                spawnExplosion = true;
            }
            else if (collider.CompareTag( "Player" ))
            {
                gameObject.SetActive( false );
                collider.gameObject.SetActive( false );
                spawnPoints = true;
                playSound = true;
                spawnExplosion = true;

                ShipControllerScript player = collider.GetComponent< ShipControllerScript >();
                player.die();
            }

            // Only a bullet is sent back to its pool here; the player is deactivated and told to
            // die instead.
            if (deactivateOtherObj)
            {
                MonoBehaviourPoolItem pr = collider.GetComponent<MonoBehaviourPoolItem>();
                pr.returnToPool();
            }

            if (spawnPoints)
            {
                m_scoreManager.add( k_points );
            }

            if (spawnExplosion)
            {
                m_gameManager.getEffectsManager().spawnExplosionFragments( transform.localPosition );
            }
            
            // Both hit cases set playSound, so this ship goes back to the pool after either kind
            // of hit.
            if (playSound)
            {
                AudioManagerScript.Instance.playOneShot( AudioManagerScript.SFX.bangSmall );
                MonoBehaviourPoolItem pr = GetComponent<MonoBehaviourPoolItem>();
                pr.returnToPool();
            }
        }

    }

    void resetHorizontalTimer()
    {
        m_horizontalTimeLeft = UnityEngine.Random.Range( k_minTimeToTravelHorizontal, k_maxTimeToTravelHorizontal );
    }

    void resetDiagonalTimer()
    {
        m_diagonalTimeLeft = UnityEngine.Random.Range( k_minTimeToTravelDiagonal, k_maxTimeToTravelDiagonal);
    }

    void setupMovementTimers()
    {
        resetHorizontalTimer();
    }

    void resetFiringTimer()
    {
        m_shootTimeRemaining = k_timeBetweenShots;
    }

    void randomizeUpDownToggler()
    {
        m_upAndDownToggler = UnityEngine.Random.value < 0.5f;
    }

    void randomizeEverything()
    {
        randomizeHorizontalDirection();
        randomizePosition();
        randomizeUpDownToggler();
    }

    void randomizeHorizontalDirection()
    {
        m_directionType = UnityEngine.Random.value < 0.5f ? DirectionType.LeftToRight : DirectionType.RightToLeft;
        // The sign of the velocity follows the direction, for example +k_xSpeed for LeftToRight.
        m_xVel = m_directionType == DirectionType.LeftToRight ? k_xSpeed : -k_xSpeed;
    }

    void randomizePosition()
    {
        // Randomize y-position
        Vector3 pos = Camera.main.WorldToViewportPoint( transform.position );
        // Viewport x 0 is the left edge and 1 the right edge. z is kept from the current position,
        // so the ship maps back to world space at the same depth.
        pos.x = m_directionType == DirectionType.LeftToRight ? 0f : 1f;
        pos.y = UnityEngine.Random.Range( k_minimumStartY, k_maximumStartY );
        transform.position = Camera.main.ViewportToWorldPoint( pos );
    }

    void toggleUpDownDecision()
    {
        m_upAndDownToggler = !m_upAndDownToggler;
    }

    void updateMovement()
    {
        // Move Object, check if it's gone off the screen
        transform.localPosition += new Vector3( m_xVel * Time.deltaTime, m_yVel * Time.deltaTime, 0f );
        Vector3 pos = Camera.main.WorldToViewportPoint( transform.position );
        // Only the far edge counts as leaving, so a ship spawned at the entry edge is not removed
        // straight away.
        if ((m_directionType == DirectionType.LeftToRight && pos.x > 1f) || (m_directionType == DirectionType.RightToLeft && pos.x < 0f))
        {
            returnToPool();
            return;
        }

        // Check timers
        if (m_horizontalTimeLeft > 0f)
        {
            m_horizontalTimeLeft -= Time.deltaTime;
            if (m_horizontalTimeLeft < 0f)
            {
                m_horizontalTimeLeft = -1f;
                m_yVel = k_ySpeed * (m_upAndDownToggler ? 1.0f : -1.0f);
                toggleUpDownDecision();
                resetDiagonalTimer();
            }
        }
        else if (m_diagonalTimeLeft > 0f)
        {
            m_diagonalTimeLeft -= Time.deltaTime;
            if (m_diagonalTimeLeft < 0f)
            {
                m_diagonalTimeLeft = -1f;
                m_yVel = 0f;
                resetHorizontalTimer();
            }
        }

        // Deal with wrap around
        Helpers.doVerticalWrapAround( gameObject );
    }


    void updateFiring()
    {
        m_shootTimeRemaining -= Time.deltaTime;
        // The timer restarts at the full interval and any overshoot is dropped, so shots come at
        // least k_timeBetweenShots apart.
        if (m_shootTimeRemaining <= 0f)
        {
            shoot();
            resetFiringTimer();
        }
    }

    void shootAtPlayer( ShipControllerScript player, float accuracy )
    {
        // Spawn bullet 
        ProjectileScript bullet = m_enemyBulletPool.spawn<ProjectileScript>();
        // When spawn yields no bullet, the shot and its sound are both skipped.
        if (bullet)
        {
            AudioManagerScript.Instance.playOneShotPitch( AudioManagerScript.SFX.fire, 0.85f );

            // Aim at a position along the 1st screen y-height
            Vector3 aimRand = player.transform.position - transform.position;
            // Swapping the components and negating one rotates the vector 90°, giving a line
            // perpendicular to the line of fire through the player.
            float tmp = aimRand.x;
            aimRand.x = -aimRand.y;
            aimRand.y = tmp;
            aimRand.Normalize();
            float halfSHeight = Helpers.calcScreenHalfHeightInWorldSpace();
            aimRand *= halfSHeight;
            // The offset is half the screen height, times a random -1..1, times (1 - accuracy). At
            // accuracy 1 it is zero; at 0.5 it is up to a quarter of the screen height to either
            // side.
            aimRand *= UnityEngine.Random.Range( -1f, 1f );
            aimRand *= (1f - accuracy );

            Vector3 p = player.transform.position;
            p.x += aimRand.x;
            p.y += aimRand.y;

            Vector3 bulletDir = p - transform.position;
            bulletDir.Normalize();
            bullet.set( transform.position, bulletDir );
        }
    }

    void shoot()
    {
        ShipControllerScript player = m_gameManager.getPlayer();
        // A dead player is not fired at, but updateFiring still resets the timer.
        if (player.isAlive())
        {
            shootAtPlayer( player, k_accuracy );
        }
    }


}
