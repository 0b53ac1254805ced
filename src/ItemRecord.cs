/*
 * Value type holding an item id, a tag list and a level, which can only be read from outside. The
 * constructor zeroes every field before calling the private setters because a struct constructor
 * must assign all fields before it calls its own methods.
 */
using System.Collections.Generic;

struct ItemRecord
{
  uint itemId;
  List<string> itemTags;
  uint itemLevel;
  public ItemRecord(uint itemId,List<string> itemTags,uint itemLevel)
  {
    this.itemId=0;
    this.itemTags=null;
    this.itemLevel=0;
    SetItemId(itemId);
    SetItemTags(itemTags);
    SetItemLevel(itemLevel);
  }
  public uint GetItemId()
  {
    return itemId;
  }
  void SetItemId(uint value)
  {
    itemId=value;
  }
  public List<string> GetItemTags()
  {
    return itemTags;
  }
  void SetItemTags(List<string> value)
  {
    itemTags=value;
  }
  public uint GetItemLevel()
  {
    return itemLevel;
  }
  void SetItemLevel(uint value)
  {
    itemLevel=value;
  }
}
