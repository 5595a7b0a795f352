/*
 * Heals through the inherited heal hook, then sometimes heals the same target again.
 */
using Assets.Core.Models.Skills;
using UnityEngine;

namespace Assets.Core.Models.Battle.SkillActions
{
    public class HealModSkillAction : HealSkillAction
    {
        protected override void OnHeal(int index)
        {
            base.OnHeal(index);

            // Random.Range on ints excludes 100, so with Chance 25 the values 0 to 24 pass, a 25
            // percent chance of the second heal.
            if (Random.Range(0, 100) < SkillView.Chance)
            {
                this.Targets[index].Heal(this.Heal, this.PlayerModel);
            }
        }
    }
}
