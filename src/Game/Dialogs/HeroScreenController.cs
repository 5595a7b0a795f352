/*
 * Fills the hero screen from the Player and References each time it is shown, and tears down
 * everything it built when it is hidden or disposed. OnShow reads the hero id and the screen to
 * return to from the show parameters. It then adds one skill line per skill of the hero and one
 * item slot per slot type, and spawns a rotating model for a hero whose level is not zero. The
 * parent screen and the hero id are passed on to the inventory, so a chain of screens can return
 * to where it started.
 */
using System.Collections.Generic;
using Assets.Core.Any;
using Assets.Core.Extensions;
using Assets.Core.Game.Containers;
using Assets.Core.Game.Menu;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Core.Game.Dialogs
{
	/// <summary>
	/// One hero's details: stats with its items, skills with descriptions, and an item slot per
	/// item type that opens the inventory of that slot.
	/// </summary>
	public class HeroScreenController : DialogController
	{
		public HeroScreenContainer Container;

		private const string _levelText = "Level ";

		/// <summary>
		/// Dialog to return to on Confirm or Escape; it is passed on to the inventory, which can
		/// bring it back here unchanged.
		/// </summary>
		private string _parentScreen;
		private string _characterId;
		private GameObject _characterGo;

		/// <summary>
		/// Views built in OnShow; ClearViews destroys them and empties both lists, so every show
		/// starts from nothing.
		/// </summary>
		private List<SkillViewMenuController> _skillViews = new List<SkillViewMenuController>();
		private List<HeroPartItemController> _itemViews = new List<HeroPartItemController>();

		protected override void OnInit()
		{
			DialogId = "HeroScreen";

			Container.ConfirmButton.onClick.AddListener(CallConfirmButtonClick);
		}

		/// <summary>
		/// Without a character_id the current hero is shown.
		/// </summary>
		protected override void OnShow()
		{
			_parentScreen = GetParam("parent_screen", "PreparationScreen");
			_characterId = GetParam("character_id", User.CurrentCharacter.Id);

			// Both lookups index by the id, so it must exist in the player's characters and in the
			// character views.
			var character = User.Characters[_characterId];
			var characterView = Manager.References.CharacterViews[_characterId];

			Container.ClassIcon.sprite = Manager.LoadManager.GetSprite(characterView.HeroClassIcon);
			Container.CharacterName.text = characterView.Name;
			Container.CharacterLevel.text = _levelText + character.CurrentLevel;
			Container.AttackAmount.text = User.GetAttack(_characterId).ToString();
			Container.HealthAmount.text = User.GetHealth(_characterId).ToString();

			foreach (var skillId in characterView.Skills)
			{
				var go = Object.Instantiate(Container.SkillInfoPrefab);
				go.transform.SetParent(Container.SkillsGrid, false);

				var skill = go.GetComponent<SkillViewMenuController>();
				skill.Init(Manager, Manager.References.SkillViews[skillId]);

				_skillViews.Add(skill);
			}

			// Each call reads the hero's Slots by its key, so all four keys must be present for
			// the screen to open.
			AddItemSlot(Container.WeaponObject, "weapon");
			AddItemSlot(Container.HeadObject, "head");
			AddItemSlot(Container.ChestObject, "chest");
			AddItemSlot(Container.BootsObject, "jewelry");

			// A hero at level zero shows the hidden figure and gets no model, so _characterGo is
			// only created when this is false.
			var levelIsZero = character.CurrentLevel.IsZero();
			Container.HiddenHerroGo.SetActive(levelIsZero);

			if (!levelIsZero)
			{
				_characterGo = Object.Instantiate(Resources.Load<GameObject>(characterView.Prefab));
				_characterGo.transform.SetParent(Container.CharacterPlace, false);

				var rot = _characterGo.AddComponent<HeroRotation>();
				rot.Speed = 0.2f;
				rot.Root = _characterGo.transform;
			}
		}

		/// <summary>
		/// An empty slot gets a null item and shows the add icon.
		/// </summary>
		private void AddItemSlot(RectTransform place, string itemType)
		{
			var itemId = User.Characters[_characterId].Slots[itemType];

			var go = Object.Instantiate(Container.ItemSlotPrefab);
			go.transform.SetParent(place, false);

			var part = go.GetComponent<HeroPartItemController>();
			part.Init(Manager, string.IsNullOrEmpty(itemId) ? null : User.Items[itemId], itemType, _characterId);
			// Removed again in ClearViews before the part is destroyed, so a destroyed slot never
			// calls back here.
			part.OnItemClick += OnItemClick;

			_itemViews.Add(part);
		}

		private void OnItemClick(string itemType)
		{
			Manager.SoundManager.PlaySound("click");

			DialogsController.ShowDialog("InventoryScreen", new Dictionary<string, object>
			{
				{"character_id", _characterId},
				{"item_type", itemType},
				{"parent_screen", _parentScreen},
			});
		}

		private void CallConfirmButtonClick()
		{
			Manager.SoundManager.PlaySound("click");

			// Only the hero id goes back, so the parent screen opens with this same hero selected.
			DialogsController.ShowDialog(_parentScreen, new Dictionary<string, object>
			{
				{"character_id", _characterId},
			});
		}

		public void Update()
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				CallConfirmButtonClick();
			}
		}

		private void ClearViews()
		{
			foreach (var skill in _skillViews)
			{
				// Each view is disposed before its object is destroyed, so it can release what it
				// holds while still alive.
				skill.Dispose();
				Object.Destroy(skill.gameObject);
			}

			_skillViews.Clear();

			foreach (var part in _itemViews)
			{
				part.OnItemClick -= OnItemClick;
				part.Dispose();
				Object.Destroy(part.gameObject);
			}

			_itemViews.Clear();

			if (_characterGo != null)
				Object.Destroy(_characterGo);
		}

		/// <summary>
		/// Called by DialogController.Hide before the object is deactivated, so the next Show
		/// rebuilds from current player data.
		/// </summary>
		protected override void OnHide()
		{
			ClearViews();
		}

		public override void Dispose()
		{
			base.Dispose();

			ClearViews();

			Container.ConfirmButton.onClick.RemoveListener(CallConfirmButtonClick);
		}
	}
}
