/*
 * A game-over dialog variant that sets its DialogId to "victory" before handing off to the base
 * initialisation.
 */
using Assets.Core.Game.Menu;
using Assets.Core.Manager;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Assets.Core.Game.Battle {
  public class VictoryController : GameoverController {
    protected override void OnInit() {
      DialogId = "victory";
      base.OnInit();
    }
  }
}
