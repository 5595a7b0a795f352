/*
 * Builds and runs the battle HUD for the local player. Init places one skill view per skill in
 * sorted order, wires the two stance buttons to the player model's bonus methods and caches the
 * animator trigger hashes. Each frame it shows the bad-connection marker while the request manager
 * reports failures, and it opens the close-app dialog on Escape. Dispose detaches the stance
 * listeners and disposes every skill controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Game.Battle.Skills;
using Assets.Core.Game.Containers;
using Assets.Core.Manager;
using Assets.Core.Models.Battle;
using Assets.Core.Models.Battle.Skills;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Battle
{
    public class BattleUiController : ControllerBase
    {
        public BattleUiContainer Container;

        private GameManager _manager;

        private BattleModel _battleModel;

        private int _attackHash;
        private int _defenceHash;

        /// <summary>
        /// Keyed by skill model so that Dispose can reach every spawned skill controller.
        /// </summary>
        private Dictionary<SkillModel, SkillController> _skills = new Dictionary<SkillModel, SkillController>();

        public void Init(GameManager manager, BattleModel battleModel)
        {
            _manager = manager;
            _battleModel = battleModel;

            Container.CounterController.Init(_manager);

            var list = _battleModel.PlayerModel.SkillModels.Skills.Values.ToList();
            list.Sort(Comparison);

            for (int i = 0; i < list.Count; i++)
            {
                var skillModel = list[i];
                var skillObj = Instantiate(Container.SkillViewPrefab);
                var skillController = skillObj.GetComponent<SkillController>();
                skillController.UpdateCachedFields();
                // The i-th skill after sorting goes into placer i, so there must be at least as
                // many placers as skills.
                skillController.CachedTransform.SetParent(Container.SkillPlacers[i], false);
                skillController.Init(_manager, skillModel);
                _skills[skillModel] = skillController;
            }

            Container.StanceAttackButton.onClick.AddListener(OnStanceAttackButtonClick);
            Container.StanceDefenceButton.onClick.AddListener(OnStanceDefenceButtonClick);

            // The hashes are computed once here so that the click handlers can pass ints to
            // SetTrigger.
            _attackHash = Animator.StringToHash("Attack");
            _defenceHash = Animator.StringToHash("Defence");
        }

        private void OnStanceAttackButtonClick()
        {
            Container.StanceAnimator.SetTrigger(_attackHash);
            _manager.SoundManager.PlaySound("click");

            _battleModel.PlayerModel.AddAttackBonus();
        }

        private void OnStanceDefenceButtonClick()
        {
            Container.StanceAnimator.SetTrigger(_defenceHash);
            _battleModel.PlayerModel.AddDefenceBonus();
            
            _manager.SoundManager.PlaySound("click");
        }

        /// <summary>
        /// Sorts skills by ascending GetOrder, so orders 3, 1, 2 become 1, 2, 3. Equal orders
        /// return 0, and List.Sort is unstable, so tied skills can land in either slot.
        /// </summary>
        private int Comparison(SkillModel skillModel1, SkillModel skillModel2)
        {
            if (skillModel1.GetOrder() == skillModel2.GetOrder())
            {
                return 0;
            }
            if (skillModel1.GetOrder() > skillModel2.GetOrder())
            {
                return 1;
            }
            return -1;
        }

        public void Update()
        {
            // Any nonzero failure count, for example 1, shows the marker. SetActive is called only
            // when the state changes.
            var isActive = _manager.RequestManager.CountFail > 0;
            if (Container.BadConnectionGo.activeSelf != isActive)
            {
                Container.BadConnectionGo.SetActive(isActive);
            }
            
            // Escape is checked on key release, once per press.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                _manager.ModalDialogsManager.CloseAppDialog.Show();
            }
        }
        
        public override void Dispose()
        {
            Container.StanceAttackButton.onClick.RemoveListener(OnStanceAttackButtonClick);
            Container.StanceDefenceButton.onClick.RemoveListener(OnStanceDefenceButtonClick);
            
            foreach (var pair in _skills)
            {
                pair.Value.Dispose();
            }
            _skills.Clear();
            _skills = null;
        }
    }
}
