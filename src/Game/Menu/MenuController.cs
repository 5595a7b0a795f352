/*
 * Sets up the main menu. Init stores the game manager, initialises the top panel and the dialogs,
 * opens the preparation screen, starts the menu music and sets the ambient sky colour. If the
 * player's battle-started flag is still set, it also shows the leaver dialog. Dispose disposes
 * both child controllers and drops the references to them.
 */
using Assets.Core.Game.Dialogs;
using Assets.Core.Manager;
using UnityEngine;

namespace Assets.Core.Game.Menu
{
    public class MenuController : ControllerBase
    {
        public bool LockInput { get; set; }
        public GameManager Manager { get; private set; }

        public DialogsController DialogsController;
        public TopPanelController TopPanelController;
        public GameObject PlayerCamera;
        public Transform CanvasTransform;

        public void Init(GameManager manager)
        {
            this.Manager = manager;

            TopPanelController.Init(Manager);
            DialogsController.Init(manager);
            DialogsController.ShowDialog("PreparationScreen", null);

            LockInput = false;

            Manager.SoundManager.PlayBattleSound("menu_music");

            RenderSettings.ambientSkyColor = new Color(0.4776708f, 0.5481576f, 0.6985294f);

            if (Manager.Player.IsBattleStarted)
            {
                this.TopPanelController.Container.LeaverDialog.Show();
            }
        }

        public override void Dispose()
        {
            LockInput = false;

            this.DialogsController.Dispose();
            this.DialogsController = null;
            this.TopPanelController.Dispose();
            this.TopPanelController = null;
        }
    }
}
