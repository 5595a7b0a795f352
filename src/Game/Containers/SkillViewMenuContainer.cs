using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Containers {
  /// <summary>
  /// Skill line on the hero screen: icon and formatted description.
  /// </summary>
  public class SkillViewMenuContainer : MonoBehaviour {
    public Image SkillIcon;
    public Text SkillDescriptionLabel;
  }
}
