/*
 * Drives the item inventory dialog for one character and one equipment slot type. OnShow reads its
 * parameters, builds one selectable row per item view, and selects the requested, equipped or
 * first item. OnSelectItem moves the single OnUpgrade subscription to the new item and refreshes
 * the detail panel through OnUpgrade. The Confirm and Upgrade handlers read the current character
 * and item as shared state. OnHide and Dispose tear down the rows and subscriptions, so each
 * showing starts with an empty ItemPartViews.
 */
using System.Collections.Generic;
using Assets.Core.Extensions;
using Assets.Core.Game.Containers;
using Assets.Core.Game.Menu;
using Assets.Core.Models.Characters;
using Assets.Core.Models.Items;
using Assets.Core.Models.Items.Views;
using Assets.Core.Models.Skills;
using Assets.Core.Models.SkillModifers;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Assets.Core.Game.Dialogs
{
	public class InventoryScreenController : DialogController
	{
		public InventoryScreenContainer Container;
		
		private const string _upgradeText = "Upgrade";
		private const string _unlockText = "Unlock";

		private const string _backText = "Back";
		private const string _confirmText = "Confirm";

		private const string _unknownSignText = "?????";
		
		private const string _unknownWeaponText = "Unknown Weapon";
		private const string _unknownArmorText = "Unknown Armor";
		private const string _unknownHelmText = "Unknown Helm";
		private const string _unknownJewelryText = "Unknown Jewelry";
		
		private const string _collectText = "Collect Item Tokens in battles to unlock this Item.";
		
		private CharacterModel _currentCharacter;
		private ItemModel _currentItem;
		private ItemView _currentItemView;

		private const string _openBracketText = " (+";
		private const string _closeBracketText = ")";

		private string _parentScreen;
		private string _characterId;
		private string _itemType;

		/// <summary>
		/// Keyed by the ItemModel instances taken from User.Items, so OnShow can find the selected
		/// row with the same instance that OnSelectItem stores in _currentItem.
		/// </summary>
		public Dictionary<ItemModel, InventoryPartItemController> ItemPartViews = new Dictionary<ItemModel, InventoryPartItemController>();

		/// <summary>
		/// The listeners added here last for the whole controller and are removed only in Dispose;
		/// the upgrade button starts hidden and disabled until an item is selected.
		/// </summary>
		protected override void OnInit()
		{
			DialogId = "InventoryScreen";

			Container.UpgradeButton.onClick.AddListener(CallUpgradeButtonClick);
			
			EnableUpgradeButton(false);
			
			Container.ConfirmButton.onClick.AddListener(CallConfirmButtonClick);
		}

		/// <summary>
		/// Equips the current item only when it is unlocked (level not zero), then returns to the
		/// hero screen with the character and parent screen the dialog was opened with; for a
		/// locked item this acts as a plain Back button, matching the label set in OnUpgrade.
		/// </summary>
		private void CallConfirmButtonClick()
		{
			if (_currentItem != null && !_currentItem.CurrentLevel.IsZero())
			{
				_currentCharacter.SetItem(_currentItemView.ItemType, _currentItemView.Id);	
			}

			Manager.SoundManager.PlaySound("click");

			DialogsController.ShowDialog("HeroScreen", new Dictionary<string, object>
			{
				{"character_id", _characterId},
				{"parent_screen", _parentScreen},
			});
		}

		/// <summary>
		/// The current level, next level and next-level price are read before Upgrade(), so the
		/// upgrade screen receives the values as they stood before the upgrade; its parent_screen
		/// is this dialog so it can return here.
		/// </summary>
		private void CallUpgradeButtonClick()
		{
			if (_currentItem.CheckUpgrade())
			{
				var currentLevel = _currentItem.CurrentLevel;
				var nextLevel = _currentItem.NextLevel;
				var tokensAmount = _currentItem.ItemNextLevel.PriceAmount;

				_currentItem.Upgrade();

				var args = new Dictionary<string, object>
				{
					{"parent_screen", DialogId},
					{"item_id", _currentItem.Id},
					{"curentLevel", currentLevel},
					{"nextLevel", nextLevel},
					{"tokensAmount", tokensAmount},
				};

				Manager.SoundManager.PlaySound("click");
				DialogsController.ShowDialog("UpgradeScreen", args);
			}
		}

		/// <summary>
		/// Sets both the visual marker and the button's interactability, so a hidden button also
		/// ignores clicks.
		/// </summary>
		public void EnableUpgradeButton(bool state)
		{
			Container.UpgradeButtonActiveGo.SetActive(state);
			Container.UpgradeButton.interactable = state;
		}

		protected override void OnShow()
		{
			// Missing parameters fall back to defaults: the parent screen becomes the preparation
			// screen, and the character and slot type become empty strings.
			_parentScreen = GetParam("parent_screen", "PreparationScreen");
			_characterId = GetParam("character_id", string.Empty);
			_itemType = GetParam("item_type", string.Empty);

			var viewItems = Manager.References.ItemViews.GetItems(_characterId, _itemType);
			
			// With no items there is nothing to select, and the lookup of the current item below
			// would fail; the last showing's item is dropped so Confirm and Upgrade do not act on it.
			if (viewItems.Count == 0)
			{
				_currentItem = null;
				EnableUpgradeButton(false);
				return;
			}

			foreach (var itemView in viewItems)
			{
				var item = User.Items[itemView.Id];

				var go = Object.Instantiate(Container.InventoryPartItemPrefab);
				var partView = go.GetComponent<InventoryPartItemController>();
				partView.Init(Manager, User.Characters[_characterId], item, itemView);
				
				partView.OnSelectItem += OnSelectItem;
				
				partView.CachedTransform.SetParent(Container.ScrollObject, false);
				// Because all rows share one ToggleGroup, only one row can be toggled on at a
				// time.
				partView.Container.ItemToggle.group = Container.ToggleGroup;

				ItemPartViews.Add(item, partView);
			}

			_currentCharacter = User.Characters[_characterId];
			
			// The item choice falls back in order: an explicit item_id, then the item equipped in
			// the character's slot for this type, then the first listed view when both are empty.
			var itemId = GetParam<string>("item_id", _currentCharacter.Slots[_itemType]);

			if (string.IsNullOrEmpty(itemId))
			{
				itemId = viewItems[0].Id;
			}

			OnSelectItem(itemId);

			// This lookup relies on the selected item being among the rows built above; that row
			// is marked as default and toggled on to match the detail panel.
			var part = ItemPartViews[_currentItem];
			part.SetAsDefault();
			part.Container.ItemToggle.isOn = true;
		}

		/// <summary>
		/// Only one item is subscribed to OnUpgrade at a time: the old one is unhooked before the
		/// new one is hooked, and the panel is refreshed at once by passing the current level as
		/// both old and new.
		/// </summary>
		private void OnSelectItem(string newItemId)
		{
			if (_currentItem != null)
			{
				_currentItem.OnUpgrade -= OnUpgrade;
			}
			
			_currentItem = User.Items[newItemId];
			_currentItem.OnUpgrade += OnUpgrade;
			_currentItemView = Manager.References.ItemViews[newItemId];

			OnUpgrade(_currentItem.CurrentLevel, _currentItem.CurrentLevel);
		}

		/// <summary>
		/// Rebuilds the whole detail panel from the current item; the level arguments are not used,
		/// so any call simply refreshes the panel.
		/// </summary>
		private void OnUpgrade(string oldLevel, string newLevel)
		{
			EnableUpgradeButton(_currentItem.CheckUpgrade());
			
			var canUpgrade = _currentItem.CheckUpgrade();

			var itemView = Manager.References.ItemViews[_currentItem.Id];
			var levelIsZero = _currentItem.CurrentLevel.IsZero();
			// An item is shown as unknown only when it is at level zero and also has no tokens; a
			// level-zero item with tokens shows its real name but still shows the collect text and
			// ????? stats.
			var isLocked = levelIsZero && _currentItem.CurrentTokens == 0;
			
			var unknownName = string.Empty;
			// Slot types other than these four leave the unknown name empty.
			switch (_itemType)
			{
				case "head":
					unknownName = _unknownHelmText;
					break;
				case "chest":
					unknownName = _unknownArmorText;
					break;
				case "jewelry":
					unknownName = _unknownJewelryText;
					break;
				case "weapon":
					unknownName = _unknownWeaponText;
					break;
			}
			
			Container.NameLabel.text = isLocked ? unknownName : itemView.Name;

			if (levelIsZero)
			{
				Container.DescriptionLabel.text = _collectText;
			}
			else
			{
				var desc = itemView.Description;
				// Each modifier fills {0} and {1} in the description with its Damage and Heal
				// values.
				foreach (var modifId in itemView.SkillModifers)
				{
					var skillModifView = Manager.References.SkillModiferViews[modifId];
					desc = string.Format(desc, skillModifView.Damage, skillModifView.Heal);
				}
					
				Container.DescriptionLabel.text = desc;
			}
			
			Container.SetUpgradeButtonLabel(levelIsZero ? _unlockText : _upgradeText);
			
			if (levelIsZero)
			{
				Container.AttackAmountLabel.text = _unknownSignText;
				Container.HealthAmountLabel.text = _unknownSignText;
				
				Container.SkillGo.SetActive(false);
				
				Container.ConfirmButtonLabel.text = _backText;
			}
			else
			{
				// Each stat shows its current value plus the gain at the next level when an
				// upgrade is possible; for example, attack 10 now and 14 next shows "10 (+4)", and
				// without a possible upgrade only "10".
				var currAttack = itemView.Levels[_currentItem.CurrentLevel].Attack;
				var nextAttack = canUpgrade ? itemView.Levels[_currentItem.NextLevel].Attack : 0;
				var plusAttack = nextAttack - currAttack;

				Container.AttackAmountLabel.text = currAttack + (canUpgrade ? _openBracketText + plusAttack + _closeBracketText : string.Empty);
				
				var currHp = itemView.Levels[_currentItem.CurrentLevel].Health;
				var nextHp = canUpgrade ? itemView.Levels[_currentItem.NextLevel].Health : 0;
				var plusHp = nextHp - currHp;

				Container.HealthAmountLabel.text = currHp + (canUpgrade ? _openBracketText + plusHp + _closeBracketText : string.Empty);
				
				var skillId = string.Empty;
                
				// Only the first skill modifier's SkillId decides the skill icon, because the loop
				// breaks after one pass; an item with no modifiers hides the skill slot.
				foreach (var modifId in itemView.SkillModifers)
				{
					skillId = Manager.References.SkillModiferViews[modifId].SkillId;
					break;
				}

				if (!string.IsNullOrEmpty(skillId))
				{
					Container.SkillGo.SetActive(true);
					
					SkillView skillView = Manager.References.SkillViews[skillId];
					Container.SkillImage.sprite = Manager.LoadManager.GetSprite(skillView.Icon);
				}
				else
				{
					Container.SkillGo.SetActive(false);
				}
				
				Container.ConfirmButtonLabel.text = _confirmText;
			}
		}

		protected override void OnHide()
		{
			ClearViews();
		}

		/// <summary>
		/// Clearing the dictionary lets the next OnShow add rows again without duplicate keys,
		/// which Dictionary.Add would reject.
		/// </summary>
		private void ClearViews()
		{
			if (_currentItem != null)
			{
				_currentItem.OnUpgrade -= OnUpgrade;	
			}
			
			foreach (var part in ItemPartViews)
			{
				part.Value.OnSelectItem -= OnSelectItem;
				part.Value.Dispose();
			}
			
			ItemPartViews.Clear();
		}

		public void Update()
		{
			// Escape returns to the hero screen like Confirm, but without equipping anything.
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				Manager.SoundManager.PlaySound("click");
				
				DialogsController.ShowDialog("HeroScreen", new Dictionary<string, object>
				{
					{"character_id", _characterId},
					{"parent_screen", _parentScreen},
				});
			}
		}

		public override void Dispose()
		{
			base.Dispose();

			ClearViews();

			ItemPartViews = null;
			
			// Removes the two button listeners that OnInit added.
			Container.UpgradeButton.onClick.RemoveListener(CallUpgradeButtonClick);
			Container.ConfirmButton.onClick.RemoveListener(CallConfirmButtonClick);
		}
	}
}
