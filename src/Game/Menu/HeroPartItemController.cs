/*
 * Shows one equipment slot of a given type for a character: an add image when the slot is empty,
 * otherwise the item's sprite. It scans every item of that type for the character in the player's
 * items. It shows a "new" marker if any item is new, or an attention marker when none is new but
 * some have changed. Toggling the slot reports the slot type through OnItemClick.
 */
using Assets.Core.Manager;
using Assets.Core.Models.Items;
using Assets.Core.Models.Items.Views;
using System;

namespace Assets.Core.Game.Menu
{
    public class HeroPartItemController : ControllerBase
    {
        public Action<string> OnItemClick;

        public Containers.InventoryPartItemContainer Container;

        private ItemModel _item;
        private GameManager _manager;
        private ItemView _itemView;
        private bool _isEmpty;
        private string _typeItem;

        public void Init(GameManager manager, ItemModel item, string typeItem, string characterId)
        {
            _item = item;
            _manager = manager;
            _typeItem = typeItem;
            // A null item means an empty slot. The item-view lookup and sprite assignment are
            // skipped in that case.
            _isEmpty = _item == null;

            if (!_isEmpty)
            {
                _itemView = _manager.References.ItemViews[item.Id];
            }

            Container.ItemToggle.onValueChanged.AddListener(CallItemToggleValueChanged);

            Container.AddImageGo.SetActive(_isEmpty);
            Container.ItemImage.enabled = !_isEmpty;

            if (!_isEmpty)
            {
                Container.ItemImage.sprite = _manager.LoadManager.GetSprite(_itemView.Image);
            }

            var inventory = _manager.References.ItemViews.GetItems(characterId, typeItem);
            var isNew = false;
            var isChange = false;

            foreach (var itemView in inventory)
            {
                // Each listed item view id is looked up in the player's items, so each such id has
                // to be present there.
                var current = _manager.Player.Items[itemView.Id];

                if (current.IsNew)
                {
                    isNew = true;
                }

                if (current.IsChange)
                {
                    isChange = true;
                }
            }

            Container.GlowGo.SetActive(false);
            Container.IsNew.SetActive(isNew);
            // The new marker takes priority: attention shows only when no item is new and at least
            // one has changed.
            Container.Attention.SetActive(!isNew && isChange);
        }

        /// <summary>
        /// Fires on both on and off changes, passing the slot type either way.
        /// </summary>
        void CallItemToggleValueChanged(bool state)
        {
            if (OnItemClick != null)
            {
                OnItemClick(_typeItem);
            }
        }

        public override void Dispose()
        {
            Container.ItemToggle.onValueChanged.RemoveListener(CallItemToggleValueChanged);
        }
    }
}
