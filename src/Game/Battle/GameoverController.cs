/*
 * Base for the victory and defeat dialogs, which hand out rewards one tap at a time. OnInit
 * creates a single reward view and hooks the background button, and OnShow loads the reward list
 * from the "reward" parameter. Each background tap reveals the next item, and once the list is
 * used up the next tap loads the menu level.
 */
using System.Collections.Generic;
using Assets.Core.Game.Containers;
using Assets.Core.Game.Dialogs;
using Assets.Core.Models.Reward;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Battle
{
    public abstract class GameoverController : DialogController
    {
        public GameoverContainer Container;

        /// <summary>
        /// Number of items not yet revealed; set in OnShow and decreased by each tap.
        /// </summary>
        private int _counter;

        private GameoverRewardController _rewardController;

        private List<RewardItem> _items = new List<RewardItem>();

        protected override void OnInit()
        {
            var obj = Instantiate(Container.RewardItemPrefab, Container.RewardPlacer, false);
            _rewardController = obj.GetComponent<GameoverRewardController>();
            _rewardController.Init(Manager);
            
            Container.BackgroundButton.onClick.AddListener(OnBackgroundClick);
        }

        private void OnBackgroundClick()
        {
            // Taps made while the reward view is animating are ignored.
            if (_rewardController.IsAnimate)
            {
                return;
            }

            // Items are revealed from the end of the list. With 3 items, taps show _items[2] and
            // _items[1] with the Tap trigger and _items[0] with Open, and a fourth tap loads the
            // menu. An empty list goes straight to the menu.
            if (_counter != 0)
            {
                _counter--;
                Container.ChestItemAnimator.SetTrigger(_counter == 0 ? "Open" : "Tap");
                Manager.SoundManager.PlaySound("chest_open");
                _rewardController.Show(_items[_counter]);
            }
            else
            {
                Manager.GameSceneManager.SwitchLevel("menu", null);
            }
        }

        protected override void OnShow()
        {
            // Expects a RewardResult under "reward", which BattleController passes when it opens
            // the dialog.
            var rewardResult = GetParam<RewardResult>("reward", null);
            _items = rewardResult.Items;
            _counter = _items.Count;
            
            Manager.SoundManager.PlaySound("chest_drop");
        }

        protected override void OnHide()
        {
        }

        /// <summary>
        /// Removes the listener and disposes the reward view before base teardown.
        /// </summary>
        public override void Dispose()
        {
            StopAllCoroutines();
            Container.BackgroundButton.onClick.RemoveListener(OnBackgroundClick);
            _rewardController.Dispose();
            _rewardController = null;
            
            base.Dispose();
        }
    }
}
