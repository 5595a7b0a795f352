/*
 * Panel that temporarily takes the place of the preparation screen's player place. Show hides the
 * player place and shows this object with the token progress of the character "Heal_4". Hide
 * reverses both and is also reached from the confirm button, with a click sound. Init must run
 * first to supply the manager and container.
 */
using Assets.Core.Manager;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Menu
{
    public class SocialObjectController : ControllerBase
    {
        public Button ConfirmButton;

        public Text SocialPartsLabel;

        Containers.PreparationScreenContainer _container;

        GameManager _manager;

        public void Init(GameManager manager, Containers.PreparationScreenContainer container)
        {
            _container = container;
            _manager = manager;
            UpdateCachedFields();

            ConfirmButton.onClick.AddListener(ConfirmButtonClick);
        }

        void ConfirmButtonClick()
        {
            _manager.SoundManager.PlaySound("click");
            Hide();
        }

        public void Hide()
        {
            _container.PlayerPlace.gameObject.SetActive(true);
            CachedGo.SetActive(false);
        }

        public void Show()
        {
            var social = _manager.Player.Characters["Heal_4"];

            SocialPartsLabel.text = social.CurrentTokens + "/" + social.CharacterNextLevel.PriceAmount;
            _container.PlayerPlace.gameObject.SetActive(false);
            CachedGo.SetActive(true);
        }

        public override void Dispose()
        {
            ConfirmButton.onClick.RemoveListener(ConfirmButtonClick);
        }
    }
}
