/*
 * Builds one avatar per owned hero in the grid of its class each time it is shown, and joins all
 * avatar toggles into one toggle group. The hero id comes from the show parameters, or else the
 * current hero is used. OnSelectModel is the one path that refreshes the details panel: labels,
 * skill icons, upgrade button state and the preview model, replacing what the previous selection
 * created. Upgrade and equipment pass this screen's id to the upgrade and hero screens so they can
 * come back here; Confirm and Escape go to the preparation screen. Everything built is destroyed
 * on hide.
 */
using System.Collections.Generic;
using Assets.Core.Any;
using Assets.Core.Extensions;
using Assets.Core.Game.Containers;
using Assets.Core.Game.Menu;
using Assets.Core.Models.Characters;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Core.Game.Dialogs
{
	/// <summary>
	/// Hero roster grouped by class: shows the selected hero's stats, skills and model, and lets the
	/// player unlock or upgrade it, pick it as the current hero or open its equipment.
	/// </summary>
	public class HeroSelectionScreenController : DialogController
	{
		public HeroSelectionScreenContainer Container;

		private const string _upgradeText = "Upgrade";
		private const string _unlockText = "Unlock";

		private const string _backText = "Back";
		private const string _confirmText = "Confirm";

		/// <summary>
		/// Hero shown in the details panel; set by OnSelectModel, which OnShow calls before any
		/// button can be used.
		/// </summary>
		private CharacterModel _currentCharacter;
		private GameObject _characterGo;

		/// <summary>
		/// Keyed by hero model, so the avatar of the selected hero can be found from
		/// _currentCharacter.
		/// </summary>
		public Dictionary<CharacterModel, HeroAvatarViewController> AvatarViews = new Dictionary<CharacterModel, HeroAvatarViewController>();

		protected override void OnInit()
		{
			DialogId = "HeroSelectionScreen";

			Container.UpgradeButton.onClick.AddListener(CallUpgradeButtonClick);
			Container.ConfirmButton.onClick.AddListener(CallConfirmButtonClick);
			Container.EquipmentButton.onClick.AddListener(CallEquipmentButtonClick);
		}

		/// <summary>
		/// A hero id passed back by the upgrade or hero screen is selected again; otherwise the
		/// current hero is.
		/// </summary>
		protected override void OnShow()
		{
			foreach (var character in User.Characters)
			{
				var characterView = Manager.References.CharacterViews[character.Key];

				RectTransform grid;
				// Any class other than "damager" or "warrior", including an empty one, lands in
				// the support grid.
				switch (characterView.HeroClass)
				{
					case "damager":
						grid = Container.DamagersGrid;
						break;
					case "warrior":
						grid = Container.WarriorsGrid;
						break;
					default:
						grid = Container.SupportGrid;
						break;
				}

				var go = Object.Instantiate(Container.HeroAvatarViewPrefab);
				go.transform.SetParent(grid, false);

				var avatar = go.GetComponent<HeroAvatarViewController>();
				avatar.Init(Manager, character.Value, characterView);
				// Sharing one ToggleGroup means turning one avatar on turns the others off.
				avatar.Container.ItemToggle.group = Container.ToggleGroup;
				avatar.OnSelectModel += OnSelectModel;

				AvatarViews.Add(character.Value, avatar);
			}

			var characterId = GetParam<string>("character_id", User.CurrentCharacter.Id);

			// Selecting first sets _currentCharacter, which the next line uses to find the avatar
			// to mark as chosen.
			OnSelectModel(User.Characters[characterId]);

			var part = AvatarViews[_currentCharacter];
			part.SetAsDefault();
			part.Container.ItemToggle.isOn = true;
		}

		private void OnSelectModel(CharacterModel character)
		{
			_currentCharacter = character;

			var characterView = Manager.References.CharacterViews[character.Id];
			var levelIsZero = character.CurrentLevel.IsZero();

			Container.ClassIcon.sprite = Manager.LoadManager.GetSprite(characterView.HeroClassIcon);
			Container.CharacterName.text = characterView.Name;
			Container.CharacterDescription.text = characterView.Description;
			Container.CharacterAttackLabel.text = User.GetAttack(character.Id).ToString();
			Container.CharacterHealthLabel.text = User.GetHealth(character.Id).ToString();

			// Icons from the previous selection are destroyed first, so switching heroes does not
			// stack skill icons.
			ClearSkills();

			foreach (var skillId in characterView.Skills)
			{
				var go = Object.Instantiate(Container.SkillViewMenuSmallPrefab);
				go.transform.SetParent(Container.SkillsGrid.transform, false);

				var skill = go.GetComponent<SkillIconMenuController>();
				skill.Init(Manager, Manager.References.SkillViews[skillId]);

				Container.SkillsList.Add(skill);
			}

			// When no upgrade is possible, the button is both hidden and made non-interactive;
			// CallUpgradeButtonClick checks again before acting.
			var canUpgrade = character.CheckUpgrade();
			Container.UpgradeButtonActiveGo.SetActive(canUpgrade);
			Container.UpgradeButton.interactable = canUpgrade;
			Container.SetUpgradeButtonLabel(levelIsZero ? _unlockText : _upgradeText);

			// A locked hero cannot be picked, so Confirm only goes back.
			Container.ConfirmButtonLabel.text = levelIsZero ? _backText : _confirmText;

			// The previous selection's model is removed before a new one is placed in the same
			// preview spot.
			if (_characterGo != null)
				Object.Destroy(_characterGo);

			// A locked hero shows the hidden figure in place of its model.
			Container.HiddenHerroGo.SetActive(levelIsZero);

			if (!levelIsZero)
			{
				_characterGo = Object.Instantiate(Resources.Load<GameObject>(characterView.Prefab));
				_characterGo.transform.SetParent(Container.PreviewPlacer, false);

				var rot = _characterGo.AddComponent<HeroRotation>();
				rot.Speed = 0.2f;
				rot.Root = _characterGo.transform;
			}
		}

		private void CallUpgradeButtonClick()
		{
			if (!_currentCharacter.CheckUpgrade())
				return;

			// The arguments are read before Upgrade is called, so they carry the level, next level
			// and price from before the upgrade for the upgrade screen to show.
			var args = new Dictionary<string, object>
			{
				{"parent_screen", DialogId},
				{"character_id", _currentCharacter.Id},
				{"curentLevel", _currentCharacter.CurrentLevel},
				{"nextLevel", _currentCharacter.NextLevel},
				{"tokensAmount", _currentCharacter.CharacterNextLevel.PriceAmount},
			};

			_currentCharacter.Upgrade();

			Manager.SoundManager.PlaySound("click");
			DialogsController.ShowDialog("UpgradeScreen", args);
		}

		private void CallConfirmButtonClick()
		{
			// A hero at level zero is never made current, so for it Confirm only returns to the
			// preparation screen.
			if (!_currentCharacter.CurrentLevel.IsZero())
			{
				User.SetCurrentCharacter(_currentCharacter.Id);
			}

			Manager.SoundManager.PlaySound("click");
			DialogsController.ShowDialog("PreparationScreen", null);
		}

		private void CallEquipmentButtonClick()
		{
			Manager.SoundManager.PlaySound("click");

			DialogsController.ShowDialog("HeroScreen", new Dictionary<string, object>
			{
				{"character_id", _currentCharacter.Id},
				{"parent_screen", DialogId},
			});
		}

		/// <summary>
		/// Escape returns to the preparation screen without changing the current hero, unlike
		/// Confirm.
		/// </summary>
		public void Update()
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				Manager.SoundManager.PlaySound("click");
				DialogsController.ShowDialog("PreparationScreen", null);
			}
		}

		private void ClearSkills()
		{
			foreach (var skill in Container.SkillsList)
			{
				skill.Dispose();
				Object.Destroy(skill.gameObject);
			}

			Container.SkillsList.Clear();
		}

		private void ClearViews()
		{
			// Each avatar is unsubscribed before it is disposed and destroyed, so a destroyed
			// avatar never calls back into this screen.
			foreach (var avatar in AvatarViews)
			{
				avatar.Value.OnSelectModel -= OnSelectModel;
				avatar.Value.Dispose();
				Object.Destroy(avatar.Value.gameObject);
			}

			AvatarViews.Clear();

			ClearSkills();

			if (_characterGo != null)
				Object.Destroy(_characterGo);
		}

		protected override void OnHide()
		{
			ClearViews();
		}

		public override void Dispose()
		{
			base.Dispose();

			ClearViews();

			Container.UpgradeButton.onClick.RemoveListener(CallUpgradeButtonClick);
			Container.ConfirmButton.onClick.RemoveListener(CallConfirmButtonClick);
			Container.EquipmentButton.onClick.RemoveListener(CallEquipmentButtonClick);
		}
	}
}
