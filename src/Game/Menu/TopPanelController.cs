/*
 * Top bar of the menu showing the player's name, energy and PvP rating. Init also initialises the
 * rename and leaver dialogs. It subscribes to the player's name, energy and rating events and
 * calls each handler once with the current value, so the labels start filled. While energy is
 * below its maximum, Update appends a countdown to the next energy update. Dispose removes the
 * three subscriptions.
 */
using Assets.Core.Extensions;
using Assets.Core.Manager;
using Assets.Core.Models.Resources;
using Assets.Core.Request;
using System;
using UnityEngine;

namespace Assets.Core.Game.Menu
{
    public class TopPanelController : ControllerBase
    {
        /// <summary>
        /// Two digits each for minutes and seconds, e.g. 3 and 7 give " (03:07)".
        /// </summary>
        const string _timerTemplate = " ({0:D2}:{1:D2})";

        public Containers.TopPanelContainer Container;

        GameManager _manager;

        bool _animate;

        RecoveryResource _energy;
        long _time;

        public void Init(GameManager manager)
        {
            this._manager = manager;
            this._energy = _manager.Player.Energy;

            this.Container.RenameDialog.Init(this._manager);
            this.Container.AttentionGo.SetActive(!this._manager.Player.IsNameChanged);

            this.Container.LeaverDialog.Init(_manager);

            this._manager.Player.OnSetPlayerName += this.OnSetPlayerName;
            this.OnSetPlayerName(this._manager.Player.Name);

            this._manager.Player.Energy.OnAmountChanged += OnEnergyChanged;
            // Passing the same value as old and new fills the label without playing the drop
            // animation, which needs the new amount to be lower.
            this.OnEnergyChanged(_manager.Player.Energy.Amount, _manager.Player.Energy.Amount);

            this._manager.Player.OnPvPRatingChanged += OnPvPRatingChanged;
            this.OnPvPRatingChanged(_manager.Player.PvPRating, _manager.Player.PvPRating);

            this.Container.ChangeNameButton.onClick.AddListener(CallChangeNameButtonClick);
        }

        void CallChangeNameButtonClick()
        {
            this.Container.RenameDialog.Show();
            _manager.SoundManager.PlaySound("click");
        }

        public void EnableChangeName(bool state)
        {
            Container.ChangeNameButton.interactable = state;
        }

        void OnSetPlayerName(string newName)
        {
            this.Container.PlayerNameText.text = newName;
            Container.AttentionGo.SetActive(!this._manager.Player.IsNameChanged);
        }

        void OnEnergyChanged(int oldAmount, int newAmount)
        {
            if (newAmount < oldAmount)
            {
                Container.EnergyDropAnimation.Play();
            }

            Container.EnergyAmount.text = newAmount.ToString();
            // The countdown in Update runs only while energy is below its maximum.
            _animate = _energy.Amount < _energy.MaxAmount;
        }

        public void Update()
        {
            if (_animate)
            {
                // Recomputed every frame, but the label is rewritten only when the value changes.
                // Treated as seconds: with 4 energy and 125 left, it shows "4 (02:05)".
                var delay = _energy.NextUpdateTs - _manager.Player.TimeNow;

                if (delay != _time)
                {
                    _time = delay;

                    var minutes = _time / 60;
                    var seconds = _time % 60;
                    var value = String.Format(_timerTemplate, minutes, seconds);

                    Container.EnergyAmount.text = _energy.Amount + value;
                }
            }
        }

        void OnPvPRatingChanged(int oldAmount, int newAmount)
        {
            Container.FameAmount.text = newAmount.ToString();
        }

        public override void Dispose()
        {
            this._manager.Player.OnSetPlayerName -= OnSetPlayerName;
            this._manager.Player.Energy.OnAmountChanged -= OnEnergyChanged;
            this._manager.Player.OnPvPRatingChanged -= OnPvPRatingChanged;
        }
    }
}
