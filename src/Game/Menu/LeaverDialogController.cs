/*
 * Modal notice with a fixed "-10" amount. Hiding it resets the player's battle-started flag, which
 * MenuController checks before showing this dialog.
 */
using UnityEngine.UI;

namespace Assets.Core.Game.Menu
{
    public class LeaverDialogController : ModalDialogController
    {
        [UnityEngine.Space]
        public Text AmountLabel;

        protected override void OnInit()
        {
            AmountLabel.text = "-10";
        }

        protected override void OnHide()
        {
            _manager.Player.ResetBattleStarted();
        }
    }
}
