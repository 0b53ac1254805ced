/*
 * Records entity ids in a set; adding an id twice keeps a single entry.
 */
using System.Collections.Generic;

sealed class UniqueIdTracker
{
  HashSet<int> ids=new HashSet<int>();
  public UniqueIdTracker() { }
  public bool Contains(int entityId)
  {
    return ids.Contains(entityId);
  }
  public void Add(int entityId)
  {
    ids.Add(entityId);
  }
}
