/*
 * Modal dialog that appears when the request manager reports a lost connection, and stops battle
 * updates once it has fully shown. Both the confirm and the background button return to the menu
 * scene if a scene is loaded, clear the connection, and then hide the dialog through the base
 * class.
 */
namespace Assets.Core.Game.Menu
{
    public class ConnectionLostDialogController : ModalDialogController
    {
        protected override void OnInit()
        {
            this._manager.RequestManager.HasConnectionChange += HasConnectionChange;
        }

        /// <summary>
        /// Only a loss opens the dialog; a restored connection does nothing. Show ignores repeat
        /// calls while the dialog is visible or animating.
        /// </summary>
        private void HasConnectionChange(bool hasNetwork)
        {
            if (!hasNetwork)
            {
                Show();
            }
        }

        protected override void OnShown()
        {
            this._manager.BattleManager.UpdateActive = false;
        }

        protected override void OnConfirmButtonClick()
        {
            if (this._manager.GameSceneManager.CurrentScene != null)
            {
                this._manager.GameSceneManager.SwitchLevel("menu", null);
            }

            this._manager.RequestManager.ClearConnection();

            base.OnConfirmButtonClick();
        }

        protected override void OnBackgroundButtonClick()
        {
            if (this._manager.GameSceneManager.CurrentScene != null)
            {
                this._manager.GameSceneManager.SwitchLevel("menu", null);
            }

            this._manager.RequestManager.ClearConnection();

            base.OnBackgroundButtonClick();
        }

        public override void Dispose()
        {
            this._manager.RequestManager.HasConnectionChange -= HasConnectionChange;

            base.Dispose();
        }
    }
}
