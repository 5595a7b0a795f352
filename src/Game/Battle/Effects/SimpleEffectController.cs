/*
 * General-purpose effect view. Init sets an optional animator bool on the target at once, and
 * OnPlay spawns an optional prefab at the target after the delay. When the effect ends it clears
 * the bool and may stop the spawned object's AutoDestruct component.
 */
using Assets.Core.Game.Battle.Players;
using Assets.Core.Manager;
using Assets.Core.Models.Battle;
using Assets.Core.Models.Battle.Effects;
using UnityEngine;

namespace Assets.Core.Game.Battle.Effects
{
    public class SimpleEffectController : EffectController
    {
        public GameObject EffectPrefab;
        [Space]
        public string EffectAnimatinBool;
        [Space]
        public bool AutoDestruct;
        /// <summary>
        /// Protected so that TickEffectController can spawn its tick visuals at the same target.
        /// </summary>
        protected PlayerController TargetController;

        private AutoDestruct _autoDestruct;

        public override void Init(GameManager manager, EffectModelBase effectModel, BattleController battleController)
        {
            base.Init(manager, effectModel, battleController);

            TargetController = BattleController.Players[EffectModel.TargetModel];

            // An empty name skips the animator entirely, both here and on destroy.
            if (!string.IsNullOrEmpty(EffectAnimatinBool))
            {
                TargetController.AnimatorSetBool(EffectAnimatinBool, true);
            }
        }

        protected override void OnPlay()
        {
            // With no prefab there is no spawned object, and _autoDestruct stays null.
            if (EffectPrefab == null)
            {
                return;
            }

            var obj = Instantiate(EffectPrefab, TargetController.CachedTransform.parent);
            _autoDestruct = obj.GetComponent<AutoDestruct>();

            obj.transform.localPosition = Vector3.zero;
            obj.transform.rotation = TargetController.CachedTransform.rotation;
        }

        public override void OnDestroyEffect()
        {
            if (!string.IsNullOrEmpty(EffectAnimatinBool))
            {
                // Clears the bool only when the model reports fewer than two effects with this Id.
                // A count of 1 clears it; a count of 2 leaves it set for the other instance.
                var count = TargetController.PlayerModel.CountEffect(EffectModel.Id);
                if (count < 2)
                {
                    TargetController.AnimatorSetBool(EffectAnimatinBool, false);
                }
            }

            // When AutoDestruct is false, the spawned object is told to stop. When it is true, the
            // object is left to its own AutoDestruct component.
            if (!AutoDestruct && _autoDestruct != null)
            {
                _autoDestruct.Stop();
            }

            base.OnDestroyEffect();
        }
    }
}
