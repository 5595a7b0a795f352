/*
 * Drives the scene object of one battle player and turns model events into visuals: floating
 * health text, damage and death animations, death sounds, and target selection by mouse click. A
 * player can have further PlayerControllers stacked on it, and the last one added counts as
 * current. The Get*Root accessors and GetCustomCharacterController return the parts of that
 * current controller, and material swaps and animator calls are passed down the stack recursively.
 * AddCustomPlayer clears IsOriginal on the added controller, and only controllers that still have
 * it show health text and play death sounds. Init must run first: it hooks the events, hashes the
 * animator names and caches the shared materials that ResetMaterials restores.
 */
using Assets.Core.Any;
using Assets.Core.Extensions;
using Assets.Core.Game.Battle.Players;
using Assets.Core.Manager;
using Assets.Core.Models.Battle;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Core.Game.Battle.Players
{
    public class PlayerController : ControllerBase
    {
        public CustomCharacterController CharacterController;

        [Space]
        public Transform ProjectileRoot;
        public Transform ChestRoot;
        public Transform HeadRoot;
        public Transform NimbusRoot;

        /// <summary>
        /// Cleared by AddCustomPlayer on the controller being stacked.
        /// </summary>
        [HideInInspector]
        public bool IsOriginal = true;

        public PlayerModel PlayerModel
        {
            get;
            private set;
        }

        private bool _isInitialized;
        private GameManager _manager;
        private Containers.BattleContainer _battleContainer;
        private BattleController _battleController;

        /// <summary>
        /// Stack of added controllers, where the last entry is the current one.
        /// </summary>
        private List<PlayerController> _customPlayers = new List<PlayerController>();

        private int _deathBool;
        private int _deathState;

        private List<Material> _materialCache = new List<Material>();
        private List<Material> _materialWeaponCache = new List<Material>();

        public void Init(GameManager manager, BattleController battleController, PlayerModel playerModel)
        {
            _manager = manager;
            PlayerModel = playerModel;
            _battleController = battleController;
            _battleContainer = battleController.Container;

            PlayerModel.OnDeath += OnDeath;
            PlayerModel.OnGetDamage += OnGetDamage;
            PlayerModel.OnHeal += OnHeal;

            // Hashing once in Init lets OnDeath pass ints to the Animator instead of strings.
            _deathState = Animator.StringToHash("Death");
            _deathBool = Animator.StringToHash("IsDead");

            // Materials are cached in renderer order, and ResetMaterials restores them by matching
            // index. The renderer lists must therefore keep their count and order after Init.
            foreach (var item in CharacterController.ExchengeRenderers)
            {
                _materialCache.Add(item.sharedMaterial);
            }

            foreach (var item in CharacterController.ExchengeWeaponRenderers)
            {
                _materialWeaponCache.Add(item.sharedMaterial);
            }

            _isInitialized = true;
        }

        private void OnHeal(int amount)
        {
            if (IsOriginal)
            {
                ShowHealthText(amount);
            }
        }

        private void ShowHealthText(int amount)
        {
            var textGo = Instantiate(_battleController.BattleUiController.Container.HealthTextPrefab, _battleController.BattleUiController.Container.HealthRoot, false);
            var controller = textGo.GetComponent<HealthTextController>();
            // Fills the cached fields before Init, and before CachedTransform is used below.
            controller.UpdateCachedFields();
            controller.Init(amount);

            var canvas = _battleController.BattleUiController.Container.Canvas;
            var posInWorld = ChestRoot.position;
            // Random offset around the chest: x within -0.8..0.8 and y within -0.5..0.8 world
            // units.
            posInWorld.x += Random.Range(-0.8f, 0.8f);
            posInWorld.y += Random.Range(-0.5f, 0.8f);
            controller.CachedTransform.position = canvas.PositionFromTransfToRectTransf(posInWorld, Camera.main);
        }

        private PlayerController GetCurrentPlayerController()
        {
            // With no stacked controllers this returns itself. With two added, it returns the
            // second.
            var count = _customPlayers.Count;

            if (count > 0)
            {
                return _customPlayers[count - 1];
            }

            return this;
        }

        public CustomCharacterController GetCustomCharacterController()
        {
            return GetCurrentPlayerController().CharacterController;
        }

        public Transform GetProjectileRoot()
        {
            return GetCurrentPlayerController().ProjectileRoot;
        }

        public Transform GetChestRoot()
        {
            return GetCurrentPlayerController().ChestRoot;
        }

        public Transform GetHeadRoot()
        {
            return GetCurrentPlayerController().HeadRoot;
        }

        public Transform GetNimbusRoot()
        {
            return GetCurrentPlayerController().NimbusRoot;
        }

        public void AddCustomPlayer(PlayerController player)
        {
            // Hides the renderers of the controller that is current before the new one joins, so
            // the new one becomes current with the old one hidden.
            var cachedRenderers = GetCustomCharacterController().CachedRenderers;
            foreach(var skin in cachedRenderers)
            {
                skin.enabled = false;
            }

            player.IsOriginal = false;

            _customPlayers.Add(player);
        }

        public void RemoveCustomPlayer(PlayerController player)
        {
            // Removing first means the renderers enabled below belong to the new current
            // controller: the previous stack entry, or this one.
            _customPlayers.Remove(player);
            var cachedRenderers = GetCustomCharacterController().CachedRenderers;
            foreach (var skin in cachedRenderers)
            {
                skin.enabled = true;
            }
        }

        private void OnMouseDown()
        {
            // Clicks before Init do nothing, since _battleController is still null.
            if (_battleController != null)
            {
                // Chooses the analytics event in order: assist if any member of the local player's
                // team already targets this player, otherwise the plain change if this player is
                // an ally, otherwise the third event.
                var isAssist = false;
                var player = _battleController.BattleModel.PlayerModel;
                var isAlly = player.SelfTeam.Contains(PlayerModel);

                // check friend is target
                foreach(var item in player.SelfTeam)
                {
                    if(item.CurrentTarget != null && item.CurrentTarget == PlayerModel)
                    {
                        isAssist = true;
                        break;
                    }
                }

                if(isAssist)
                {
                    _manager.AnalyticsManager.SendBattleChangeTargetAssist();
                }
                else if(isAlly)
                {
                    _manager.AnalyticsManager.SendBattleChangeTarget();
                }
                else
                {
                    _manager.AnalyticsManager.SendBattleChangeTargetChange();
                }

                // The local player's target becomes this player, whichever team it is on.
                _battleController.BattleModel.PlayerModel.SetTarget(PlayerModel);
            }
        }

        private void OnGetDamage(int amount)
        {
            if (IsOriginal)
            {
                // The amount is negated so the text shows in red with a minus sign.
                ShowHealthText(-amount);
            }

            // The damage animation plays on the current stacked controller, even when this one is
            // not original.
            GetCustomCharacterController().AnimateDamage();
        }

        private void OnDeath(PlayerModel playerModel)
        {
            if (IsOriginal)
            {
                _manager.SoundManager.PlaySound(PlayerModel.CharacterView.DeathSound);
                _manager.SoundManager.PlaySound(PlayerModel.CharacterView.BellSound);
            }

            // The death animation goes only to this controller's own animator, not to the stacked
            // ones.
            CharacterController.Animator.SetBool(_deathBool, true);
            CharacterController.Animator.SetTrigger(_deathState);
        }

        public override void Dispose()
        {
            PlayerModel.OnDeath -= OnDeath;
            PlayerModel.OnGetDamage -= OnGetDamage;
            PlayerModel.OnHeal -= OnHeal;

            // Destroys this game object. Stacked controllers are not disposed here.
            Destroy(gameObject);
        }

        #region Material Switch

        /// <summary>
        /// Sets one shared material on every exchange renderer and one on every weapon renderer,
        /// then repeats the same on each stacked controller.
        /// </summary>
        public void SetMorfMaterials(Material newMaterial, Material newWeaponMaterial)
        {
            foreach (var item in CharacterController.ExchengeRenderers)
            {
                item.sharedMaterial = newMaterial;
            }

            foreach (var item in CharacterController.ExchengeWeaponRenderers)
            {
                item.sharedMaterial = newWeaponMaterial;
            }

            foreach(var player in _customPlayers)
            {
                player.SetMorfMaterials(newMaterial, newWeaponMaterial);
            }
        }

        public void ResetMaterials()
        {
            // Restores each renderer from the cache filled in Init, at the same index.
            for (var i = 0; i < CharacterController.ExchengeRenderers.Count; i++)
            {
                CharacterController.ExchengeRenderers[i].sharedMaterial = _materialCache[i];
            }

            for (var i = 0; i < CharacterController.ExchengeWeaponRenderers.Count; i++)
            {
                CharacterController.ExchengeWeaponRenderers[i].sharedMaterial = _materialWeaponCache[i];
            }

            foreach (var player in _customPlayers)
            {
                player.ResetMaterials();
            }
        }

        /// <summary>
        /// These take the state name as a string, unlike the hashes used in OnDeath. They apply to
        /// this animator and to every stacked controller.
        /// </summary>
        public void AnimatorSetBool(string stateId, bool state)
        {
            CharacterController.Animator.SetBool(stateId, state);
            foreach (var player in _customPlayers)
            {
                player.AnimatorSetBool(stateId, state);
            }
        }

        public void AnimatorSetTrigger(string stateId)
        {
            CharacterController.Animator.SetTrigger(stateId);
            foreach (var player in _customPlayers)
            {
                player.AnimatorSetTrigger(stateId);
            }
        }

        #endregion
    }
}
