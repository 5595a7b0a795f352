/*
 * Inspector references for the pre-battle screen: mode tabs and their content roots, ratings, add
 * and loading slots on both sides, the search timer, navigation buttons with attention markers,
 * player places and names, and the social object.
 */
using Assets.Core.Game.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Containers {
  public class PreparationScreenContainer : MonoBehaviour {
    [Space]
    public GameObject Root;
    public Animator RootAnimator;

    [Space]
    public GameObject ArenaContentGo;
    public GameObject AdventureContentGo;

    public GameObject RaidsContentGo;

    [Space]
    public TopMenuButtonController ArenaButton;

    public TopMenuButtonController AdventureButton;
    /// <summary>
    /// The adventure and raids buttons each have a parts label.
    /// </summary>
    public Text AdventurePartsLabel;

    public TopMenuButtonController RaidsButton;
    public Text RaidsPartsLabel;

    [Space]
    public Button RatingsButton;

    [Space]
    public Button AddLeftButton;
    public Button AddRightButton;
    public GameObject LoadingLeft;
    public GameObject LoadingRight;
    [Space]
    public Text SearchingTimerLabel;

    public Button HeroesButton;
    public GameObject HeroesAttention;
    public Button BattleButton;
    public Button EquipmentButton;
    public GameObject EquipmentAttention;
    public Button CancelButton;

    [Space]
    public RectTransform PlayerPlace;

    /// <summary>
    /// The left and right places each have a matching name label.
    /// </summary>
    public RectTransform PlayerLeftPlace;
    public RectTransform PlayerRightPlace;

    public Text PlayerLeftName;
    public Text PlayerRightName;

    [Space]
    public SocialObjectController SocialObject;
  }
}
