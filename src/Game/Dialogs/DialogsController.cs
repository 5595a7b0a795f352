using System.Collections.Generic;
using Assets.Core.Manager;

namespace Assets.Core.Game.Dialogs
{
    /// <summary>
    /// Holds the dialogs of a scene (filled in the scene) and shows one of them at a time.
    /// </summary>
    public class DialogsController : ControllerBase
    {
        public List<DialogController> Dialogs = new List<DialogController>();

        private DialogController _currentDialog;

        public void Init(GameManager manager)
        {
            foreach (var dialog in Dialogs)
            {
                dialog.Init(this, manager);
            }
        }

        /// <summary>
        /// Hides the open dialog, then shows the dialog with this id.
        /// </summary>
        public void ShowDialog(string dialogId, Dictionary<string, object> param)
        {
            if (_currentDialog != null)
            {
                _currentDialog.Hide();
            }

            _currentDialog = Dialogs.Find(dialog => dialog.DialogId == dialogId);
            _currentDialog.Show(param);
        }

        public override void Dispose()
        {
            foreach (var dialog in Dialogs)
            {
                dialog.Dispose();
            }
            _currentDialog = null;
        }
    }
}
