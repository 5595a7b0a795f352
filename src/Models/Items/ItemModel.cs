using System;
using System.Collections.Generic;
using Assets.Core.Extensions;
using Assets.Core.Models.Items.Levels;

namespace Assets.Core.Models.Items
{
  /// <summary>
  /// A player's item: its level and its tokens, stored offset by _rnd like RecoveryResource.
  /// </summary>
  public class ItemModel
  {
    public Action OnChange;
    public Action<string, string> OnUpgrade;

    private int _tokensSave;
    private int _rnd;

    public string Id { get; private set; }
    public string CurrentLevel { get; private set; }
    public string RewardType { get; private set; }
    public bool IsNew { get; set; }
    public bool IsChange { get; set; }
    public Dictionary<string, ItemLevelModel> ItemLevels { get; private set; }

    public int CurrentTokens
    {
      get { return _tokensSave + _rnd; }
      private set { _tokensSave = value - _rnd; }
    }

    /// <summary>
    /// The level after the current one; at the top level it is the current level.
    /// </summary>
    public string NextLevel
    {
      get
      {
        var next = (Convert.ToInt32(CurrentLevel) + 1).ToString();
        return ItemLevels.ContainsKey(next) ? next : CurrentLevel;
      }
    }

    public ItemLevelModel ItemNextLevel
    {
      get { return ItemLevels[NextLevel]; }
    }

    public ItemModel(int rnd, string id, Dictionary<string, object> descrNode,
      Dictionary<string, object> initNode)
    {
      _rnd = rnd;
      Id = id;
      RewardType = descrNode.GetString("reward_type");

      ItemLevels = new Dictionary<string, ItemLevelModel>();
      foreach (var pair in descrNode.GetNode("levels"))
      {
        ItemLevels[pair.Key] = new ItemLevelModel(pair.Key, (Dictionary<string, object>)pair.Value, null);
      }

      CurrentLevel = initNode.GetString("level", "0");
      _tokensSave = initNode.GetInt("tokens");
      IsNew = initNode.GetBool("is_new");
      IsChange = initNode.GetBool("is_change");
    }

    public bool CheckUpgrade()
    {
      return NextLevel != CurrentLevel && CurrentTokens >= ItemNextLevel.PriceAmount;
    }

    /// <summary>
    /// Pays the next level's price in tokens and moves to that level.
    /// </summary>
    public void Upgrade()
    {
      var oldLevel = CurrentLevel;
      CurrentTokens -= ItemNextLevel.PriceAmount;
      CurrentLevel = NextLevel;
      IsNew = false;
      IsChange = false;
      if (OnUpgrade != null)
        OnUpgrade(oldLevel, CurrentLevel);
      CallChange();
    }

    /// <summary>
    /// The first tokens of a locked item mark it new; tokens enough for the next level mark it
    /// changed.
    /// </summary>
    public void AddToken(int amount)
    {
      if (CurrentLevel.IsZero() && CurrentTokens == 0 && amount > 0)
        IsNew = true;
      CurrentTokens += amount;
      if (CheckUpgrade())
        IsChange = true;
      CallChange();
    }

    public void ChangeRandom(int oldAmount, int newAmount)
    {
      var tokens = CurrentTokens;
      _rnd = newAmount;
      CurrentTokens = tokens;
    }

    public Dictionary<string, object> Serialize()
    {
      var node = new Dictionary<string, object>();
      node["level"] = CurrentLevel;
      // The masked value is saved, like RecoveryResource does.
      node["tokens"] = _tokensSave;
      node["is_new"] = IsNew;
      node["is_change"] = IsChange;
      return node;
    }

    private void CallChange()
    {
      if (OnChange != null)
        OnChange();
    }
  }
}
