/*
 * Swaps the target's body and weapon materials for the configured ones once the delay passes, and
 * restores them when the effect ends.
 */
using Assets.Core.Game.Battle.Players;
using Assets.Core.Manager;
using Assets.Core.Models.Battle;
using Assets.Core.Models.Battle.Effects;
using UnityEngine;

namespace Assets.Core.Game.Battle.Effects
{
    public class InvisibilityEffectController : EffectController
    {
        [Space]
        public Material NewMaterial;
        public Material NewWeaponMaterial;

        private PlayerController _targetController;

        public override void Init(GameManager manager, EffectModelBase effectModel, BattleController battleController)
        {
            base.Init(manager, effectModel, battleController);

            _targetController = BattleController.Players[EffectModel.TargetModel];
        }

        protected override void OnPlay()
        {
            if (_targetController == null) { return; }

            _targetController.SetMorfMaterials(NewMaterial, NewWeaponMaterial);
        }

        public override void OnDestroyEffect()
        {
            // ResetMaterials runs even if OnPlay never swapped the materials, for example when the
            // effect ends within Delay.
            if (_targetController != null)
            {
                _targetController.ResetMaterials();
            }

            base.OnDestroyEffect();
        }
    }
}
