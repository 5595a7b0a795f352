/*
 * Holds the player's state: energy, PvP rating, win and loss counts, name, items, characters,
 * exception items and rewards, built from reference data plus a saved init node. Each mutating
 * method ends in Save, which only raises OnChangePlayer; Serialize produces the node the
 * constructor reads back. The PvP rating and the energy amount are stored minus a shared random
 * offset _rnd, and ChangeRandom re-bases them together. A battle starts with PayEnergy and ends
 * with BattleAward or ResetBattleStarted. GetHealth and GetAttack add item stats to a character's
 * level stats.
 */
using System;
using System.Collections.Generic;
using Assets.Core.Extensions;
using Assets.Core.Manager;
using Assets.Core.Models.Characters;
using Assets.Core.Models.Items;
using Assets.Core.Models.Reward;
using Assets.Core.Models.Characters.Levels;
using Assets.Core.Models.Items.Levels;
using Assets.Core.Models.Resources;
using UnityEngine;

namespace Assets.Core.Models
{
  public class Player
  {
    public const string _defaultName = "Hero";
    public Action OnChangePlayer;
    public Action<int, int> OnPvPRatingChanged;
    public Action<string> OnSetPlayerName;
    public Action<CharacterModel> OnSetCurrentCharacter;
    protected References _references;

    private long _timeNow;
    private int _PvPRating;
    private int _rnd;
    public long TimeNow { get
      {
        return _timeNow;
      }
    }
    public RecoveryResource Energy { get; private set; }
    /// <summary>
    /// The field holds the rating minus _rnd and the getter adds it back. For example, with _rnd 7
    /// a rating of 100 is stored as 93.
    /// </summary>
    public int PvPRating
    {
      get { return _PvPRating + _rnd; }
      private set { _PvPRating = value - _rnd; }
    }
    public int WinCount { get; private set; }
    public int LooseCount { get; private set; }
    public string Name { get; private set; }
    public bool IsBattleStarted { get; private set; }
    public bool IsNameChanged { get; private set; }
    public ItemModels Items { get; protected set; }
    public CharacterModels Characters { get; private set; }
    public CharacterModel CurrentCharacter { get; protected set; }
    public ExceptionItems ExceptionItems { get; private set; }
    public Rewards Rewards { get; private set; }

    /// <summary>
    /// _rnd is set first because the rating and the sub-models use it, and Characters must exist
    /// before SetCurrentCharacter. The Save that runs at the end raises nothing, because no handler
    /// can be attached to OnChangePlayer yet.
    /// </summary>
    public Player(int rnd, References references, Dictionary<string, object> initNode)
    {
      _rnd = rnd;
      _references = references;

      var energyDescrNode = _references.GetNode("resources");
      Energy = new RecoveryResource(_rnd, "energy", energyDescrNode.GetNode("energy"),
        initNode.TryGetNode("energy"));

      _PvPRating = initNode.GetInt("pvp_rating");
      WinCount = initNode.GetInt("win_count");
      LooseCount = initNode.GetInt("loose_count");
      // With no saved name, the fallback given to GetString is "Hero" plus a random number from
      // 10000 to 99998, since the int Random.Range excludes its maximum.
      Name = initNode.GetString("name", _defaultName + UnityEngine.Random.Range(10000, 99999));
      IsBattleStarted = initNode.GetBool("is_battle_started");
      IsNameChanged = initNode.GetBool("is_name_changed");

      Items = new ItemModels(_rnd, _references.GetNode("items"), initNode.TryGetNode("items"));
      Items.OnChange += OnChangeItems;

      Characters = new CharacterModels(_rnd, _references.GetNode("characters"), initNode.TryGetNode("characters"));
      Characters.OnChange += OnChangeCharacters;

      ExceptionItems = new ExceptionItems(_references.GetNode("exception_items"), initNode.TryGetNode("exception_items"));
      Rewards = new Rewards(_references.GetNode("rewards"));

      SetCurrentCharacter(initNode.GetString("current_character"));
    }

    public Player()
    {
    }

    /// <summary>
    /// The rating is read with the old offset, the offset is swapped, and the rating is written
    /// back, so the visible value stays the same while the stored field shifts. For example, rating
    /// 100 with old offset 7 is stored as 93; with new offset 20 it becomes 80.
    /// </summary>
    public void ChangeRandom(int oldAmount, int newAmount)
    {
      var rating = PvPRating;
      _rnd = newAmount;
      PvPRating = rating;

      Energy.ChangeRandom(oldAmount, newAmount);
      Items.ChangeRandom(oldAmount, newAmount);
      Characters.ChangeRandom(oldAmount, newAmount);
    }

    private void OnChangeCharacters()
    {
      Save();
    }
    private void OnChangeItems()
    {
      Save();
    }
    /// <summary>
    /// This applies a 10-point penalty and clears the battle flag. OnChangePlayer fires twice, once
    /// inside SetPvPRating and once here.
    /// </summary>
    public void ResetBattleStarted()
    {
      SetPvPRating(-10);
      IsBattleStarted = false;
      Save();
    }

    public void UpdateTime(long ts)
    {
       _timeNow = ts;
      Energy.UpdateAmount(_timeNow);
    }

    /// <summary>
    /// AddAmount clamps at zero, so paying more energy than is held empties it without an error.
    /// The call also marks a battle as started.
    /// </summary>
    public void PayEnergy(int amount)
    {
      Energy.AddAmount(-amount);
      IsBattleStarted = true;
      Save();
    }

    /// <summary>
    /// The counters and rating change before the reward is computed, so Award sees the updated
    /// player. A win adds 10 and a loss removes 5, and Save fires twice.
    /// </summary>
    public RewardResult BattleAward(bool isWin)
    {
      RewardResult result;
      if (isWin)
      {
        WinCount++;
        SetPvPRating(10);
        result = Rewards.WinReward.Award(this);
      }
      else
      {
        LooseCount++;
        SetPvPRating(-5);
        result = Rewards.LooseReward.Award(this);
      }
      IsBattleStarted = false;
      Save();
      return result;
    }

    public void Save()
    {
      if (OnChangePlayer != null)
        OnChangePlayer();
    }

    /// <summary>
    /// The rating is floored at zero, and the event gets the old and new real values. For example,
    /// rating 3 with amount -5 becomes 0 and raises (3, 0).
    /// </summary>
    public void SetPvPRating(int amount)
    {
      int previousPvPRating = PvPRating;
      PvPRating = Mathf.Max(PvPRating + amount, 0);
      if (OnPvPRatingChanged != null)
        OnPvPRatingChanged(previousPvPRating, PvPRating);
      Save();
    }

    public void SetPlayerName(string name)
    {
      Name = name;
      IsNameChanged = true;
      if (OnSetPlayerName != null)
        OnSetPlayerName(name);
      Save();
    }

    /// <summary>
    /// An empty id or the id already selected returns early with no event and no Save. A saved
    /// empty string therefore leaves CurrentCharacter null on load.
    /// </summary>
    public void SetCurrentCharacter(string id)
    {
      if (string.IsNullOrEmpty(id) ||
          CurrentCharacter != null && CurrentCharacter.Id == id)
        return;
      CurrentCharacter = Characters[id];
      if (OnSetCurrentCharacter != null)
        OnSetCurrentCharacter(CurrentCharacter);
      Save();
    }

    public Dictionary<string, object> Serialize()
    {
      var node = new Dictionary<string, object>();
      node["energy"] = Energy;
      // The offset field is written, not PvPRating, matching how the constructor reads
      // "pvp_rating" straight into _PvPRating.
      node["pvp_rating"] = _PvPRating;
      node["win_count"] = WinCount;
      node["loose_count"] = LooseCount;
      node["name"] = Name;
      node["items"] = Items.Serialize();
      node["characters"] = Characters.Serialize();
      node["energy"] = Energy.Serialize();
      node["current_character"] = CurrentCharacter == null ? string.Empty : CurrentCharacter.Id;
      node["exception_items"] = ExceptionItems.Serialize();
      node["is_battle_started"] = IsBattleStarted;
      node["is_name_changed"] = IsNameChanged;

      return node;
    }


    /// <summary>
    /// The base value comes from the character's view at its current level. Each slot with a
    /// non-empty item id then adds that item's level health. For example, base 100 with items
    /// giving 20 and 15 returns 135.
    /// </summary>
    public int GetHealth(string characterId)
    {
      var character = Characters[characterId];
      var level = character.CurrentLevel;
      var viewCharacter = _references.CharacterViews[characterId].Levels[level];
      int health = viewCharacter.Health;

      foreach (var s in character.Slots)
      {
        if (!string.IsNullOrEmpty(s.Value))
        {
          var item = Items[s.Value];
          string lvl = item.CurrentLevel;
          var viewItem = _references.ItemViews[s.Value].Levels[lvl];
          health += viewItem.Health;
        }
      }
      return health;
    }

    /// <summary>
    /// Same summation as GetHealth, but over Attack.
    /// </summary>
    public int GetAttack(string characterId)
    {
      var character = Characters[characterId];
      var level = character.CurrentLevel;
      var viewCharacter = _references.CharacterViews[characterId].Levels[level];
      int attack = viewCharacter.Attack;

      foreach (var s in character.Slots)
      {
        if (!string.IsNullOrEmpty(s.Value))
        {
          var item = Items[s.Value];
          string lvl = item.CurrentLevel;
          var viewItem = _references.ItemViews[s.Value].Levels[lvl];
          attack += viewItem.Attack;
        }
      }
      return attack;
    }
  }
}
