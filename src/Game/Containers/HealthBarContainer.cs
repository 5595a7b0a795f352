/*
 * References for a health bar: root, fill image and name label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Containers {
  public class HealthBarContainer : MonoBehaviour {
    public GameObject Root;

    [Space]
    public Image BarImage;
    public Text NameLabel;
  }
}
