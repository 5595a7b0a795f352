/*
 * Inspector references for the game-over dialog: root, continue and background buttons, reward
 * placer with its item prefab, and the chest animator.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Containers {
  public class GameoverContainer : MonoBehaviour {
    public GameObject Root;

    [Space]
    public Button ContinueButton;
    public Button BackgroundButton;

    [Space]
    public Transform RewardPlacer;
    public GameObject RewardItemPrefab;

    public Animator ChestItemAnimator;
  }
}
