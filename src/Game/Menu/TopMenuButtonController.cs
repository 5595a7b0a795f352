/*
 * Top menu tab built on a toggle. The active highlight follows the toggle state; turning on plays
 * the animation and raises OnButtonClick, and turning off stops the animation. Awake adds the
 * listener and matches the highlight to the toggle's starting state; OnDestroy removes the
 * listener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Menu
{
    public class TopMenuButtonController : MonoBehaviour
    {
        public Action OnButtonClick;

        public Toggle MenuButton;
        public GameObject ActiveGo;
        public Animation Animation;

        public void Awake()
        {
            this.MenuButton.onValueChanged.AddListener(this.CallOnClick);
            this.ActiveGo.SetActive(MenuButton.isOn);
        }

        void CallOnClick(bool state)
        {
            ActiveGo.SetActive(state);

            if (state)
            {
                Animation.Play();

                if (this.OnButtonClick != null)
                {
                    this.OnButtonClick();
                }
            }
            else
            {
                Animation.Stop();
            }
        }

        public void OnDestroy()
        {
            this.MenuButton.onValueChanged.RemoveListener(this.CallOnClick);
        }
    }
}
