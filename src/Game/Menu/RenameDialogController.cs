/*
 * Dialog for changing the player's name. Each typed character passes through
 * TextHelper.CorrectChar with the input field's font. On confirm, the whole text passes through
 * TextHelper.CorrectName before it is saved. The field is prefilled with the current name only
 * once the player has already changed it.
 */
using Assets.Core.Any;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Menu
{
    public class RenameDialogController : ModalDialogController
    {
        [Space]
        public InputField InputText;
        private Font _inputTextFont;

        protected override void OnInit()
        {
            this._inputTextFont = this.InputText.textComponent.font;
            this.InputText.onValidateInput = OnValidateInput;
        }

        protected override void OnConfirmButtonClick()
        {
            var playerName = TextHelper.CorrectName(_inputTextFont, this.InputText.text);

            // The name is saved only when the corrected result is non-empty and differs from the
            // current name; the dialog hides either way.
            if (this._manager.Player.Name != playerName && playerName != string.Empty)
            {
                this._manager.Player.SetPlayerName(playerName);
            }

            base.OnConfirmButtonClick();
        }

        protected override void OnShow()
        {
            if (this._manager.Player.IsNameChanged)
            {
                this.InputText.text = this._manager.Player.Name;
            }
        }

        char OnValidateInput(string text, int charIndex, char addedChar)
        {
            return TextHelper.CorrectChar(_inputTextFont, addedChar);
        }

        public override void Dispose()
        {
            this.InputText.onValidateInput = null;

            base.Dispose();
        }
    }
}
