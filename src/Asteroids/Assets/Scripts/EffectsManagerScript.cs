using UnityEngine;
using Pooling;

public class EffectsManagerScript : MonoBehaviour
{
    GameManagerScript m_gameManager;
    public void spawnExplosionFragments( Vector3 pos )
    {
        // Ten fragments per explosion, all at pos. Start must have run first to set m_gameManager.
        for (int i=0; i< 10; ++i)
        {
            m_gameManager.ExplosionFragmentsPool.spawn<ProjectileScript>( pos );
        }
    }


	// Use this for initialization
	void Start()
	{
        m_gameManager = GameObject.FindGameObjectWithTag( "GameManager").GetComponent<GameManagerScript>();
	}
	
	// Update is called once per frame
	void Update()
	{
	}

}
