/*
 * Shows one reward card at the end of a battle, either a hero card or an item card, and animates
 * its token bar from the amount held before the reward to the amount after it. Show fills the card
 * from the player's models and the reference views, picks the plain or upgrade animation, and
 * starts a coroutine. After Duration seconds the coroutine hands over to Update, which moves the
 * bar for about another Duration and then writes the exact total. IsAnimate is true only from Show
 * until that first wait ends. Init must run before Show, because Show reads the manager.
 */
using Assets.Core.Extensions;
using Assets.Core.Manager;
using Assets.Core.Models.Reward;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Battle
{
    public class GameoverRewardController : ControllerBase
    {
        /// <summary>
        /// Seconds used twice: for the wait before the bar moves, and for the bar's own movement.
        /// </summary>
        private const float Duration = 0.8f;

        private const string _levelStr = "Level ";
        private const string _xStr = "x";
        private const string _slashStr = "/";
        private const string _simpleAnimation = "Reward_Item";
        private const string _upgradeAnimation = "Reward_Item_Upgrade";

        public Containers.GameoverRewardContainer Container;

        private GameManager _manager;

        /// <summary>
        /// Only chooses between the plain and the upgrade card animation.
        /// </summary>
        private bool _canUpgrade;
        private bool _barAnimate;

        /// <summary>
        /// Tells Update which of the two cards to write to.
        /// </summary>
        private bool _isCharacterReward;

        /// <summary>
        /// Counted by Update only while _barAnimate is set, and reset to zero by each Show.
        /// </summary>
        private float _counter;
        /// <summary>
        /// Running amount shown on the bar. It starts at the amount held before the reward and
        /// moves toward _currentAmount each frame.
        /// </summary>
        private float _oldAmount;
        private float _itemAmount;
        /// <summary>
        /// Price of the next level, used as the denominator of both the bar fill and the label.
        /// </summary>
        private int _nextAmount;
        private int _currentAmount;

        public bool IsAnimate
        {
            get;
            private set;
        }

        public void Init(GameManager manager)
        {
            _manager = manager;
        }

        public void Show(RewardItem item)
        {
            // Resetting the flags and counter keeps the bar still until the new coroutine's wait
            // ends.
            IsAnimate = true;
            _barAnimate = false;
            _counter = 0f;

            Container.ItemAnimation.Stop();

            // Any type other than "character" takes the item branch.
            _isCharacterReward = item.Type == "character";

            if (_isCharacterReward)
            {
                var characters = _manager.Player.Characters;
                var characterViews = _manager.References.CharacterViews;

                var characterModel = characters[item.Id];
                var characterView = characterViews[item.Id];

                Container.HeroImage.sprite = _manager.LoadManager.GetSprite(characterView.Image);
                Container.HeroTokensGetLabel.text = _xStr + item.Amount;
                Container.HeroNameLabel.text = characterView.Name;
                Container.HeroOwnerLabel.text = characterView.HeroClass.ToUpper();
                // When IsZero holds for the level, the label is left empty. Otherwise it reads
                // "Level " followed by the number.
                Container.HeroLevelLabel.text = characterModel.CurrentLevel.IsZero() ? string.Empty : _levelStr + characterModel.CurrentLevel;

                // Example: LastAmount 30, Amount 20 and PriceAmount 40 give _currentAmount 50. The
                // bar starts at 30/40 = 0.75 with the label "30/40". It ends clamped at 1, with
                // the label reading "50/40".
                _nextAmount = characterModel.CharacterLevels[characterModel.NextLevel].PriceAmount;
                _currentAmount = item.LastAmount + item.Amount;
                _oldAmount = item.LastAmount;
                _itemAmount = item.Amount;

                Container.HeroTokensAmountLabel.text = ((int)_oldAmount) + _slashStr + _nextAmount;
                // Clamp01 keeps the fill within 0..1 when the held amount already exceeds the
                // price.
                Container.HeroBarImage.fillAmount = Mathf.Clamp01(_oldAmount / _nextAmount);

                Container.ItemRewardGo.SetActive(false);
                Container.HeroRewardGo.SetActive(true);

                // When CurrentLevel equals NextLevel, the plain animation plays even if the price
                // has been reached.
                _canUpgrade = _currentAmount >= _nextAmount && characterModel.CurrentLevel != characterModel.NextLevel;
                Container.HeroAnimation.Play(_canUpgrade ? _upgradeAnimation : _simpleAnimation);
            }
            else
            {
                var items = _manager.Player.Items;
                var itemViews = _manager.References.ItemViews;

                var itemModel = items[item.Id];
                var itemView = itemViews[item.Id];

                Container.ItemImage.sprite = _manager.LoadManager.GetSprite(itemView.Image);
                Container.ItemTokensGetLabel.text = _xStr + item.Amount;
                Container.ItemNameLabel.text = itemView.Name;

                // The item card names the character that owns the item, found through the item
                // view's CharacterId.
                var ownerView = _manager.References.CharacterViews[itemView.CharacterId];
                Container.ItemOwnerLabel.text = ownerView.Name;
                Container.ItemLevelLabel.text = itemModel.CurrentLevel.IsZero() ? string.Empty : _levelStr + itemModel.CurrentLevel;

                _nextAmount = itemModel.ItemLevels[itemModel.NextLevel].PriceAmount;
                _currentAmount = item.LastAmount + item.Amount;
                _oldAmount = item.LastAmount;
                _itemAmount = item.Amount;

                Container.ItemTokensAmountLabel.text = ((int)_oldAmount) + _slashStr + _nextAmount;
                Container.ItemBarImage.fillAmount = Mathf.Clamp01(_oldAmount / _nextAmount);

                Container.HeroRewardGo.SetActive(false);
                Container.ItemRewardGo.SetActive(true);

                _canUpgrade = _currentAmount >= _nextAmount && itemModel.CurrentLevel != itemModel.NextLevel;
                Container.ItemAnimation.Play(_canUpgrade ? _upgradeAnimation : _simpleAnimation);
            }

            // Each Show starts a new coroutine, and Dispose stops them all.
            StartCoroutine(AnimateCoroutine());
        }

        /// <summary>
        /// The wait lets the card animation play. The bar then animates for the next Duration,
        /// and Update clears the flag once it has written the exact total.
        /// </summary>
        private System.Collections.IEnumerator AnimateCoroutine()
        {
            yield return new WaitForSeconds(Duration);
            _barAnimate = true;
            // IsAnimate turns false when the bar starts moving, not when Update finishes it.
            IsAnimate = false;
        }

        private void Update()
        {
            if (!_barAnimate)
            {
                return;
            }

            // Once _counter reaches Duration, the next frame takes the final branch.
            if (_counter < Duration)
            {
                // The step is _itemAmount / Duration per second, so the whole reward is covered in
                // about Duration. With Amount 20 the speed is 25 per second, about 0.42 per frame
                // at 60 fps. MoveTowards never passes _currentAmount.
                _oldAmount = Mathf.MoveTowards(_oldAmount, _currentAmount, (_itemAmount / Duration) * Time.deltaTime);

                // The displayed value is truncated, so the label may read one below the real
                // running value until the final branch writes the exact total.
                var text = ((int)_oldAmount) + _slashStr + _nextAmount;
                var barValue = Mathf.Clamp01(_oldAmount / _nextAmount);

                if (_isCharacterReward)
                {
                    Container.HeroTokensAmountLabel.text = text;
                    Container.HeroBarImage.fillAmount = barValue;
                }
                else
                {
                    Container.ItemTokensAmountLabel.text = text;
                    Container.ItemBarImage.fillAmount = barValue;
                }
            }
            else
            {
                // Writes the exact integer total rather than the truncated running value. Clearing
                // _barAnimate then leaves Update idle until the next Show.
                var text = _currentAmount + _slashStr + _nextAmount;
                var barValue = Mathf.Clamp01((float)_currentAmount / _nextAmount);

                if (_isCharacterReward)
                {
                    Container.HeroTokensAmountLabel.text = text;
                    Container.HeroBarImage.fillAmount = barValue;
                }
                else
                {
                    Container.ItemTokensAmountLabel.text = text;
                    Container.ItemBarImage.fillAmount = barValue;
                }

                _barAnimate = false;
            }

            // The counter grows after the branch, so the first animated frame always takes the
            // moving branch.
            _counter += Time.deltaTime;
        }

        public override void Dispose()
        {
            // Stops any pending wait, so a disposed card never starts its bar.
            StopAllCoroutines();
        }
    }
}
