/*
 * Drives one hero avatar in a selection list. Init binds a character model and its view, sets the
 * avatar sprite, and refreshes the level, token and upgrade indicators now and on each upgrade
 * event. When the toggle turns on, it plays a click unless SetAsDefault was called, and raises
 * OnSelectModel with the character. Dispose unsubscribes from both the model event and the toggle.
 */
using Assets.Core.Extensions;
using Assets.Core.Manager;
using Assets.Core.Models.Characters;
using Assets.Core.Models.Characters.Views;
using System;

namespace Assets.Core.Game.Menu
{
    public class HeroAvatarViewController : ControllerBase
    {
        private const string _maxText = "Max";
        private const string _lvlText = "Lvl ";
        private const string _slashText = "/";

        public Action<CharacterModel> OnSelectModel;

        public Containers.HeroAvatarViewContainer Container;

#pragma warning disable 414
        private GameManager _manager;

        private CharacterModel _character;
        private CharacterView _characterView;

        private bool _currentState;
        private bool _isDefault;
        public void Init(GameManager manager, CharacterModel character, CharacterView characterView)
        {
            _manager = manager;
            _character = character;
            _characterView = characterView;

            _character.OnUpgrade += OnUpgrade;

            Container.AvatarImage.sprite = _manager.LoadManager.GetSprite(_characterView.Image);
            Container.ItemToggle.onValueChanged.AddListener(CallAvatarToggleValueChanged);

            OnUpgrade(_character.CurrentLevel, _character.CurrentLevel);

            // Recorded after the first refresh so CallAvatarToggleValueChanged can ignore
            // callbacks that do not change the state.
            _currentState = Container.ItemToggle.isOn;
        }

        void OnUpgrade(string oldLevel, string newLevel)
        {
            var imageColor = Container.AvatarImage.color;
            // A hero still at level zero is drawn fully transparent; any other level is drawn
            // opaque.
            imageColor.a = _character.CurrentLevel.IsZero() ? 0 : 1;
            Container.AvatarImage.color = imageColor;

            // newLevel must parse as an integer. Level 0 shows no label, the last index of
            // CharacterLevels shows "Max", and other levels show "Lvl " plus the level. For
            // example, with six levels (0–5), level 5 reads Max and level 3 reads "Lvl 3".
            var index = Convert.ToInt32(newLevel);

            if (index == 0)
            {
                Container.LevelLabel.text = string.Empty;
            }
            else
            {
                var maxIndex = _character.CharacterLevels.Count - 1;

                Container.LevelLabel.text = index == maxIndex ? _maxText : _lvlText + _character.CurrentLevel;
            }

            // Tokens held over the price of the next level, e.g. "12/20".
            Container.PartsLabel.text = _character.CurrentTokens + _slashText + _character.CharacterLevels[_character.NextLevel].PriceAmount;
            Container.UpdateImage.enabled = _character.CheckUpgrade();
            Container.UpgradeGlowGo.SetActive(_character.CheckUpgrade());
        }

        public void SetAsDefault()
        {
            _isDefault = true;
        }

        void CallAvatarToggleValueChanged(bool state)
        {
            if (_currentState == state)
            {
                return;
            }

            // Only a switch to on selects the hero. After SetAsDefault, that first selection plays
            // no click or animation, and the flag is then cleared so later taps give feedback.
            if (state)
            {
                if (!_isDefault)
                {
                    Container.ClickAnimation.Play();
                    _manager.SoundManager.PlaySound("click");
                }
                else
                {
                    _isDefault = false;
                }

                if (OnSelectModel != null)
                {
                    OnSelectModel(_character);
                }
            }

            _currentState = state;
        }
        public override void Dispose()
        {
            _character.OnUpgrade -= OnUpgrade;

            Container.ItemToggle.onValueChanged.RemoveListener(CallAvatarToggleValueChanged);
        }
    }
}
