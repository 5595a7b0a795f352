/*
 * Inspector references for the battle HUD: canvas, spectators label, help button, counter, skill
 * slots, health-bar root, stance buttons, leaver notice, bad-connection indicator, and the prefabs
 * spawned into them.
 */
using System.Collections.Generic;
using Assets.Core.Game.Battle;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Assets.Core.Game.Containers {
  public class BattleUiContainer : MonoBehaviour {
    public Canvas Canvas;
    public GameObject Root;

    [Space]
    public Text SpectatorsLabel;
    public Button HelpButton;
    
    [Space]
    public CounterController CounterController;

    /// <summary>
    /// Anchor rects for skill buttons, filled from SkillViewPrefab, which carries a
    /// SkillViewContainer.
    /// </summary>
    [Space]
    public List<RectTransform> SkillPlacers;

    [Space]
    public RectTransform HealthRoot;

    [Space]
    public GameObject StanceGo;
    public Animator StanceAnimator;
    public Button StanceAttackButton;
    public Button StanceDefenceButton;

    [Space]
    public Text LeaverNotifLabel;
    public Animation LeaverNotifAnimation;

    public GameObject BadConnectionGo;

    /// <summary>
    /// Prefabs instantiated at runtime for skill buttons, health bars and text, and the target
    /// markers and line.
    /// </summary>
    [Space]
    public GameObject SkillViewPrefab;
    public GameObject HealthBarPrefab;
    public GameObject HealthTextPrefab;
    public GameObject EnemyTargetPrefab;
    public GameObject SelfTargetPrefab;
    public GameObject TargetLinePrefab;
  }
}
