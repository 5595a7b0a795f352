using Assets.Core.Game.Characters;
using Assets.Core.Game.Menu;
using Assets.Core.Manager;
using Assets.Core.Models.Arena;
using Assets.Core.Models.Equipment;
using Assets.Core.Models.Progression;
using Assets.Core.Models.Raid;
using Assets.Core.Response;
using Assets.Core.Utils.Extensions;
using Assets.Core.Utils.Services;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Assets.Core.Game.Battle {
  public class VictoryController : GameoverController {
    /// <summary>
    /// DialogId has to be set before base.OnInit, which uses it.
    /// </summary>
    protected override void OnInit() {
      DialogId = "victory";
      base.OnInit();
    }
  }
}
