/*
 * References for a hero avatar tile: click animation, selection toggle, glow objects, avatar and
 * update images, and level and parts labels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Containers {
  public class HeroAvatarViewContainer : MonoBehaviour {
    public Animation ClickAnimation;
    public Toggle ItemToggle;
    public GameObject GlowGo;
    public GameObject UpgradeGlowGo;

    [Space]
    public Image AvatarImage;

    [Space]
    public Image UpdateImage;
    public Text LevelLabel;
    public Text PartsLabel;
  }
}
