using UnityEngine;
using System;
using System.Collections.Generic;

namespace Pooling
{
  // A component used to flag a gameobject in the pool, to alert the despawn function that it can return this object to the pool.
  internal class PoolItemComponent : MonoBehaviour
  {
    /// <summary>
    /// Set by Pool when the object is created; returnToPool relies on it.
    /// </summary>
    public Pool myPool;
  }

  [System.Serializable]
  public class PrefabPoolDef
  {
    public string name;
    public GameObject prefab;
    public int amount;
  }
  
  public class PoolManagerScript : MonoBehaviour 
  {
    public List<Pooling.PrefabPoolDef> poolDefinitions;
  
    private List<Pool> m_pools; // each prefab has it's own pool
    
    /// <summary>
    /// Every pool is built in Awake, so other scripts can call getPool from Start onward.
    /// </summary>
    void Awake()
    {
      m_pools = new List<Pool>();
      for (int i=0; i<poolDefinitions.Count; i++)
      {
        // All amount copies of the prefab are instantiated here.
        m_pools.Add( new Pool(poolDefinitions[i].prefab, poolDefinitions[i].amount) );
      }
    }
    
    public Pool getPool(string poolName)
    {
      Pool thePool = null;
      for (int i=0; i<m_pools.Count; i++)
      {
        // Index i matches both lists because they are built in the same order. The first matching
        // name wins, and an unknown name gives null.
        if (poolDefinitions[i].name == poolName)
        {
          thePool = m_pools[i];
          break;
        }
      }
      return (thePool);
    }
    
    public void resetPool(string poolName)
    {
      Pool thePool = getPool(poolName);
      if (thePool != null)
      {
        thePool.reset();
      }
    }

    void Update()
    {
    }
  }
}
