/*
 * Holds the image, transform and sprite list used to show a number counter in the battle HUD.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Containers {
  public class CounterContainer : MonoBehaviour {
    public GameObject Root;
    
    public Image NemberImage;
    public RectTransform NemberTransform;

    /// <summary>
    /// Sprites that a counter picks from to show a number.
    /// </summary>
    public List<Sprite> NumberSprites;
  }
}
