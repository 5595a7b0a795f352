/*
 * Holds the fixed health, attack and speed bonuses of one item level, filled once from a
 * description node. Player adds Health and Attack for each equipped item.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Core.Extensions;

namespace Assets.Core.Models.Items.Levels.Views
{
  public class ItemLevelView
  {

    public int Health { get; private set; }
    public int Attack { get; private set; }
    public int Speed { get; private set; }
    public string Id { get; private set; }

    public ItemLevelView(string id, Dictionary<string, object> descrNode)
    {
      Id = id;
      Health = descrNode.GetInt("health");
      Attack = descrNode.GetInt("attack");
      Speed = descrNode.GetInt("speed");
    }
  }
}
