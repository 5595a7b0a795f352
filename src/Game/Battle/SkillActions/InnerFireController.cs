/*
 * Adds two effects when the inner fire action ends: a damage effect at the enemy and a heal effect
 * at the player named as the action's heal target. Both spawn only when an enemy controller exists
 * and the action has a heal target. The base cleanup runs in every case.
 */
using Assets.Core.Manager;
using Assets.Core.Models.Battle.SkillActions;
using UnityEngine;

namespace Assets.Core.Game.Battle.SkillActions
{
    public class InnerFireController : SimpleCastController
    {
        public GameObject DamageEffectPrefab;
        public GameObject HealEffectPrefab;

        private InnerFireSkillAction _innerFireAction;

        public override void Init(GameManager manager, SkillActionBase skillAction, BattleController battleController)
        {
            base.Init(manager, skillAction, battleController);
            // The cast throws InvalidCastException for any other action type.
            _innerFireAction = (InnerFireSkillAction)SkillAction;
        }

        public override void OnDestroySkillAction()
        {
            if (EnemyController != null && _innerFireAction.HealTarget != null)
            {
                Instantiate(DamageEffectPrefab, EnemyController.CachedTransform.parent, false);
                var playerController = BattleController.Players[_innerFireAction.HealTarget];
                Instantiate(HealEffectPrefab, playerController.CachedTransform.parent, false);
            }

            base.OnDestroySkillAction();
        }
    }
}
