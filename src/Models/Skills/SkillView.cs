/*
 * Holds a skill's configured values and computes its level-scaled damage and heal. The first
 * constructor reads a configuration node, with "auto_attack" as the default action and "cast" as
 * the default requirement. The copy constructor duplicates every value, so a copy can be changed
 * by Update or SetSkillActionId without affecting the original. Update overlays a
 * SkillModiferView, replacing only the fields the modifier sets. GetDamage and GetHeal scale the
 * base values linearly by level, and SkillViews collects skills by configuration key.
 */
using System.Collections.Generic;
using Assets.Core.Extensions;
using Assets.Core.Models.SkillModifers;

namespace Assets.Core.Models.Skills
{
    public class SkillView
    {
        public string Id
        {
            get;
            private set;
        }

        public string Icon
        {
            get;
            private set;
        }

        public string CancelIcon
        {
            get;
            private set;
        }

        public string Prefab
        {
            get;
            private set;
        }

        public string SkillActionId
        {
            get;
            private set;
        }

        public string EffectId
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public string Description
        {
            get;
            private set;
        }

        public int Heal
        {
            get;
            private set;
        }

        public int Damage
        {
            get;
            private set;
        }

        public int Order
        {
            get;
            private set;
        }

        public float Cooldown
        {
            get;
            private set;
        }

        public float DamageModifer
        {
            get;
            private set;
        }

        public float LevelModifer
        {
            get;
            private set;
        }

        public float Duration
        {
            get;
            private set;
        }

        public float EffectDuration
        {
            get;
            private set;
        }

        public float Interval
        {
            get;
            private set;
        }

        public bool CanCancel
        {
            get;
            private set;
        }

        public string Requirement
        {
            get;
            private set;
        }

        public int LevelRequirement
        {
            get;
            private set;
        }

        public int Chance
        {
            get;
            private set;
        }

        public string SkillSound
        {
            get;
            private set;
        }

        public SkillView(string id, Dictionary<string, object> descrNode)
        {
            Id = id;
            Icon = descrNode.GetString("icon");
            CancelIcon = descrNode.GetString("cancel_icon");
            Prefab = descrNode.GetString("prefab");
            Cooldown = descrNode.GetFloat("cooldown");
            Heal = descrNode.GetInt("heal");
            Damage = descrNode.GetInt("damage");
            DamageModifer = descrNode.GetFloat("damage_modifer");
            LevelModifer = descrNode.GetFloat("level_modifer");
            Duration = descrNode.GetFloat("duration");
            EffectDuration = descrNode.GetFloat("effect_duration");
            Interval = descrNode.GetFloat("interval");
            Order = descrNode.GetInt("order");
            SkillActionId = descrNode.GetString("skill_action_id", "auto_attack");
            EffectId = descrNode.GetString("effect_id");
            Name = descrNode.GetString("name");
            Description = descrNode.GetString("description");
            CanCancel = descrNode.GetBool("can_cancel");
            Requirement = descrNode.GetString("requirement", "cast");
            LevelRequirement = descrNode.GetInt("level_requirement");
            Chance = descrNode.GetInt("chance");
            SkillSound = descrNode.GetString("skill_sound");
        }

        /// <summary>
        /// Copies all twenty-two properties. Any property added to the class must also be added
        /// here, or copies will not carry it.
        /// </summary>
        public SkillView(SkillView skill)
        {
            Id = skill.Id;
            Icon = skill.Icon;
            CancelIcon = skill.CancelIcon;
            Prefab = skill.Prefab;
            Cooldown = skill.Cooldown;
            Heal = skill.Heal;
            Damage = skill.Damage;
            DamageModifer = skill.DamageModifer;
            LevelModifer = skill.LevelModifer;
            Duration = skill.Duration;
            EffectDuration = skill.EffectDuration;
            Interval = skill.Interval;
            Order = skill.Order;
            SkillActionId = skill.SkillActionId;
            Name = skill.Name;
            EffectId = skill.EffectId;
            Description = skill.Description;
            CanCancel = skill.CanCancel;
            Requirement = skill.Requirement;
            LevelRequirement = skill.LevelRequirement;
            Chance = skill.Chance;
            SkillSound = skill.SkillSound;
        }

        /// <summary>
        /// Changes this instance in place, so on a SkillView held in several places the change is
        /// seen everywhere. Icon, CancelIcon, Name, Description, Order, CanCancel, Requirement,
        /// LevelRequirement and SkillSound are never changed by a modifier.
        /// </summary>
        public void Update(SkillModiferView modifer)
        {
            if (!string.IsNullOrEmpty(modifer.Prefab)) Prefab = modifer.Prefab;
            if (!string.IsNullOrEmpty(modifer.SkillActionId)) SkillActionId = modifer.SkillActionId;
            if (!string.IsNullOrEmpty(modifer.EffectId)) EffectId = modifer.EffectId;
            if (modifer.Heal != -1) Heal = modifer.Heal;
            if (modifer.Damage != -1) Damage = modifer.Damage;
            // Float fields are compared with -1 exactly, which matches the -1f default a modifier
            // gets for absent keys.
            if (modifer.Cooldown != -1) Cooldown = modifer.Cooldown;
            if (modifer.Duration != -1) Duration = modifer.Duration;
            if (modifer.Interval != -1) Interval = modifer.Interval;
            if (modifer.EffectDuration != -1) EffectDuration = modifer.EffectDuration;
            if (modifer.DamageModifer != -1) DamageModifer = modifer.DamageModifer;
            if (modifer.LevelModifer != -1) LevelModifer = modifer.LevelModifer;
            if (modifer.Chance != -1) Chance = modifer.Chance;
        }

        public void SetSkillActionId(string skillActionId)
        {
            SkillActionId = skillActionId;
        }

        /// <summary>
        /// The level is a decimal string. Level "1" gives the base value, and each level above it
        /// adds Damage times LevelModifer. For example, Damage 20, LevelModifer 0.25 and level "3"
        /// give 20 + 20*2*0.25 = 30. The cast truncates, so 26.6 becomes 26, and a non-numeric
        /// level makes Convert.ToInt32 throw.
        /// </summary>
        public int GetDamage(string level)
        {
            var lvl = System.Convert.ToInt32(level) - 1;
            return (int)(Damage + Damage * lvl * LevelModifer);
        }

        /// <summary>
        /// Same formula applied to Heal; for example, Heal 40, LevelModifer 0.1 and level "2" give
        /// 44.
        /// </summary>
        public int GetHeal(string level)
        {
            var lvl = System.Convert.ToInt32(level) - 1;
            return (int)(Heal + Heal * lvl * LevelModifer);
        }
    }

    public class SkillViews : Dictionary<string, SkillView>
    {
        /// <summary>
        /// Each configuration value must be a dictionary; it is cast directly before the SkillView
        /// is built.
        /// </summary>
        public SkillViews(Dictionary<string, object> descrNode)
        {
            foreach (var pair in descrNode)
            {
                Add(pair.Key, new SkillView(pair.Key, (Dictionary<string, object>)pair.Value));
            }
        }
    }
}
