using UnityEngine;
using Pooling;

namespace UnityEngine
{  
  // A wrapper for MonoBehaviour that holds the boilerplate code for a pool item.
  /// It is expected that poolable MonoBehaviours will derive from MonoBehaviourPoolItem
  /// instead of directly from MonoBehaviour or AbstractMonoBehaviourPoolItem
  public class MonoBehaviourPoolItem : AbstractMonoBehaviourPoolItem
  {
    /// <summary>
    /// Pool.spawn calls this on every reuse, before the object is activated. Derived items override
    /// it to reinitialise their state.
    /// </summary>
    public override void reset()
    {
    }
    
    /// <summary>
    /// Only objects made by Pool carry PoolItemComponent; for anything else the assert fires.
    /// Afterwards the object is inactive and is back in the free list.
    /// </summary>
    public void returnToPool()
    {
      // every pool item has a PoolItemComponent component attached to it; this stores a reference to the Pool
      // this, in turn, allows us to make the call directly to the pool.
      PoolItemComponent poolItemComponent = gameObject.GetComponent<PoolItemComponent>();
      global::Helpers.assert(poolItemComponent != null, "returnToPool() called on MonoBehaviourPoolItem that didn't have a pool!");
      poolItemComponent.myPool.despawn(gameObject);
    }
  }
}
