/*
 * Shows the result of unlocking or upgrading an item or a character. OnShow reads the levels,
 * token amount and parent screen from the dialog parameters, looks up that view's attack and
 * health for the current and next level, and writes the starting numbers. A coroutine then plays
 * the unlock or upgrade animation and, after timed waits, raises flags. Update watches those flags
 * each frame and counts the attack, HP and token labels toward their final values. The confirm
 * button or Escape reopens the parent screen with a context naming the item or character.
 */
using Assets.Core.Extensions;
using Assets.Core.Models.Characters.Views;
using Assets.Core.Models.Items.Views;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Core.Game.Dialogs
{
    public class UpgradeScreenController : DialogController
    {
        /// <summary>
        /// Seconds each counter in Update runs for. The per-second step is the full difference
        /// divided by this duration, so a counter takes about this long whatever the size of the
        /// change. For example, an attack rise of 12 over 0.6 s moves 20 per second.
        /// </summary>
        private const float CounterAttackDuration = 0.6f;
        private const float CounterHpDuration = 1f;
        private const float CounterTokensDuration = 1.5f;

        public Containers.UpgradeScreenContainer Container;

        /// <summary>
        /// Set only when the screen shows an item. CallConfirmButtonClick uses a null value here to
        /// build the character context instead.
        /// </summary>
        ItemView _itemView;
        CharacterView _characterView;

        string _parentScreen;
        string _characterId;
        string _itemId;
        string _currentLevel;
        string _nextLevel;

        bool _animateHp;
        bool _animateAttack;
        bool _animateTokens;

        int _nextHp;
        int _currentHp;
        int _nextAttack;
        int _currentAttack;
        int _tokensAmount;

        /// <summary>
        /// Elapsed seconds for each counter, compared against the duration constants above.
        /// </summary>
        float _counterAttack;
        float _counterHp;
        /// <summary>
        /// Next-level stat minus current-level stat. Used both for the "+ n" label and as the
        /// counter speed.
        /// </summary>
        float _attackDif;
        float _healthDif;
        /// <summary>
        /// Running float values shown truncated to int while counting. Attack and HP start at the
        /// current stat; tokens start at the full amount.
        /// </summary>
        float _attackValue;
        float _hpValue;
        float _counterTokens;
        float _tokensValue;

        protected override void OnInit()
        {
            this.DialogId = "UpgradeScreen";

            this.Container.ConfirmButton.onClick.AddListener(CallConfirmButtonClick);
        }

        /// <summary>
        /// Builds the context the parent screen is reopened with. When an item was shown it holds
        /// the item id, item type and owning character; otherwise it holds only the character id.
        /// Update also calls this on Escape.
        /// </summary>
        private void CallConfirmButtonClick()
        {
            this.Manager.SoundManager.PlaySound("click");

            var userContext = new Dictionary<string, object>();

            if (_itemView != null)
            {
                userContext.Add("item_id", _itemView.Id);
                userContext.Add("item_type", _itemView.ItemType);
                userContext.Add("character_id", _itemView.CharacterId);
            }
            else
            {
                userContext.Add("character_id", _characterId);
            }

            this.DialogsController.ShowDialog(_parentScreen, userContext);
        }

        protected override void OnShow()
        {
            // Stops any animation left from an earlier showing. Together with the resets below,
            // this lets the same controller be shown again from a fresh state.
            Container.Animation.Stop();

            this._counterHp = 0;
            this._counterAttack = 0;
            this._counterTokens = 0;

            this._animateHp = false;
            this._animateAttack = false;
            this._animateTokens = false;

            this._itemView = null;

            // Parameters fall back to defaults when absent: the preparation screen for the parent,
            // empty strings for ids and levels, and 0 for tokens. Callers must pass the current
            // level under the key spelled exactly "curentLevel".
            this._parentScreen = GetParam<string>("parent_screen", "PreparationScreen");
            this._characterId = GetParam<string>("character_id", string.Empty);
            this._itemId = GetParam<string>("item_id", string.Empty);
            this._currentLevel = GetParam<string>("curentLevel", string.Empty);
            this._nextLevel = GetParam<string>("nextLevel", string.Empty);
            this._tokensAmount = GetParam<int>("tokensAmount", 0);
            this._tokensValue = _tokensAmount;

            Container.Level.text = "Level " + _currentLevel;
            Container.NewLevel.text = "Level " + _nextLevel;
            Container.ItemTokens.text = (int)_tokensValue + "/" + _tokensAmount;

            // An empty character id selects the item path. The item id and both level strings are
            // then used as lookup keys into the item views and their Levels table.
            if (string.IsNullOrEmpty(this._characterId))
            {
                _itemView = Manager.References.ItemViews[_itemId];

                Container.ItemImage.sprite = Manager.LoadManager.GetSprite(_itemView.Image);
                Container.ItemName.text = _itemView.Name;

                Container.ItemImageGo.SetActive(true);
                Container.HeroImageGo.SetActive(false);

                _currentAttack = _itemView.Levels[_currentLevel].Attack;
                _nextAttack = _itemView.Levels[_nextLevel].Attack;

                _currentHp = _itemView.Levels[_currentLevel].Health;
                _nextHp = _itemView.Levels[_nextLevel].Health;
            }
            else
            {
                _characterView = Manager.References.CharacterViews[_characterId];

                Container.HeroImage.sprite = Manager.LoadManager.GetSprite(_characterView.Image);
                Container.ItemName.text = _characterView.Name;

                Container.ItemImageGo.SetActive(false);
                Container.HeroImageGo.SetActive(true);

                _currentAttack = _characterView.Levels[_currentLevel].Attack;
                _nextAttack = _characterView.Levels[_nextLevel].Attack;

                _currentHp = _characterView.Levels[_currentLevel].Health;
                _nextHp = _characterView.Levels[_nextLevel].Health;
            }

            _attackValue = _currentAttack;
            _hpValue = _currentHp;
            // Example: current attack 10 and next 15 give 5. That shows as "+ 5", and the attack
            // counter then rises by 5 over CounterAttackDuration.
            _attackDif = (_nextAttack - _currentAttack);
            _healthDif = (_nextHp - _currentHp);


            Container.MainAttack.text = _currentAttack.ToString();
            Container.IncrementeAttack.text = "+ " + (int)_attackDif;

            Container.MainHp.text = _currentHp.ToString();
            Container.IncrementeHp.text = "+ " + (int)_healthDif;

            this.Manager.SoundManager.PlaySound("character_upgrade");

            // The coroutine only sets flags; the counting itself happens in Update.
            StartCoroutine(AnimationCoroutine());
        }

        IEnumerator AnimationCoroutine()
        {
            // At level zero (an unlock), attack and HP jump straight to their next-level values
            // without counting, and only the token counter starts, after 0.7 s. Otherwise tokens
            // start at 0.7 s and attack starts at DelayAttack.
            if (this._currentLevel.IsZero())
            {
                Container.Animation.Play("Unlock_Weapon_Animation");

                SetAttack();
                SetHp();

                yield return new WaitForSeconds(0.7f);

                _animateTokens = true;
            }
            else
            {
                Container.Animation.Play("Upgrade_Weapon_Animation");

                yield return new WaitForSeconds(0.7f);

                _animateTokens = true;

                // Measured from the end of the 0.7 s wait, so attack starts DelayAttack seconds
                // after the coroutine began.
                yield return new WaitForSeconds(Container.DelayAttack - 0.7f);

                this._animateAttack = true;

                // This wait starts after the attack wait has ended, so the time already waited
                // (DelayAttack, at least 0.7 s) is taken off and the HP counter starts at DelayHp.
                yield return new WaitForSeconds(Container.DelayHp - Mathf.Max(Container.DelayAttack, 0.7f));

                this._animateHp = true;
            }
        }

        public void Update()
        {
            // Each counter moves its value toward the target with Mathf.MoveTowards, which does
            // not overshoot. When its time runs out, it writes the exact final text and clears its
            // flag. Because of int truncation the label may trail by one until that final write.
            if (_animateAttack)
            {
                if (_counterAttack < CounterAttackDuration)
                {
                    _attackValue = Mathf.MoveTowards(_attackValue, _nextAttack, (_attackDif / CounterAttackDuration) * Time.deltaTime);

                    Container.MainAttack.text = ((int)_attackValue).ToString();
                }
                else
                {
                    SetAttack();
                }

                _counterAttack += Time.deltaTime;
            }

            if (_animateHp)
            {
                if (_counterHp < CounterHpDuration)
                {
                    _hpValue = Mathf.MoveTowards(_hpValue, _nextHp, (_healthDif / CounterHpDuration) * Time.deltaTime);

                    Container.MainHp.text = ((int)_hpValue).ToString();
                }
                else
                {
                    SetHp();
                }

                _counterHp += Time.deltaTime;
            }

            if (_animateTokens)
            {
                if (_counterTokens < CounterTokensDuration)
                {
                    // Tokens count down to 0. For example, 30 tokens over 1.5 s fall by 20 per
                    // second, from "30/30" to "0/30".
                    _tokensValue = Mathf.MoveTowards(_tokensValue, 0, (_tokensAmount / CounterTokensDuration) * Time.deltaTime);

                    Container.ItemTokens.text = (int)_tokensValue + "/" + _tokensAmount;
                }
                else
                {
                    Container.ItemTokens.text = "0/" + _tokensAmount;

                    _animateTokens = false;
                }

                _counterTokens += Time.deltaTime;
            }

            // Escape acts the same as the confirm button.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                CallConfirmButtonClick();
            }
        }

        /// <summary>
        /// Ends the HP counter and shows the exact next-level value. Update calls it when the
        /// counter's time is up, and AnimationCoroutine calls it directly for unlocks. SetAttack
        /// does the same for attack.
        /// </summary>
        void SetHp()
        {
            _animateHp = false;

            Container.MainHp.text = _nextHp.ToString();
        }

        void SetAttack()
        {
            _animateAttack = false;

            Container.MainAttack.text = _nextAttack.ToString();
        }

        protected override void OnHide()
        {
            Container.Animation.Stop();
        }

        public override void Dispose()
        {
            // Stops the animation coroutine first, so no pending wait can raise counter flags
            // after the screen is disposed.
            StopAllCoroutines();

            this.Container.ConfirmButton.onClick.RemoveListener(CallConfirmButtonClick);

            base.Dispose();
        }
    }
}
