/*
 * Base for modal dialogs with a confirm button, a background button, and timed appear and hide
 * animations. Two flags gate every transition. Show works only when hidden and idle, and button
 * clicks only when shown and idle, so clicks during the 0.5 s animations and repeated Show calls
 * are ignored. Subclasses hook in through OnInit, OnShow, OnShown, OnHide and the two click
 * handlers. Init must run before Show.
 */
using Assets.Core.Manager;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Menu
{
    public abstract class ModalDialogController : ControllerBase
    {
        private const string _appearAnimation = "Dialog_Appear";
        private const string _hideAnimation = "Dialog_Hide";

        [Space]
        public GameObject Root;

        [Space]
        public Button ConfirmButton;
        public Button BackgroundButton;

        public Animation DialogAnimation;

        /// <summary>
        /// _isAnimate is set when a show or click starts and cleared when the matching 0.5 s delay
        /// coroutine ends. _isShow is the logical visibility and flips at once, not when the
        /// animation ends.
        /// </summary>
        private bool _isAnimate;
        private bool _isShow;

        protected GameManager _manager;

        public void Init(GameManager manager)
        {
            _manager = manager;

            ConfirmButton.onClick.AddListener(CallConfirmButtonClick);
            BackgroundButton.onClick.AddListener(CallBackgroundButtonClick);

            OnInit();
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnShow()
        { }

        protected virtual void OnShown()
        {
        }

        protected virtual void OnHide()
        {
        }

        /// <summary>
        /// The default handlers hide the dialog. An override that does not call Hide leaves
        /// _isAnimate set, which blocks further clicks and Show.
        /// </summary>
        protected virtual void OnConfirmButtonClick()
        {
            _manager.SoundManager.PlaySound("click");
            this.Hide();
        }

        protected virtual void OnBackgroundButtonClick()
        {
            this.Hide();
        }

        protected void CallConfirmButtonClick()
        {
            if (_isAnimate || !_isShow)
            {
                return;
            }

            _isAnimate = true;
            _isShow = false;

            this.OnConfirmButtonClick();
        }

        protected void CallBackgroundButtonClick()
        {
            if (_isAnimate || !_isShow)
            {
                return;
            }

            _isAnimate = true;
            _isShow = false;

            this.OnBackgroundButtonClick();
        }

        public void Show()
        {
            if (_isAnimate || _isShow)
            {
                return;
            }

            _isAnimate = true;
            _isShow = true;

            Root.SetActive(true);

            this.OnShow();

            DialogAnimation.Play(_appearAnimation);
            StartCoroutine(ShowDelay());
        }

        /// <summary>
        /// Hide has no guard of its own; the click wrappers that lead here have already updated
        /// both flags.
        /// </summary>
        protected void Hide()
        {
            this.OnHide();

            DialogAnimation.Play(_hideAnimation);
            StartCoroutine(HideDelay());
        }

        /// <summary>
        /// Root is deactivated only after the 0.5 s wait, so the hide animation stays visible while
        /// it plays.
        /// </summary>
        IEnumerator HideDelay()
        {
            yield return new WaitForSeconds(0.5f);
            Root.SetActive(false);
            _isAnimate = false;
        }

        IEnumerator ShowDelay()
        {
            yield return new WaitForSeconds(0.5f);
            this.OnShown();
            _isAnimate = false;
        }

        public override void Dispose()
        {
            StopAllCoroutines();

            ConfirmButton.onClick.RemoveListener(CallConfirmButtonClick);
            BackgroundButton.onClick.RemoveListener(CallBackgroundButtonClick);
        }
    }
}
