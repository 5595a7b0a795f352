/*
 * Inspector references for the inventory screen: name, description and stat labels, the skill
 * image, a toggle group over a scroll area of item tiles, upgrade and confirm buttons, and the
 * item tile prefab.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Containers {
  public class InventoryScreenContainer : MonoBehaviour {
    public GameObject Root;

    [Space]
    public Text NameLabel;
    public Text DescriptionLabel;
    public Text AttackAmountLabel;
    public Text HealthAmountLabel;

    public GameObject SkillGo;
    public Image SkillImage;

    [Space]
    public ToggleGroup ToggleGroup;
    /// <summary>
    /// The scroll content that item tiles from InventoryPartItemPrefab are placed in.
    /// </summary>
    public RectTransform ScrollObject;

    [Space]
    public Button UpgradeButton;
    public Text UpgradeButtonActiveLabel;
    public Text UpgradeButtonInactiveLabel;
    public GameObject UpgradeButtonActiveGo;

    public Button ConfirmButton;
    public Text ConfirmButtonLabel;

    [Space]
    public GameObject InventoryPartItemPrefab;

    /// <summary>
    /// Writes the same text to both upgrade labels, so both button looks stay in step.
    /// </summary>
    public void SetUpgradeButtonLabel(string str) {
      UpgradeButtonActiveLabel.text = str;
      UpgradeButtonInactiveLabel.text = str;
    }
  }
}
