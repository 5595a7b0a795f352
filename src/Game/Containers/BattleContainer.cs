/*
 * Scene references for the battle field: the game camera, per-team lists of placement and
 * health-bar anchors, and root objects. The skill action controllers parent projectiles and hit
 * effects under PlayerRootTransform.
 */
using System.Collections.Generic;
using Assets.Core.Game.Battle;
using UnityEngine;

namespace Assets.Core.Game.Containers {
  public class BattleContainer : MonoBehaviour {
    public Camera GameCamera;
    public Transform GameCameraTransform;

    /// <summary>
    /// The placer and health-placer lists come in pairs per team. Each is a list of transforms set
    /// in the inspector.
    /// </summary>
    public List<Transform> FirstTeamPlacer;
    public List<Transform> FirstTeamHealthPlacer;

    public List<Transform> SecondTeamPlacer;
    public List<Transform> SecondTeamHealthPlacer;

    public GameObject PlayerRootGo;
    public Transform PlayerRootTransform;

    public GameObject EnemyesRootGo;
    public Transform EnemyesRootTransform;

    public CrowdController CrowdController;
  }
}
