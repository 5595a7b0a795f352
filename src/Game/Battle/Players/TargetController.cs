/*
 * Moves a target marker to whichever player the local player targets, and hides it when there is
 * no target. _prevTarget and _currentTarget differ only while the marker is travelling.
 * OnChangeTarget records the new destination, and Update moves the marker at Speed until it
 * arrives, then makes the two equal. A target chosen when there was none, including one present at
 * Init, makes the marker jump straight there. The local player's death hides the marker and
 * unsubscribes.
 */
using Assets.Core.Models.Battle;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Core.Game.Battle.Players
{
    public class TargetController : ControllerBase
    {
        public List<Renderer> TargetRenderers;

        /// <summary>
        /// Marker speed in world units per second.
        /// </summary>
        public float Speed = 5f;

        private BattleController _battleController;
        private PlayerModel _player;

        private PlayerModel _prevTarget;
        private PlayerModel _currentTarget;
        private Vector3 _targetPos;

        public void Init(BattleController battleController)
        {
            // Fills the cached fields before CachedTransform is used below.
            UpdateCachedFields();

            _battleController = battleController;
            _player = _battleController.BattleModel.PlayerModel;
            _player.OnChangeTarget += OnChangeTarget;
            _player.OnDeath += OnDeath;

            _prevTarget = _player.CurrentTarget;
            _currentTarget = _prevTarget;
            EnableRenderers(_player.CurrentTarget != null);

            if (_currentTarget != null)
            {
                // The destination is the target's position at the moment it is chosen. Later
                // movement of that player is not followed.
                _targetPos = _battleController.Players[_currentTarget].CachedTransform.position;
                CachedTransform.position = _targetPos;
            }
        }

        private void OnDeath(PlayerModel playerModel)
        {
            EnableRenderers(false);
            Dispose();
        }

        private void EnableRenderers(bool state)
        {
            for (var i = 0; i < TargetRenderers.Count; i++)
            {
                TargetRenderers[i].enabled = state;
            }
        }

        private void OnChangeTarget(PlayerModel playerModel)
        {
            // If the marker was still travelling, the player it was heading to becomes the
            // previous target.
            if (_prevTarget != _currentTarget)
            {
                _prevTarget = _currentTarget;
            }

            _currentTarget = playerModel;

            if (_currentTarget == null)
            {
                EnableRenderers(false);
                // Clearing _prevTarget makes the next chosen target a jump rather than a slide.
                _prevTarget = null;
            }
            else
            {
                EnableRenderers(true);
                _targetPos = _battleController.Players[playerModel].CachedTransform.position;

                if (_prevTarget == null)
                {
                    _prevTarget = _currentTarget;
                    CachedTransform.position = _targetPos;
                }
            }
        }

        private void Update()
        {
            if (_prevTarget != _currentTarget)
            {
                CachedTransform.position = Vector3.MoveTowards(CachedTransform.position, _targetPos, Time.deltaTime * Speed);

                // The exact comparison works because MoveTowards returns the target itself once
                // the remaining distance fits within one step.
                if (CachedTransform.position == _targetPos)
                {
                    _prevTarget = _currentTarget;
                }
            }
        }

        public override void Dispose()
        {
            // Skips unsubscribing when Init never ran.
            if (_player != null)
            {
                _player.OnChangeTarget -= OnChangeTarget;
                _player.OnDeath -= OnDeath;
            }
        }
    }
}
