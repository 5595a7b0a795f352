/*
 * Inspector references for the hero selection screen: hero details and stats, preview placer,
 * skill icons, a toggle group with one grid per hero role, upgrade and confirm buttons, and avatar
 * and small-skill prefabs.
 */
using System.Collections.Generic;
using Assets.Core.Game.Menu;
using Assets.Core.Manager;
using Assets.Core.Models.Characters;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Containers {
  public class HeroSelectionScreenContainer : MonoBehaviour {
    public GameObject Root;

    [Space]
    public Button EquipmentButton;

    public Image ClassIcon;
    public Text CharacterName;
    public Text CharacterDescription;
    public Text CharacterAttackLabel;
    public Text CharacterHealthLabel;

    public GameObject HiddenHerroGo;
    public RectTransform PreviewPlacer;

    public GameObject SkillsGrid;
    /// <summary>
    /// Skill icon controllers that are assigned in the inspector.
    /// </summary>
    public List<SkillIconMenuController> SkillsList;

    [Space]
    public ToggleGroup ToggleGroup;

    /// <summary>
    /// Three grids for the three role groups, all sharing the same ToggleGroup.
    /// </summary>
    public RectTransform DamagersGrid;
    public RectTransform WarriorsGrid;
    public RectTransform SupportGrid;

    [Space]
    public Button UpgradeButton;
    /// <summary>
    /// The upgrade button has separate labels for its active and inactive looks, and
    /// UpgradeButtonActiveGo holds the active look.
    /// </summary>
    public Text UpgradeButtonActiveLabel;
    public Text UpgradeButtonInactiveLabel;
    public GameObject UpgradeButtonActiveGo;

    public Button ConfirmButton;
    public Text ConfirmButtonLabel;

    [Space]
    public GameObject HeroAvatarViewPrefab;
    public GameObject SkillViewMenuSmallPrefab;

    /// <summary>
    /// Writes the same text to both labels, so switching between the active and inactive looks
    /// never shows stale text.
    /// </summary>
    public void SetUpgradeButtonLabel(string str) {
      UpgradeButtonActiveLabel.text = str;
      UpgradeButtonInactiveLabel.text = str;
    }
  }
}
