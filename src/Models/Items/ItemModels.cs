/*
 * Builds one ItemModel per item entry of the description node, giving each the shared rnd offset
 * and the init node's entry under the same key. Every item's OnChange is relayed through this
 * collection's OnChange. ChangeRandom re-offsets each item's stored tokens while their visible
 * counts stay the same. Serialize returns the save node keyed like the description node.
 */
using System;
using System.Collections.Generic;
using Assets.Core.Extensions;

namespace Assets.Core.Models.Items
{
  /// <summary>
  /// Every item of the description node, with the player's state from the init node.
  /// </summary>
  public class ItemModels : Dictionary<string, ItemModel>
  {
    public Action OnChange;

    public ItemModels(int rnd, Dictionary<string, object> descrNode, Dictionary<string, object> initNode)
    {
      foreach (var pair in descrNode)
      {
        var item = new ItemModel(rnd, pair.Key, (Dictionary<string, object>)pair.Value, initNode.TryGetNode(pair.Key));
        item.OnChange += CallChange;
        Add(pair.Key, item);
      }
    }

    public void ChangeRandom(int oldAmount, int newAmount)
    {
      foreach (var item in Values)
      {
        item.ChangeRandom(oldAmount, newAmount);
      }
    }

    public Dictionary<string, object> Serialize()
    {
      var node = new Dictionary<string, object>();
      foreach (var pair in this)
      {
        node[pair.Key] = pair.Value.Serialize();
      }
      return node;
    }

    private void CallChange()
    {
      if (OnChange != null)
        OnChange();
    }
  }
}
