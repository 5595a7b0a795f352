/*
 * Adds a per-tick visual to the simple effect. Each OnTick from the model spawns TickEffectPrefab
 * at the target, and the handler is detached before base cleanup.
 */
using Assets.Core.Manager;
using Assets.Core.Models.Battle;
using Assets.Core.Models.Battle.Effects;
using UnityEngine;

namespace Assets.Core.Game.Battle.Effects
{
    public class TickEffectController : SimpleEffectController
    {
        [Space]
        public GameObject TickEffectPrefab;

        public override void Init(GameManager manager, EffectModelBase effectModel, BattleController battleController)
        {
            base.Init(manager, effectModel, battleController);

            EffectModel.OnTick += OnTick;
        }

        private void OnTick()
        {
            // With no tick prefab, ticks produce no visual.
            if (TickEffectPrefab == null)
            {
                return;
            }

            var obj = Instantiate(TickEffectPrefab, TargetController.CachedTransform.parent);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.rotation = TargetController.CachedTransform.rotation;
        }

        public override void OnDestroyEffect()
        {
            // Detached before base destroys the object, so no tick spawns after the effect ends.
            EffectModel.OnTick -= OnTick;
            base.OnDestroyEffect();
        }
    }
}
