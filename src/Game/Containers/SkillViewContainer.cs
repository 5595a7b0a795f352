/*
 * References for one battle skill button. SkillController sets SkillIcon, uses SkillOverlay's fill
 * for cooldown and blocking, listens on SkillButton and plays SkillAnimation when the skill
 * becomes ready.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Containers {
  public class SkillViewContainer : MonoBehaviour {
    public GameObject Root;

    [Space]
    public Image SkillIcon;

    public Image SkillOverlay;
    public Button SkillButton;

    public Animation SkillAnimation;
  }
}
