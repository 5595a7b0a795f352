/*
 * Holds every ItemView of a description node under its key and picks out the views for one
 * character and slot type.
 */
using System.Collections.Generic;

namespace Assets.Core.Models.Items.Views
{
  public class ItemViews : Dictionary<string, ItemView>
  {
    public ItemViews(Dictionary<string, object> descrNode)
    {
      foreach (var pair in descrNode)
      {
        Add(pair.Key, new ItemView(pair.Key, (Dictionary<string, object>)pair.Value));
      }
    }

    /// <summary>
    /// The items of one character for one slot type, ordered by Order.
    /// </summary>
    public List<ItemView> GetItems(string characterId, string itemType)
    {
      var result = new List<ItemView>();
      foreach (var item in Values)
      {
        if (item.CharacterId == characterId && item.ItemType == itemType)
          result.Add(item);
      }
      // List.Sort is not stable, so items with equal Order may come out in any relative order; no
      // match gives an empty list.
      result.Sort((a, b) => a.Order.CompareTo(b.Order));
      return result;
    }
  }
}
