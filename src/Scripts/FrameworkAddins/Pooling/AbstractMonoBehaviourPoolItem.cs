using UnityEngine;

namespace UnityEngine
{
  // The very base of a pool item. The intent is to leave this class as simple as possible.
  // Do not clutter it with contextual stuff.
  public abstract class AbstractMonoBehaviourPoolItem : MonoBehaviour, IPoolItem
  {
    // required by the interface
    public abstract void reset();
  }
}
