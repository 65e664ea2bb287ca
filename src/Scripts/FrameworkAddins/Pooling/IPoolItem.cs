namespace UnityEngine
{
  // What every pool item offers: the pool calls reset() each time it hands the item out.
  public interface IPoolItem
  {
    void reset();
  }
}
