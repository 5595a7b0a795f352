/*
 * Inspector references for the hero screen: confirm button, skills grid, the four equipment slot
 * rects, class icon and stat labels, character placement, and the prefabs for skill info and item
 * slots.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Containers {
  public class HeroScreenContainer : MonoBehaviour {
    public GameObject Root;

    [Space]
    public Button ConfirmButton;

    [Space]
    public RectTransform SkillsGrid;

    [Space]
    public RectTransform WeaponObject;
    public RectTransform HeadObject;
    public RectTransform ChestObject;
    public RectTransform BootsObject;

    [Space]
    public Image ClassIcon;
    public Text CharacterName;
    public Text CharacterLevel;
    public Text AttackAmount;
    public Text HealthAmount;

    [Space]
    public RectTransform CharacterPlace;
    public GameObject HiddenHerroGo;

    [Space]
    public GameObject SkillInfoPrefab;
    public GameObject ItemSlotPrefab;
  }
}
