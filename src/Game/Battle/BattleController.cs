/*
 * Runs one battle scene. Init builds the BattleModel from the battle manager's two teams and
 * spawns a character object and a health bar for each team member in the matching placer slots. It
 * then subscribes to model events so that each skill action and effect gets its own prefab object.
 * Update drives the model every frame once Init has run and the battle manager allows it. A
 * countdown delays BattleModel.Start by six seconds while a crowd sound loop plays. Game over
 * stops both loops, grants the award and opens the victory or defeat dialog three seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Core.Any;
using Assets.Core.Game.Battle.Effects;
using Assets.Core.Game.Battle.Players;
using Assets.Core.Game.Battle.SkillActions;
using Assets.Core.Game.Containers;
using Assets.Core.Game.Dialogs;
using Assets.Core.Manager;
using Assets.Core.Models.Battle;
using Assets.Core.Models.Battle.Effects;
using Assets.Core.Models.Battle.SkillActions;
using Assets.Core.Models.Battle.View;
using Assets.Core.Models.Reward;
using Assets.Core.Utility;
using UnityEngine;

namespace Assets.Core.Game.Battle
{
    public class BattleController : ControllerBase
    {
        /// <summary>
        /// Maps each participant's model to its spawned scene controller. Effect controllers look
        /// up their targets here, so every team member must be added before an effect needs it.
        /// </summary>
        public Dictionary<PlayerModel, PlayerController> Players { get; private set; }
        public BattleContainer Container;
        public DialogsController DialogsController;
        public BattleUiController BattleUiController;
        public Canvas CurrentCanvas { get; set; }
        public BattleModel BattleModel;
        /// <summary>
        /// Appended after the leaver's user name in the notification label.
        /// </summary>
        private const string _leaverStr = " has left the battle!";

        private BattleView _battleView;

        private GameManager _manager;

        /// <summary>
        /// Set only after Init has wired the model and players, so Update does nothing on frames
        /// before Init runs.
        /// </summary>
        private bool _isInitialized;

        public void Init(GameManager manager, BattleView battleView)
        {
            _manager = manager;
            _battleView = battleView;

            BattleModel = new BattleModel(manager, _battleView);
            _manager.AnalyticsManager.SendBattleStart(_manager.Player.CurrentCharacter.Id, Convert.ToInt32(_manager.Player.CurrentCharacter.CurrentLevel));
            BattleModel.OnGameOver += OnGameOver;

            // Must exist before the spawn loops below, because CreatePlayerObject writes into it.
            Players = new Dictionary<PlayerModel, PlayerController>();

            BattleModel.Init(_manager.BattleManager.FirstTeam, _manager.BattleManager.SecondTeam);

            DialogsController.Init(_manager);

            BattleUiController.Init(_manager, BattleModel);

            // Team index i selects both the body placer and the health placer at slot i. Each
            // container list therefore needs at least as many entries as the team has members, or
            // indexing throws.
            for (int i = 0; i < BattleModel.FirstTeam.Count; i++)
            {
                var playerModel = BattleModel.FirstTeam[i];
                CreatePlayerObject(Container.FirstTeamPlacer[i], Container.FirstTeamHealthPlacer[i], playerModel);
            }

            for (int i = 0; i < BattleModel.SecondTeam.Count; i++)
            {
                var playerModel = BattleModel.SecondTeam[i];
                CreatePlayerObject(Container.SecondTeamPlacer[i], Container.SecondTeamHealthPlacer[i], playerModel);
            }

            // Subscribed after all players exist, because the effect handlers create controllers
            // that look their targets up in Players.
            BattleModel.OnCreateSkillAction += OnCreateSkillAction;
            BattleModel.OnCreateEffect += OnCreateEffect;

            _isInitialized = true;

            // The target markers share the enemy root's parent. The line controller's renderers
            // are handed to the target controller, and the line's two ends are set to the enemy
            // target and to a self marker placed at the local player's position.
            var targetTransform = Instantiate(BattleUiController.Container.EnemyTargetPrefab, Container.EnemyesRootTransform.parent, false);
            var targetController = targetTransform.GetComponent<TargetController>();

            var targetLine = Instantiate(BattleUiController.Container.TargetLinePrefab, Container.EnemyesRootTransform.parent, false);
            var targetLineController = targetLine.GetComponent<TargetLineController>();

            var selfTransform = Instantiate(BattleUiController.Container.SelfTargetPrefab, Container.EnemyesRootTransform.parent, false);
            // Relies on the local player's model having been spawned by the loops above; a missing
            // key throws KeyNotFoundException.
            selfTransform.transform.position = Players[BattleModel.PlayerModel].CachedTransform.position;

            targetController.TargetRenderers.AddRange(targetLineController.TargetRenderers);
            targetController.Init(this);

            targetLineController.SelectorEnemy = targetController.CachedTransform;
            targetLineController.SelectorFriend = selfTransform.transform;

            // Both coroutines run until OnGameOver calls StopAllCoroutines.
            StartCoroutine(WaitStartBattle());
            StartCoroutine(SoundArena());

            _manager.SoundManager.PlayBattleSound("battle_music");

            // Overrides the global ambient sky color in RenderSettings for the battle scene.
            RenderSettings.ambientSkyColor = new Color(0.7647059f, 0.6980074f, 0.5229239f, 1);
        }

        /// <summary>
        /// Shows the countdown UI and starts the battle model six seconds later. If game over fires
        /// first, StopAllCoroutines cancels this before Start is called.
        /// </summary>
        private IEnumerator WaitStartBattle()
        {
            BattleUiController.Container.CounterController.Show();

            yield return new WaitForSeconds(6);

            BattleModel.Start();
        }

        /// <summary>
        /// Repeats a 15-second cycle: arena_1 plays, ChangeCrowdState is called after 10 seconds,
        /// then arena_2 plays and ChangeCrowdState is called again after 5 more seconds. It ends
        /// only when the coroutines are stopped.
        /// </summary>
        private IEnumerator SoundArena()
        {
            while (true)
            {
                _manager.SoundManager.PlaySound("arena_1");

                yield return new WaitForSeconds(10);

                Container.CrowdController.ChangeCrowdState();

                _manager.SoundManager.PlaySound("arena_2");

                yield return new WaitForSeconds(5);

                Container.CrowdController.ChangeCrowdState();
            }
        }

        /// <summary>
        /// The bar is parented under the shared UI health root. The placer transform is passed to
        /// the bar's Init together with the player model.
        /// </summary>
        private void CreateHealthBar(PlayerModel playerModel, Transform followTransform)
        {
            var healthBar = Instantiate(BattleUiController.Container.HealthBarPrefab);
            var healthBarController = healthBar.GetComponent<HealthBarController>();
            healthBarController.CachedTransform.SetParent(BattleUiController.Container.HealthRoot, false);
            healthBarController.Init(this, playerModel, followTransform);
        }

        private void CreatePlayerObject(Transform parent, Transform healthParent, PlayerModel playerModel)
        {
            // The prefab path comes from the character view. Resources.Load returns null for a
            // path it cannot find, and Instantiate then throws.
            var playerPrefab = Resources.Load<GameObject>(playerModel.CharacterView.Prefab);
            var playerObject = Instantiate(playerPrefab);
            var playerController = playerObject.GetComponent<PlayerController>();
            playerController.CachedTransform.SetParent(parent, false);
            playerController.Init(_manager, this, playerModel);

            // The indexer overwrites the entry if the same model is spawned twice.
            Players[playerModel] = playerController;

            CreateHealthBar(playerModel, healthParent);

            // Lets the UI announce a participant who switches to AI.
            playerModel.OnSwitchToAI += OnSwitchToAi;
        }

        private void OnSwitchToAi(PlayerModel playerModel)
        {
            BattleUiController.Container.LeaverNotifLabel.text = playerModel.User.Name + _leaverStr;
            BattleUiController.Container.LeaverNotifAnimation.Play();
        }

        private void OnCreateSkillAction(SkillActionBase skillAction)
        {
            var skillPrefab = Resources.Load<GameObject>(skillAction.SkillView.Prefab);
            // Skill action objects are parented under the enemy root, the same parent used for
            // effects.
            var skillActionObj = Instantiate(skillPrefab, Container.EnemyesRootTransform, false);
            var skillActionController = skillActionObj.GetComponent<SkillActionController>();
            skillActionController.Init(_manager, skillAction, this);
        }

        private void OnCreateEffect(EffectModelBase effectModel)
        {
            var effectPrefab = Resources.Load<GameObject>(effectModel.EffectView.Prefab);
            
            var effectObject = Instantiate(effectPrefab);
            var effectController = effectObject.GetComponent<EffectController>();
            effectController.CachedTransform.SetParent(Container.EnemyesRootTransform, false);
            
            effectController.Init(_manager, effectModel, this);
            effectController.Play();
        }

        /// <summary>
        /// The award is computed at once, while the dialog is shown later. StopAllCoroutines halts
        /// the countdown and the crowd loop before WaitWin starts, so WaitWin itself is not
        /// stopped.
        /// </summary>
        private void OnGameOver(bool isWin)
        {
            BattleUiController.Container.StanceGo.SetActive(false);
            var rewardResult = _manager.Player.BattleAward(isWin);

            _manager.AnalyticsManager.SendBattleFinish(_manager.Player.TimeNow, isWin);
            StopAllCoroutines();
            StartCoroutine(WaitWin(isWin, rewardResult));
        }

        /// <summary>
        /// After three seconds, replaces the battle music with the win or lose sound and opens the
        /// dialog whose id matches the result. The reward is passed under the "reward" key, which
        /// GameoverController.OnShow reads.
        /// </summary>
        private IEnumerator WaitWin(bool isWin, RewardResult rewardResult)
        {
            yield return new WaitForSeconds(3);

            _manager.SoundManager.StopBattleSound();

            _manager.SoundManager.PlaySound(isWin ? "win_sound" : "lose_sound");

            DialogsController.ShowDialog(isWin ? "victory" : "defeat", new Dictionary<string, object>
            {
                { "reward", rewardResult }
            });
        }
        private void Update()
        {
            if(!_isInitialized || !_manager.BattleManager.UpdateActive) { return; }

            BattleModel.Update(Time.deltaTime);
        }

        /// <summary>
        /// Clears the object cache, unsubscribes the spawn handlers, disposes every player
        /// controller and then destroys this object. Players is set to null, so a repeated call
        /// skips the player loop.
        /// </summary>
        public override void Dispose()
        {
            _manager.CacheManager.Remove(CacheType.Object);

            BattleModel.OnCreateSkillAction -= OnCreateSkillAction;
            BattleModel.OnCreateEffect -= OnCreateEffect;

            if (Players != null)
            {
                foreach (var pair in Players)
                {
                    pair.Value.Dispose();
                }
                Players.Clear();
                Players = null;
            }
            Destroy(gameObject);
        }
    }
}
