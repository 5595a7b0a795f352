using Assets.Core.Game.Menu;
using UnityEngine;

namespace Assets.Core.Manager
{
    /// <summary>
    /// The dialogs that stay over every scene; both are set in the boot scene.
    /// </summary>
    public class ModalDialogsManager : MonoBehaviour
    {
        public CloseAppDialogController CloseAppDialog;
        public ConnectionLostDialogController ConnectionLostDialog;

        public void Init(GameManager manager)
        {
            CloseAppDialog.Init(manager);
            ConnectionLostDialog.Init(manager);
        }
    }
}
