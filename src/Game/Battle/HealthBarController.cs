/*
 * Keeps a health bar with a name label over one battle player. Init subscribes to battle and
 * player events, colors the bar and places it once. LateUpdate keeps following the player's
 * transform until the game starts, after which the bar stays where it is. Damage and heal events
 * refresh the fill. Game over or this player's death removes the bar by unsubscribing and
 * destroying its object.
 */
using Assets.Core.Extensions;
using Assets.Core.Models.Battle;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Battle
{
    public class HealthBarController : ControllerBase
    {
        public Containers.HealthBarContainer Container;

        private PlayerModel _playerModel;
        private BattleModel _battleModel;
        private BattleController _battleController;
        private Transform _followTransform;
        private Canvas _canvas;
        private Camera _camera;

        /// <summary>
        /// Starts true, so the bar follows its player before the game starts. OnStartGame clears
        /// it.
        /// </summary>
        private bool _updatePos = true;

        public void Init(BattleController battleController, PlayerModel playerModel, Transform followTransform)
        {
            _playerModel = playerModel;
            _battleController = battleController;
            _battleModel = battleController.BattleModel;

            _followTransform = followTransform;
            _camera = Camera.main;
            _canvas = _battleController.BattleUiController.Container.Canvas;

            _battleModel.OnStartGame += OnStartGame;
            _battleModel.OnGameOver += OnGameOver;
            _playerModel.OnGetDamage += OnGetDamage;
            _playerModel.OnHeal += OnHeal;
            _playerModel.OnSwitchToAI += OnSwitchToAi;
            _playerModel.OnDeath += OnDeath;
            Container.NameLabel.text = _playerModel.User.Name;

            // Yellow marks the local player's own bar. Other bars are green when this player's
            // team contains the local player, and red otherwise.
            if (_battleModel.PlayerModel == _playerModel)
            {
                Container.BarImage.color = Color.yellow;
            }
            else
            {
                var isAlly = playerModel.SelfTeam.Contains(_battleModel.PlayerModel);
                Container.BarImage.color = isAlly ? Color.green : Color.red;
            }

            // Places the bar once in Init, even in case LateUpdate stops updating it.
            UpdatePosition();
        }

        private void OnStartGame()
        {
            _updatePos = false;
        }

        private void OnGameOver(bool isWin)
        {
            Dispose();
        }

        private void OnDeath(PlayerModel playerModel)
        {
            Dispose();
        }

        private void OnSwitchToAi(PlayerModel playerModel)
        {
            // Replaces the user name set in Init with the character view's name.
            Container.NameLabel.text = "[AI] " + _playerModel.CharacterView.Name;
        }

        private void SetHealth()
        {
            // The float cast avoids integer division: 30 of 120 health gives 0.25 rather than 0.
            Container.BarImage.fillAmount = (float)_playerModel.Health / _playerModel.MaxHealth;
        }

        private void OnHeal(int amount)
        {
            SetHealth();
        }

        private void OnGetDamage(int amount)
        {
            SetHealth();
        }

        public void LateUpdate()
        {
            if (_updatePos)
            {
                UpdatePosition();
            }
        }

        private void UpdatePosition()
        {
            // Converts the followed world position into canvas space, using the camera captured in
            // Init.
            CachedTransform.position = _canvas.PositionFromTransfToRectTransf(_followTransform.position, _camera);
        }

        public override void Dispose()
        {
            // Removes all six handlers Init added, so the models no longer call into this object
            // once it is destroyed.
            _battleModel.OnGameOver -= OnGameOver;
            _battleModel.OnStartGame -= OnStartGame;
            _playerModel.OnGetDamage -= OnGetDamage;
            _playerModel.OnHeal -= OnHeal;
            _playerModel.OnSwitchToAI -= OnSwitchToAi;
            _playerModel.OnDeath -= OnDeath;

            Destroy(CachedGo);
        }
    }
}
