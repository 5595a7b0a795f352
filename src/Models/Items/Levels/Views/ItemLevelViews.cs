using System.Collections.Generic;

namespace Assets.Core.Models.Items.Levels.Views
{
  /// <summary>
  /// An item's level bonuses keyed by level id ("0", "1", ...).
  /// </summary>
  public class ItemLevelViews : Dictionary<string, ItemLevelView>
  {
    public ItemLevelViews(Dictionary<string, object> descrNode)
    {
      foreach (var pair in descrNode)
      {
        Add(pair.Key, new ItemLevelView(pair.Key, (Dictionary<string, object>)pair.Value));
      }
    }
  }
}
