using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All objects are created up front and no more are ever made. Once every item is active, spawn
/// returns null.
/// </summary>
public class Pool
{
  private List<GameObject> m_activeList;
  private List<GameObject> m_freeList;
  
  public Pool(GameObject prefab, int poolSize) 
  {
    m_activeList = new List<GameObject>(poolSize);
    m_freeList   = new List<GameObject>(poolSize);
    for (int i=0; i<poolSize; i++)
    {
      GameObject newObj = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);

      // Every newly created gameobject in the pool must have a reference to the pool added.
      // This reference can then be used by MonoBehaviourPoolItem.returnToPool() to return the object to said pool.
      var poolItemComponent        = newObj.AddComponent<Pooling.PoolItemComponent>();
      poolItemComponent.myPool     = this;  
      
      // Inactive objects run no Update until they are spawned.
      newObj.SetActive(false);
      m_freeList.Add(newObj);
    }
  }
  
  public void cacheScript<T>()
  {
  }
  
  // Return the current number of active members in the pool
  public int getCount()
  {
    return (m_activeList.Count);
  }
  
  
  /// <summary>
  /// Valid indices are 0..getCount()-1. Despawning shifts the order of later items.
  /// </summary>
  public GameObject getItemAt(int index)
  {
    return (m_activeList[index]);
  }
  
  public T spawn<T>()
  {
    T ret = default(T);
    
    GameObject obj = spawn();
    if (obj)
    {
      ret = obj.GetComponent<T>();
    }
    
    return ret;
  }

  public T spawn<T>(Vector3 pos)
  {   
    T ret = default(T);
    
    GameObject obj = spawn();
    if (obj)
    {        
      obj.transform.localPosition = pos;

      ret = obj.GetComponent<T>();
    }
    
    return ret;
  }

  public T spawn<T>(Transform transform)
  {    
    T ret = default(T);
    
    GameObject obj = spawn();
    if (obj)
    {
      obj.transform.position      = transform.position;
      obj.transform.rotation      = transform.rotation;
      obj.transform.localScale    = transform.localScale;

      ret = obj.GetComponent<T>();
    }
    
    return ret;
  }

  public GameObject spawn()
  {
    GameObject obj = null;
    
    int freeCount = m_freeList.Count;
    if (freeCount > 0)
    {
      // Taking from the end of the free list avoids shifting the list on removal.
      obj = m_freeList[freeCount-1];
      
      // If our item is of either of these, we can safely call reset()
      AbstractMonoBehaviourPoolItem mb = obj.GetComponent<AbstractMonoBehaviourPoolItem>();
      
      // REQUIRED FUNCTION CALL! If this call has been unceremoniously taken out, reinstate it.
      if (mb)
      {
        // reset runs while the object is still inactive, so new state is in place before its first
        // Update.
        mb.reset();
      }
      else
      {
        // Prefabs without a pool item script break into the debugger in debug builds; other builds
        // go on without a reset.
        if (Debug.isDebugBuild) Debug.DebugBreak();
      }
      
      // add to the list of active items, remove from the list of free items
      m_activeList.Add(obj);
      m_freeList.RemoveAt(freeCount-1);
  
      // ready to go; activate our object and then it's up to the caller to set the position and velocity
      obj.SetActive(true);
    }
    else
    {
      // The pool is exhausted, so the spawn<T> overloads return default(T).
      if (Debug.isDebugBuild) Debug.DebugBreak();
    }
    
    return obj;
  }

  public void despawn(GameObject objToReturn)
  {
    if (objToReturn != null)
    {
      objToReturn.SetActive(false);
      // The object is deactivated before this check, so a double despawn still hides it before the
      // assert reports it.
      Helpers.assert(m_freeList.Contains(objToReturn) == false, "BUG: in despawn. Have you despawned this item twice? Check your logic");
      m_freeList.Add(objToReturn);
      m_activeList.Remove(objToReturn);
    }
  }
  
  /// Despawns all active objects
  public void reset()
  {
    // Each despawn removes its object from m_activeList, which is what ends this loop.
    while (m_activeList.Count > 0)
    {
      despawn(m_activeList[m_activeList.Count-1]);
    }
  }
}
