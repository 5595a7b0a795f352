/*
 * Runs the pre-battle lobby: it shows the current hero's model, switches between the arena, raids
 * and adventure panels, starts and cancels battle searches, and places teammates reported by the
 * battle manager beside the hero. The _isFindStart flag ties these together. The battle button
 * sets it and starts FindBattle, while the cancel button and a resume from pause clear it. While
 * it is set, the Heroes and Equipment buttons do nothing and Update advances the search timer.
 * BattleManager events drive the rest: found teammates fill the left or right place, kicks free
 * them, and battle start switches to the battle level.
 */
using System;
using System.Collections.Generic;
using Assets.Core.Any;
using Assets.Core.Extensions;
using Assets.Core.Game.Battle.Players;
using Assets.Core.Game.Containers;
using Assets.Core.Game.Menu;
using Assets.Core.Models;
using Assets.Core.Models.Characters;
using Assets.Core.Models.Characters.Views;
using Assets.Core.Models.Items;
using Assets.Core.Models.Scene;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Assets.Core.Game.Dialogs
{
	public class PreparationScreenController : DialogController
	{
		public PreparationScreenContainer Container;

		/// <summary>
		/// Shows minutes with at least one digit and seconds padded to two; for example, 75 seconds
		/// shows "1:15".
		/// </summary>
		private const string _timerTemplate = "{0:D1}:{1:D2}";

		private GameObject _playerCharacterGo;
		/// <summary>
		/// Maps each found teammate to its model instance, so kick and cancel can destroy the right
		/// object.
		/// </summary>
		private Dictionary<Player, GameObject> _players = new Dictionary<Player, GameObject>();

		private bool _isFindStart;

		private int _idStateHide;
		private int _idStateShow;
		private int _idStateReady;

		private MenuController _menuController;
		
		/// <summary>
		/// _timeNew accumulates elapsed search time in seconds, and _time holds its last
		/// whole-second value, so the label is reformatted only when that value changes.
		/// </summary>
		private float _timeNew;
		private int _time;
		
		protected override void OnInit()
		{
			DialogId = "PreparationScreen";

			Container.SocialObject.Init(Manager, Container);
			Container.SocialObject.Hide();
			
			Container.AddLeftButton.onClick.AddListener(CallAddButton);
			Container.AddRightButton.onClick.AddListener(CallAddButton);
			Container.BattleButton.onClick.AddListener(CallBattleButtonClick);
			Container.CancelButton.onClick.AddListener(CallCancelBattleButtonClick);
			Container.HeroesButton.onClick.AddListener(CallHeroesButtonClick);
			Container.EquipmentButton.onClick.AddListener(CallEquipmentButtonClick);

			Manager.BattleManager.OnBattleStart += OnBattleStart;
			Manager.BattleManager.OnBattleFound += OnBattleFound;
			Manager.BattleManager.OnTeammateFound += OnTeammateFound;
			Manager.BattleManager.OnTeammateKick += OnTeammateKick;

			
			Container.ArenaButton.OnButtonClick += OnArenaButtonClick;
			Container.RaidsButton.OnButtonClick += OnRaidsButtonClick;
			Container.AdventureButton.OnButtonClick += OnAdventureButtonClick;

			var scene = (MenuSceneModel) Manager.GameSceneManager.CurrentScene;
			_menuController = scene.GetController();
			
			
			// Turns on the equipment marker if any item belonging to the current character is
			// flagged IsChange, and the heroes marker if any character is; each loop stops at the
			// first match.
			foreach (var item in User.Items)
			{
				var itemView = Manager.References.ItemViews[item.Key];
				
				if (itemView.CharacterId == User.CurrentCharacter.Id && item.Value.IsChange == true)
				{
					Container.EquipmentAttention.SetActive(true);
					break;
				}
			}
			
			foreach (var character in User.Characters)
			{
				if (character.Value.IsChange == true)
				{
					Container.HeroesAttention.SetActive(true);
					break;
				}
			}
			
			// The Animator trigger names are hashed once here and reused by the battle, cancel and
			// found handlers.
			_idStateHide = Animator.StringToHash("Hide");
			_idStateShow = Animator.StringToHash("Show");
			_idStateReady = Animator.StringToHash("Ready");
			
			Container.SearchingTimerLabel.text = string.Format(_timerTemplate, 0, 0);
			
			User.Energy.OnAmountChanged += OnAmountChanged;
			// Called once with placeholder amounts to set the battle button's initial state; the
			// handler ignores its arguments and reads User.Energy directly.
			OnAmountChanged(0, 0);
		}

		private void OnAmountChanged(int oldAmount, int newAmount)
		{
			Container.BattleButton.interactable = (User.Energy.Amount > 0);
		}
		
		private void CallAddButton()
		{
			Container.SocialObject.Show();
			Manager.SoundManager.PlaySound("click");
			Manager.AnalyticsManager.SendMenuInviteFriend();
		}
		
		/// <summary>
		/// Shows a fixed character's token progress toward its next level as tokens/price; for
		/// example, 3 tokens of a price of 10 shows "3/10". The raids tab does the same for another
		/// character.
		/// </summary>
		private void OnAdventureButtonClick()
		{
			var character = Manager.Player.Characters["Tank_6"];
			Container.AdventurePartsLabel.text  = character.CurrentTokens + "/" + character.CharacterNextLevel.PriceAmount;
			
			Container.ArenaContentGo.SetActive(false);
			Container.RaidsContentGo.SetActive(false);
			Container.AdventureContentGo.SetActive(true);
			
			Manager.SoundManager.PlaySound("click");
			Manager.AnalyticsManager.SendMenuAdventure();
		}

		private void OnArenaButtonClick()
		{
			Container.ArenaContentGo.SetActive(true);
			Container.RaidsContentGo.SetActive(false);
			Container.AdventureContentGo.SetActive(false);
		
			// Disables PlayerController on the hero model so it only displays; this requires that
			// OnShow has already created the model.
			PlayerController script = _playerCharacterGo.GetComponent<PlayerController>();
			
			script.enabled = false;
			
			Manager.SoundManager.PlaySound("click");
		}

		private void OnRaidsButtonClick()
		{
			var character = Manager.Player.Characters["DD_4"];
			Container.RaidsPartsLabel.text  = character.CurrentTokens + "/" + character.CharacterNextLevel.PriceAmount;
			
			Container.ArenaContentGo.SetActive(false);
			Container.RaidsContentGo.SetActive(true);
			Container.AdventureContentGo.SetActive(false);
			
			Manager.SoundManager.PlaySound("click");
			Manager.AnalyticsManager.SendMenuRaids();
		}

		/// <summary>
		/// The teammate's side is found from its model's parent transform; that side gets its
		/// loading marker back and the name Disconnected before the model is destroyed.
		/// </summary>
		private void OnTeammateKick(Player player)
		{
			var playerRoot = _players[player];
			
			_players.Remove(player);

			if (playerRoot.transform.parent == Container.PlayerLeftPlace)
			{
				Container.LoadingLeft.SetActive(true);
				Container.PlayerLeftName.text = "Disconnected";
			}
			else
			{
				Container.LoadingRight.SetActive(true);
				Container.PlayerRightName.text = "Disconnected";
			}
			
			Object.Destroy(playerRoot);
		}

		private void OnTeammateFound(Player player)
		{
			RectTransform place;
			// When both places are empty, the side is random: a roll from 51 to 99 picks the right
			// place and a roll from 0 to 50 picks the left. Otherwise the left place is used if it
			// is empty, and the right place if not.
			if (Container.PlayerLeftPlace.childCount == 0 && Container.PlayerRightPlace.childCount == 0)
			{
				place = Random.Range(0, 100) > 50 ? Container.PlayerRightPlace : Container.PlayerLeftPlace;
			}
			else
			{
				place = Container.PlayerLeftPlace.childCount == 0 ? Container.PlayerLeftPlace : Container.PlayerRightPlace;
			}

			if (place == Container.PlayerLeftPlace)
			{
				Container.LoadingLeft.SetActive(false);
				Container.PlayerLeftName.text = player.Name;
			}
			else
			{
				Container.LoadingRight.SetActive(false);
				Container.PlayerRightName.text = player.Name;
			}
			
			var characterView = Manager.References.CharacterViews[player.CurrentCharacter.Id];

			var res = Resources.Load<GameObject>(characterView.Prefab);
			
			var go = Object.Instantiate(res);
			go.transform.SetParent(place, false);
			
			// The teammate model is for display only: its PlayerController is disabled, and it
			// plays the Win trigger and the character's shop sound.
			var script = go.GetComponent<PlayerController>();
			script.enabled = false;
			
			var customScript = go.GetComponent<CustomCharacterController>();
			customScript.Animator.SetTrigger("Win");
			
			Manager.SoundManager.PlaySound(characterView.ShopSound);
			
			_players[player] = go;
		}

		private void CallBattleButtonClick()
		{
			// Does nothing while a search is already running or when energy is zero, which backs
			// up the button's interactable state.
			if (_isFindStart || User.Energy.Amount == 0)
				return;
			
			_isFindStart = true;

			// The timer restarts from zero for each search.
			_timeNew = 0;
			Container.SearchingTimerLabel.text = string.Format(_timerTemplate, 0, 0); 

			Container.RootAnimator.SetTrigger(_idStateHide);
			
			Container.LoadingLeft.SetActive(true);
			Container.LoadingRight.SetActive(true);

			Container.AddLeftButton.gameObject.SetActive(false);
			Container.AddRightButton.gameObject.SetActive(false);

			Container.BattleButton.gameObject.SetActive(false);
			Container.CancelButton.gameObject.SetActive(true);

			// Name changes in the top panel are blocked for the whole search and re-enabled on
			// cancel.
			_menuController.TopPanelController.EnableChangeName(false);

			Manager.BattleManager.FindBattle();
			Manager.SoundManager.PlaySound("click");
			
			var characterView = Manager.References.CharacterViews[Manager.Player.CurrentCharacter.Id];
			
			CustomCharacterController customScript = _playerCharacterGo.GetComponent<CustomCharacterController>();
			customScript.Animator.SetTrigger("Win");
			
			Manager.SoundManager.PlaySound(characterView.ShopSound);
		}

		/// <summary>
		/// Reverses CallBattleButtonClick step by step, stops matchmaking and destroys every
		/// teammate model, returning the lobby to its idle layout; with no search running it does
		/// nothing.
		/// </summary>
		private void CallCancelBattleButtonClick()
		{
			if (!_isFindStart)
				return;
			
			_isFindStart = false;

			Container.RootAnimator.SetTrigger(_idStateShow);

			Container.LoadingLeft.SetActive(false);
			Container.LoadingRight.SetActive(false);

			Container.AddLeftButton.gameObject.SetActive(true);
			Container.AddRightButton.gameObject.SetActive(true);

			Container.BattleButton.gameObject.SetActive(true);
			Container.CancelButton.gameObject.SetActive(false);

			_menuController.TopPanelController.EnableChangeName(true);

			Manager.BattleManager.StopFindBattle();

			foreach (var player in _players)
			{
				Object.Destroy(player.Value);
			}

			Container.PlayerLeftName.text = string.Empty;
			Container.PlayerRightName.text = string.Empty;
			
			_players.Clear();
			Manager.SoundManager.PlaySound("click");
		}

		/// <summary>
		/// When the battle starts, the menu is left by switching to the battle level.
		/// </summary>
		private void OnBattleStart()
		{
			Manager.GameSceneManager.SwitchLevel("battle", null);
		}

		private void OnBattleFound()
		{
			Container.RootAnimator.SetTrigger(_idStateReady);
		}

		private void CallHeroesButtonClick()
		{
			if(_isFindStart)
				return;

			Manager.SoundManager.PlaySound("click");
			
			Container.HeroesAttention.SetActive(false);
			DialogsController.ShowDialog("HeroSelectionScreen", null);
			
			Manager.AnalyticsManager.SendMenuChangeHero();
		}

		private void CallEquipmentButtonClick()
		{
			if(_isFindStart)
				return;

			Manager.SoundManager.PlaySound("click");
			Container.EquipmentAttention.SetActive(false);
			
			DialogsController.ShowDialog("HeroScreen", new Dictionary<string, object>
			{
				{"parent_screen", "PreparationScreen"},
			});
			
			Manager.AnalyticsManager.SendMenuEquipment();
		}
		
		/// <summary>
		/// Any previous hero model is destroyed before a new one is built from the current
		/// character's prefab, so repeated showings and hero changes never stack models.
		/// HeroRotation is attached with speed 0.2 and the model's transform as Root.
		/// </summary>
		protected override void OnShow()
		{
			CharacterView characterView = Manager.References.CharacterViews[User.CurrentCharacter.Id];
			
			if(_playerCharacterGo != null)
				Object.Destroy(_playerCharacterGo);

			GameObject res = Resources.Load<GameObject>(characterView.Prefab);
			
			_playerCharacterGo = Object.Instantiate(res);
			_playerCharacterGo.transform.SetParent(Container.PlayerPlace, false);

			var rot = _playerCharacterGo.AddComponent<HeroRotation>();
			rot.Speed = 0.2f;
			rot.Root = _playerCharacterGo.transform;
		}

		protected override void OnHide()
		{
			if(_playerCharacterGo != null)
				Object.Destroy(_playerCharacterGo);
		}

		public void Update()
		{
			if (_isFindStart)
			{
				_timeNew += Time.deltaTime;
				// The cast to int truncates, so the label changes once per whole second; for
				// example, 75 seconds splits into 1 minute and 15 seconds.
				if ((int)_timeNew != _time)
				{
					_time = (int)_timeNew;
					int m = (_time) / 60;
					int s = (_time) % 60;
					Container.SearchingTimerLabel.text = string.Format(_timerTemplate, m, s);
				}
			}

			// In this screen, Escape opens the close-app dialog rather than going back.
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				Manager.ModalDialogsManager.CloseAppDialog.Show();
			}
		}

		/// <summary>
		/// On resume, a search that is still running is cancelled unless the player's battle has
		/// already started; CallCancelBattleButtonClick itself returns early when no search is
		/// running.
		/// </summary>
		public void OnApplicationPause(bool pause)
		{
			if (!pause)
			{
				if (!Manager.Player.IsBattleStarted)
					CallCancelBattleButtonClick();
			}
		}

		/// <summary>
		/// Stops any search still running and releases every subscription and listener added in
		/// OnInit before disposing of the social panel.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();

			Manager.BattleManager.StopFindBattle();

			User.Energy.OnAmountChanged -= OnAmountChanged;
			
			Manager.BattleManager.OnBattleStart -= OnBattleStart;
			Manager.BattleManager.OnBattleFound -= OnBattleFound;
			Manager.BattleManager.OnTeammateKick -= OnTeammateKick;
			Manager.BattleManager.OnTeammateFound -= OnTeammateFound;

			Container.AddLeftButton.onClick.RemoveListener(CallAddButton);
			Container.AddRightButton.onClick.RemoveListener(CallAddButton);

			Container.CancelButton.onClick.RemoveListener(CallCancelBattleButtonClick);
			Container.BattleButton.onClick.RemoveListener(CallBattleButtonClick);

			Container.HeroesButton.onClick.RemoveListener(CallHeroesButtonClick);
			Container.EquipmentButton.onClick.RemoveListener(CallEquipmentButtonClick);

			Container.ArenaButton.OnButtonClick -= OnArenaButtonClick;
			Container.RaidsButton.OnButtonClick -= OnRaidsButtonClick;
			Container.AdventureButton.OnButtonClick -= OnAdventureButtonClick;
			
			Container.SocialObject.Dispose();
		}
	}
}
