/*
 * Turns the target into another character. After the delay it optionally plays a transition
 * prefab, spawns a PlayerController from MorfPrefab at the target's spot, binds it to the same
 * player model and registers it on the target with AddCustomPlayer. When the effect ends it plays
 * the transition prefab again, unregisters and disposes the morph body, then runs base cleanup.
 */
using Assets.Core.Game.Battle.Players;
using Assets.Core.Manager;
using Assets.Core.Models.Battle;
using Assets.Core.Models.Battle.Effects;
using UnityEngine;

namespace Assets.Core.Game.Battle.Effects
{
    public class PolimorphEffectController : EffectController
    {
        public GameObject EffectPrefab;
        public GameObject MorfPrefab;

        private PlayerController _targetController;

        private PlayerController _morfController;

        public override void Init(GameManager manager, EffectModelBase effectModel, BattleController battleController)
        {
            base.Init(manager, effectModel, battleController);

            _targetController = BattleController.Players[EffectModel.TargetModel];
        }

        protected override void OnPlay()
        {
            if (EffectPrefab != null)
            {
                var effectObj = Instantiate(EffectPrefab, _targetController.CachedTransform.parent);
                effectObj.transform.localPosition = Vector3.zero;
                effectObj.transform.rotation = _targetController.CachedTransform.rotation;
            }

            var morfObj = Instantiate(MorfPrefab, _targetController.CachedTransform.parent);
            _morfController = morfObj.GetComponent<PlayerController>();
            // The morph is initialized with the target's own model, so it stands for the same
            // participant.
            _morfController.Init(Manager, BattleController, EffectModel.TargetModel);
            _morfController.UpdateCachedFields();

            _morfController.CachedTransform.localPosition = Vector3.zero;
            _morfController.CachedTransform.rotation = _targetController.CachedTransform.rotation;

            _targetController.AddCustomPlayer(_morfController);
            // Mirrors a stun that was applied before the morph appeared by setting its Stun bool.
            if (EffectModel.TargetModel.ContainsEffect("stun"))
            {
                _morfController.CharacterController.Animator.SetBool("Stun", true);
            }
        }

        /// <summary>
        /// RemoveCustomPlayer is called even when the effect ended before OnPlay, in which case
        /// _morfController is still null.
        /// </summary>
        public override void OnDestroyEffect()
        {
            if (EffectPrefab != null)
            {
                var effectObj = Instantiate(EffectPrefab, _targetController.CachedTransform.parent);
                effectObj.transform.localPosition = Vector3.zero;
                effectObj.transform.rotation = _targetController.CachedTransform.rotation;
            }

            _targetController.RemoveCustomPlayer(_morfController);
            if (_morfController != null)
            {
                _morfController.Dispose();
            }
            base.OnDestroyEffect();
        }
    }
}
