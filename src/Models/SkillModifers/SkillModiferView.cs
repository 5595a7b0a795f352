/*
 * Describes overrides that change a base skill, read from configuration and collected by id in
 * SkillModiferViews. Numeric fields default to -1 when absent, and SkillView.Update treats -1 as
 * "leave unchanged", so only the values a modifier lists replace those of the skill. Update
 * applies the string fields only when they are neither null nor empty.
 */
using System.Collections.Generic;
using Assets.Core.Extensions;

namespace Assets.Core.Models.SkillModifers
{
    public class SkillModiferView
    {

        public string Id
        {
            get;
            private set;
        }

        public string SkillId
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

        public int Chance
        {
            get;
            private set;
        }

        public float Cooldown
        {
            get;
            private set;
        }

        public float Interval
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

        /// <summary>
        /// An empty node leaves every numeric field at -1, which SkillView.Update skips entirely.
        /// </summary>
        public SkillModiferView(string id, Dictionary<string, object> descrNode)
        {
            Id = id;
            SkillId = descrNode.GetString("skill_id");
            Prefab = descrNode.GetString("prefab");
            SkillActionId = descrNode.GetString("skill_action_id");
            EffectId = descrNode.GetString("effect_id");
            // A modifier cannot set a value to -1 itself, because -1 is read as absent.
            Heal = descrNode.GetInt("heal", -1);
            Damage = descrNode.GetInt("damage", -1);
            // Float fields default to -1f so that the exact comparison with -1 in SkillView.Update
            // matches them.
            Cooldown = descrNode.GetFloat("cooldown", -1f);
            Interval = descrNode.GetFloat("interval", -1f);
            Duration = descrNode.GetFloat("duration", -1f);
            EffectDuration = descrNode.GetFloat("effect_duration", -1f);
            DamageModifer = descrNode.GetFloat("damage_modifer", -1f);
            LevelModifer = descrNode.GetFloat("level_modifer", -1f);
            Chance = descrNode.GetInt("chance", -1);
        }
    }

    public class SkillModiferViews : Dictionary<string, SkillModiferView>
    {
        /// <summary>
        /// Each configuration value must be a dictionary; it is cast directly before the modifier
        /// is built.
        /// </summary>
        public SkillModiferViews(Dictionary<string, object> descrNode)
        {
            foreach (var pair in descrNode)
            {
                Add(pair.Key, new SkillModiferView(pair.Key, (Dictionary<string, object>)pair.Value));
            }
        }
    }
}
