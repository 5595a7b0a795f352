/*
 * Holds the fixed description of one effect, read once from a config dictionary, and scales its
 * damage and heal by a level number. The constructor copies each field from the node through the
 * extension getters. GetDamage and GetHeal then grow the base value linearly with the level.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Assets.Core.Extensions;

namespace Assets.Core.Models.Effects
{
  public class EffectView
  {

    public string Id { get; private set; }
    public string Type { get; private set; }
    public string Icon { get; private set; }
    
    public string Prefab { get; private set; }
    public float Duration { get; private set; }

    public float AttackModifer { get; private set; }
    public float AttackSpeedModifer { get; private set; }
    public float HealModifer { get; private set; }
    public float DefenceModifer { get; private set; }
    public float Interval { get; private set; }
    public float Heal { get; private set; }
    public float Damage { get; private set; }
    public float LevelModifer { get; private set; }
    public int Chance { get; private set; }

    /// <summary>
    /// Id comes from the caller, usually the key the node was stored under, and is not read from
    /// the node itself.
    /// </summary>
    public EffectView(string id, Dictionary<string, object> descrNode)
    {
      Id = id;

      Type = descrNode.GetString("type");
      Icon = descrNode.GetString("icon");
      Prefab = descrNode.GetString("prefab");
      Duration = descrNode.GetFloat("duration");
      AttackModifer = descrNode.GetFloat("attack_modifer");
      AttackSpeedModifer = descrNode.GetFloat("attack_speed_modifer");
      HealModifer = descrNode.GetFloat("heal_modifer");
      DefenceModifer = descrNode.GetFloat("defence_modifer");
      Interval = descrNode.GetFloat("interval");
      Heal = descrNode.GetFloat("heal");
      Damage = descrNode.GetFloat("damage");
      LevelModifer = descrNode.GetFloat("level_modifer");
      Chance = descrNode.GetInt("chance");

    }

    /// <summary>
    /// The level is a numeric string, and level 1 gives the base Damage. Each further level adds
    /// Damage times LevelModifer. For example, Damage 10, LevelModifer 0.5 and level "3" give index
    /// 2 and 10 + 10*2*0.5 = 20. The int cast truncates toward zero, and a non-numeric string makes
    /// Convert.ToInt32 throw.
    /// </summary>
    public int GetDamage(string level){
      int level_index = Convert.ToInt32(level) - 1;
      return (int)(Damage + Damage * level_index * LevelModifer);
    }

    /// <summary>
    /// Same linear formula as GetDamage, applied to Heal.
    /// </summary>
    public int GetHeal(string level){
      int level_index = Convert.ToInt32(level) - 1;
      return (int)(Heal + Heal * level_index * LevelModifer);
    }
  }
}
