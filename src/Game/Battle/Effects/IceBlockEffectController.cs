/*
 * Freezes a target in an ice block. Init resets the target's rotation, plays the stand animation
 * and sets the Extra1On trigger at once. OnPlay spawns the rock prefab at the target after the
 * delay. When the effect ends, the rock is disposed and Extra1Off is set.
 */
using Assets.Core.Game.Battle.Players;
using Assets.Core.Manager;
using Assets.Core.Models.Battle;
using Assets.Core.Models.Battle.Effects;
using UnityEngine;

namespace Assets.Core.Game.Battle.Effects
{
    public class IceBlockEffectController : EffectController
    {
        public GameObject EffectPrefab;

        private PlayerController _targetController;

        private Any.IceRockController _iceRockController;

        public override void Init(GameManager manager, EffectModelBase effectModel, BattleController battleController)
        {
            base.Init(manager, effectModel, battleController);

            // The target must already be in BattleController.Players, or this lookup throws.
            _targetController =BattleController.Players[EffectModel.TargetModel];
            _targetController.CachedTransform.localRotation = Quaternion.identity;
            _targetController.GetCustomCharacterController().Animator.Play("stand");
            _targetController.GetCustomCharacterController().Animator.SetTrigger("Extra1On");
        }

        protected override void OnPlay()
        {
            // Spawned under the target's parent at local origin with the target's rotation, so it
            // sits where the target stands.
            var obj = Instantiate(EffectPrefab, _targetController.CachedTransform.parent);
            _iceRockController = obj.GetComponent<Any.IceRockController>();
            _iceRockController.UpdateCachedFields();

            _iceRockController.CachedTransform.localPosition = Vector3.zero;
            _iceRockController.CachedTransform.rotation = _targetController.CachedTransform.rotation;
        }

        public override void OnDestroyEffect()
        {
            // The rock is still null when the effect ends before OnPlay ran.
            if (_iceRockController != null)
            {
                _iceRockController.Dispose();
            }
            if(_targetController != null)
            {
                _targetController.GetCustomCharacterController().Animator.SetTrigger("Extra1Off");
            }

            base.OnDestroyEffect();
        }
    }
}
