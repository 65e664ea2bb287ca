using UnityEngine;

// The player's bullets, from a pool of its own
public class BulletManagerScript : MonoBehaviour
{
	public GameObject bulletPrefab;
	public int k_numBullets = 4;

	Pool m_bulletPool;

	// fires a bullet if one is free
	public bool shoot(Vector3 position, Vector2 direction)
	{
		ProjectileScript bullet = m_bulletPool.spawn<ProjectileScript>();
		if(bullet)
		{
			bullet.set(position, direction);
			return true;
		}
		return false;
	}

	void Awake()
	{
		m_bulletPool = new Pool(bulletPrefab, k_numBullets);
	}
}
