/*
 * References for one inventory item tile: toggle and click animation, glow, details and equipped
 * markers, item and frame images, level and parts labels, and add, new and attention markers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Containers {
  public class InventoryPartItemContainer : MonoBehaviour {
    public GameObject Root;

    [Space]
    public Animation ClickAnimation;

    public Toggle ItemToggle;
    public GameObject GlowGo;
    public GameObject UpgradeGlowGo;
    public GameObject DetailsGo;
    public GameObject EquippedGo;

    [Space]
    public Image ItemImage;

    public Image SelectedFrameImage;

    [Space]
    public Image UpdateImage;

    public Text LevelLabel;
    public Text PartsLabel;

    [Space]
    public GameObject AddImageGo;

    public GameObject IsNew;
    public GameObject Attention;
  }
}
