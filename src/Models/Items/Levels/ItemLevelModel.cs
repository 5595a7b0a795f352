/*
 * Reads one item level's id and price from the description node. Serialize returns a new empty
 * dictionary, so a level adds nothing to the saved state.
 */
using Assets.Core.Extensions;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Core.Models.Items.Levels
{
  public class ItemLevelModel
  {
    public string Id { get; private set; }

    public int PriceAmount { get; private set; }

    public ItemLevelModel(string id, Dictionary<string, object> descrNode,
      Dictionary<string, object> initNode)
    {
      Id = id;

      PriceAmount = descrNode.GetInt("price_amount");
    }

    public Dictionary<string, object> Serialize()
    {
      return new Dictionary<string, object>();
    }

  }
}
