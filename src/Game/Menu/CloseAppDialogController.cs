/*
 * Confirmation dialog for quitting the application. Confirming calls Application.Quit. The cancel
 * button, the background button and Escape all go through the base background-click path, which
 * here plays a click and then hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Menu
{
    public class CloseAppDialogController : ModalDialogController
    {
        [Space]
        public Button CancelButton;

        protected override void OnInit()
        {
            base.OnInit();

            CancelButton.onClick.AddListener(OnBackButtonClick);
        }

        /// <summary>
        /// Goes through CallBackgroundButtonClick so the base class's guard ignores presses while
        /// the dialog is hidden or still animating.
        /// </summary>
        void OnBackButtonClick()
        {
            CallBackgroundButtonClick();
        }

        protected override void OnBackgroundButtonClick()
        {
            _manager.SoundManager.PlaySound("click");

            base.OnBackgroundButtonClick();
        }

        protected override void OnConfirmButtonClick()
        {
            Application.Quit();
        }

        public void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                this.OnBackButtonClick();
            }
        }

        public override void Dispose()
        {
            CancelButton.onClick.RemoveListener(OnBackButtonClick);

            base.Dispose();
        }
    }
}
