/*
 * Keeps the asteroid field for a wave. The pools are looked up by name in Awake and stored by
 * AsteroidType index. Asteroids are placed near the screen edges at the start, and a shot asteroid
 * is replaced by two of the next smaller type. Progress through the wave is a weighted count of
 * the shots still needed, compared with the count saved by waveStart.
 */
using UnityEngine;
using Pooling;

public enum AsteroidType
{
	Large,
	Medium,
	Small,
}

// Spawns the asteroids from their pools, splits them and keeps count of them
public class AsteroidManagerScript : MonoBehaviour
{
	// by AsteroidType
	public string[] k_poolNames = { "AsteroidLargePool", "AsteroidMediumPool", "AsteroidSmallPool" };
	static readonly int[] k_numShotsToClear = { 7, 3, 1 };	// a large one takes 1 shot, its 2 mediums 1 each, their 4 smalls 1 each

	/// <summary>
	/// Indexed by (int)AsteroidType, so the order of k_poolNames must be Large, Medium, Small to
	/// match k_numShotsToClear.
	/// </summary>
	Pool[] m_pools;
	/// <summary>
	/// Set only by waveStart; getPercentFractionAsteroidsRemaining divides by it.
	/// </summary>
	int m_numAsteroidsToShootAtWaveStart;

	/// <summary>
	/// With edgeRatio 0.2, one coordinate lands between 0.8 and 1 of the half-extent on a random
	/// side, and the other coordinate lands anywhere.
	/// </summary>
	public void spawnAsteroidsTowardsScreenEdges(AsteroidType type, int count, float edgeRatio)
	{
		float halfHeight = Helpers.calcScreenHalfHeightInWorldSpace();
		// The camera is orthographic, so the half width is the half height scaled by the aspect,
		// for example 100 * 1.5 = 150 world units.
		float halfWidth = halfHeight * Camera.main.aspect;
		Vector3 centre = Camera.main.transform.position;

		for(int i = 0; i < count; i++)
		{
			// a random place, then one coordinate pushed out into the band within edgeRatio of the edge
			float x = Random.Range(-1.0f, 1.0f);
			float y = Random.Range(-1.0f, 1.0f);
			// The sign is chosen separately from the side, so each of the four edges is equally
			// likely.
			float edge = Random.Range(1.0f - edgeRatio, 1.0f) * (Random.value < 0.5f ? -1.0f : 1.0f);
			if(Random.value < 0.5f)
			{
				x = edge;
			}else
			{
				y = edge;
			}

			// The scaled coordinates are offset from the camera's position, so the spawn follows
			// the camera rather than the world origin.
			spawnAsteroid(type, new Vector3(centre.x + (x * halfWidth), centre.y + (y * halfHeight), 0));
		}
	}

	// large -> 2 medium, medium -> 2 small, small -> gone
	public void splitAsteroid(AsteroidType type, Vector3 position)
	{
		// type + 1 relies on the enum order Large, Medium, Small, so Large gives Medium and Medium
		// gives Small.
		if(type != AsteroidType.Small)
		{
			spawnAsteroid(type + 1, position);
			spawnAsteroid(type + 1, position);
		}
	}

	public void resetAsteroids()
	{
		foreach(Pool pool in m_pools)
		{
			pool.reset();
		}
	}

	public int countTotalActiveAsteroids()
	{
		int count = 0;
		foreach(Pool pool in m_pools)
		{
			// Summed over all three pools, so the total covers every size.
			count += pool.getCount();
		}
		return count;
	}

	/// <summary>
	/// Each live asteroid counts the shots needed to clear it and all its pieces, for example 1
	/// large and 2 small give 7 + 2 = 9.
	/// </summary>
	public int getNumAsteroidsToEffectivelyShoot()
	{
		int count = 0;
		for(int i = 0; i < m_pools.Length; i++)
		{
			count += m_pools[i].getCount() * k_numShotsToClear[i];
		}
		return count;
	}

	public void waveStart()
	{
		// Must be called once the wave's asteroids are spawned, before any call to
		// getPercentFractionAsteroidsRemaining.
		m_numAsteroidsToShootAtWaveStart = getNumAsteroidsToEffectivelyShoot();
	}

	// [0,1]: 1 at the wave's start, 0 when all are cleared
	public float getPercentFractionAsteroidsRemaining()
	{
		// For example, 9 shots left of 18 at the start gives 0.5; the clamp keeps the result at or
		// below 1 if more asteroids appear mid-wave.
		return Mathf.Clamp((float)getNumAsteroidsToEffectivelyShoot() / m_numAsteroidsToShootAtWaveStart, 0.0f, 1.0f);
	}

	public string debugToString()
	{
		string result = "Asteroids L/M/S: " + m_pools[(int)AsteroidType.Large].getCount()
			+ "/" + m_pools[(int)AsteroidType.Medium].getCount()
			+ "/" + m_pools[(int)AsteroidType.Small].getCount();
		result += "\nToShoot: " + getNumAsteroidsToEffectivelyShoot() + " of " + m_numAsteroidsToShootAtWaveStart;
		return result;
	}

	void Awake()
	{
		// Needs the object tagged PoolManager to exist when this Awake runs.
		PoolManagerScript poolManager = GameObject.FindGameObjectWithTag("PoolManager").GetComponent<PoolManagerScript>();
		m_pools = new Pool[k_poolNames.Length];
		for(int i = 0; i < k_poolNames.Length; i++)
		{
			m_pools[i] = poolManager.getPool(k_poolNames[i]);
			// assert only logs, so a missing pool stays null and fails later when it is used.
			Helpers.assert(m_pools[i] != null, "Couldn't find " + k_poolNames[i]);
		}
	}

	void spawnAsteroid(AsteroidType type, Vector3 position)
	{
		m_pools[(int)type].spawn<AsteroidScript>(position);
	}
}
