/*
 * Shows the effects of a healing rain spell. Init keeps the action cast to HealingRainSkillAction
 * and subscribes to its tick event. OnPlay places the spell effect under each living member of the
 * caster's team, and each tick places EffectPrefab under every player that tick reports.
 * OnDestroySkillAction unsubscribes before the base cleanup runs.
 */
using Assets.Core.Manager;
using Assets.Core.Models.Battle;
using Assets.Core.Models.Battle.SkillActions;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Core.Game.Battle.SkillActions
{
    public class HealingRainSkillController : MassSkillCastController
    {
        public GameObject EffectPrefab;

        private HealingRainSkillAction _rainAction;

        public override void Init(GameManager manager, SkillActionBase skillAction, BattleController battleController)
        {
            base.Init(manager, skillAction, battleController);
            // The cast throws InvalidCastException for any other action type.
            _rainAction = (HealingRainSkillAction)SkillAction;
            _rainAction.OnTick += OnTick;
        }

        /// <summary>
        /// Replaces the base OnPlay entirely, so no spell is spawned at the enemy.
        /// </summary>
        protected override void OnPlay()
        {
            if(SpellPrefab == null)
            {
                return;
            }

            foreach (var item in SkillAction.PlayerModel.SelfTeam)
            {
                if (!item.IsDead)
                {
                    // Passing false keeps the prefab's local position relative to the player's
                    // parent.
                    Instantiate(SpellPrefab, BattleController.Players[item].CachedTransform.parent, false);
                }
            }
        }

        protected void OnTick(List<PlayerModel> targets)
        {
            if (EffectPrefab == null)
            {
                return;
            }

            foreach (var item in targets)
            {
                Instantiate(EffectPrefab, BattleController.Players[item].CachedTransform.parent, false);
            }
        }

        public override void OnDestroySkillAction()
        {
            _rainAction.OnTick -= OnTick;
            base.OnDestroySkillAction();
        }
    }
}
