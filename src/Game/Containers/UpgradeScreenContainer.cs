using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Containers {
  /// <summary>
  /// References for the upgrade screen. Either the item image or the hero image is shown.
  /// DelayAttack and DelayHp are seconds from the start of the upgrade clip.
  /// </summary>
  public class UpgradeScreenContainer : MonoBehaviour {
    public Animation Animation;

    [Space]
    public GameObject ItemImageGo;
    public Image ItemImage;
    public GameObject HeroImageGo;
    public Image HeroImage;
    public Text ItemName;
    public Text ItemTokens;

    [Space]
    public Text Level;
    public Text NewLevel;

    [Space]
    public Text MainAttack;
    public Text IncrementeAttack;
    public Text MainHp;
    public Text IncrementeHp;

    public float DelayAttack;
    public float DelayHp;

    [Space]
    public Button ConfirmButton;
  }
}
