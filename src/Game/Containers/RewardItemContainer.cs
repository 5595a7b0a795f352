/*
 * References for one reward tile in the game-over dialog: click animation, item image and parts
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Containers {
  public class RewardItemContainer : MonoBehaviour {
    [Space]
    public Animation ClickAnimation;

    [Space]
    public Image ItemImage;
    public Text PartsLabel;
  }
}
