/*
 * Shows one inventory item for a character: whether that character has it equipped, a lock image
 * or the item's sprite, and its level, token and upgrade indicators, refreshed on each item
 * upgrade. Init clears the item's new and changed flags. Selecting the toggle highlights the
 * frame, gives click feedback unless SetAsDefault was called, and reports the item id through
 * OnSelectItem. Dispose unsubscribes and destroys CachedGo.
 */
using Assets.Core.Extensions;
using Assets.Core.Manager;
using Assets.Core.Models.Characters;
using Assets.Core.Models.Items;
using Assets.Core.Models.Items.Views;
using System;
using UnityEngine;

namespace Assets.Core.Game.Menu
{
    public class InventoryPartItemController : ControllerBase
    {
        private const string _maxText = "Max";
        private const string _lvlText = "Lvl ";
        private const string _slashText = "/";

        public Action<string> OnSelectItem;

        public Containers.InventoryPartItemContainer Container;

        private ItemModel _item;
        private GameManager _manager;
        private ItemView _itemView;
        private CharacterModel _characterModel;
        private bool _isDefault;

        public void Init(GameManager manager, CharacterModel characterModel, ItemModel item, ItemView itemView)
        {
            this._item = item;
            this._manager = manager;
            this._itemView = itemView;
            this._characterModel = characterModel;

            this._item.OnUpgrade += this.OnUpgrade;

            // Cleared as soon as the item is displayed. HeroPartItemController reads these flags
            // to decide its new and attention markers.
            _item.IsChange = false;
            _item.IsNew = false;

            Container.ItemToggle.onValueChanged.AddListener(this.CallItemToggleValueChanged);

            // The character's slot for this item type holds the equipped item's id; a match marks
            // this item as equipped.
            var itemId = this._characterModel.Slots[this._itemView.ItemType];
            var isEquipped = itemId == _itemView.Id;

            Container.EquippedGo.SetActive(isEquipped);

            // There are three display states. Level zero with no tokens shows the lock image and
            // hides details. Level zero with tokens shows the item's sprite, made transparent by
            // the alpha below. Any higher level shows the opaque sprite with details.
            if (item.CurrentLevel.IsZero() && item.CurrentTokens == 0)
            {
                Container.DetailsGo.SetActive(false);
                Container.ItemImage.sprite = _manager.LoadManager.GetSprite("UI/Lock_Part");
            }
            else
            {
                Container.DetailsGo.SetActive(true);
                Container.ItemImage.sprite = _manager.LoadManager.GetSprite(_itemView.Image);
            }

            var imageColor = Container.ItemImage.color;
            imageColor.a = item.CurrentLevel.IsZero() && item.CurrentTokens > 0 ? 0 : 1;
            Container.ItemImage.color = imageColor;

            OnUpgrade(_item.CurrentLevel, _item.CurrentLevel);
        }

        public void SetAsDefault()
        {
            _isDefault = true;
        }

        void OnUpgrade(string oldLevel, string newLevel)
        {
            // newLevel must parse as an integer. Level 0 leaves the label empty and the last index
            // of ItemLevels reads "Max". For example, with levels 0–4, level 4 reads Max and level
            // 2 reads "Lvl 2".
            var index = Convert.ToInt32(newLevel);

            if (index == 0)
            {
                Container.LevelLabel.text = string.Empty;
            }
            else
            {
                var maxIndex = _item.ItemLevels.Count - 1;

                Container.LevelLabel.text = index == maxIndex ? _maxText : _lvlText + _item.CurrentLevel;
            }

            Container.PartsLabel.text = _item.CurrentTokens + _slashText + _item.ItemLevels[_item.NextLevel].PriceAmount;
            Container.UpdateImage.enabled = _item.CheckUpgrade();
            Container.UpgradeGlowGo.SetActive(_item.CheckUpgrade());
        }

        void CallItemToggleValueChanged(bool state)
        {
            // The frame follows the toggle both ways. Only turning on gives feedback and reports
            // the id; after SetAsDefault the first selection is silent and the flag is then
            // cleared.
            Container.SelectedFrameImage.enabled = state;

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

                if (OnSelectItem != null)
                {
                    OnSelectItem(_item.Id);
                }
            }
        }

        public override void Dispose()
        {
            this._item.OnUpgrade -= OnUpgrade;

            this.Container.ItemToggle.onValueChanged.RemoveListener(CallItemToggleValueChanged);

            // Besides unsubscribing, disposing also destroys CachedGo.
            UnityEngine.Object.Destroy(CachedGo);
        }
    }
}
