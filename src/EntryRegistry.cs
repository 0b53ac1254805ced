/*
 * Tracks registered entity ids in a set and sector paths in a dictionary. Unregister removes both
 * keys. GetIds and GetFlags return the live collections themselves.
 */
using System.Collections.Generic;

sealed class EntryRegistry
{
  HashSet<int> ids=new HashSet<int>();
  Dictionary<string,bool> flags=new Dictionary<string,bool>();
  public EntryRegistry() { }
  public void Register(int entityId,string sectorPath)
  {
    ids.Add(entityId);
    // Registering a path again resets its flag to false instead of throwing.
    flags[sectorPath]=false;
  }
  public void Unregister(int entityId,string sectorPath)
  {
    ids.Remove(entityId);
    flags.Remove(sectorPath);
  }
  public bool Contains(int entityId)
  {
    return ids.Contains(entityId);
  }
  public ICollection<int> GetIds()
  {
    return ids;
  }
  public Dictionary<string,bool> GetFlags()
  {
    return flags;
  }
}
