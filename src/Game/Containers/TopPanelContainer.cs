using Assets.Core.Game.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Containers {
  /// <summary>
  /// References for the menu's top panel: player name with its rename dialog, energy and rating.
  /// </summary>
  public class TopPanelContainer : MonoBehaviour {
    public Text PlayerNameText;
    public Button ChangeNameButton;
    public GameObject AttentionGo;

    [Space]
    public Text EnergyAmount;
    public Animation EnergyDropAnimation;
    public Text FameAmount;

    [Space]
    public RenameDialogController RenameDialog;
    public LeaverDialogController LeaverDialog;
  }
}
