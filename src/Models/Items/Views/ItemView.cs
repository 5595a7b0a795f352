/*
 * Holds the fixed description of an item, built from a config node: text fields, type, owning
 * character id, sort order, skill modifier ids and a collection of per-level views. Player looks
 * items up by id and indexes Levels with the item's current level string to sum stats.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Core.Models.Items.Levels.Views;
using Assets.Core.Extensions;

namespace Assets.Core.Models.Items.Views
{
  public class ItemView
  {
    public string Id { get; private set; }
    public string ItemType { get; private set; }
    public string CharacterId { get; private set; }
    public string Name { get; private set; }
    public string Description { get; private set; }
    /// <summary>
    /// Unlike the other properties, Image has a public setter, so other code can replace it after
    /// loading.
    /// </summary>
    public string Image { get; set; }
    public int Order { get; private set; }
    public ItemLevelViews Levels { get; private set; }
    public List<string> SkillModifers { get; private set; }

    public ItemView(string id, Dictionary<string, object> descrNode)
    {
      Id = id;
      ItemType = descrNode.GetString("item_type");
      CharacterId = descrNode.GetString("character_id");
      Name = descrNode.GetString("name");
      Description = descrNode.GetString("description");
      Image = descrNode.GetString("image");
      Order = descrNode.GetInt("order");
      SkillModifers = descrNode.GetStringList("modifers");
      // Levels is built from the nested "levels" node, one view per level key.
      Levels = new ItemLevelViews(descrNode.GetNode("levels"));
    }
  }
}
