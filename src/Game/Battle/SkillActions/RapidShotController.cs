/*
 * Fires one projectile at a single target each time the skill action raises its rapid-shot event.
 * OnPrepare picks the target (the first listed target, or the first opposing team member when the
 * list is empty), turns the caster toward it, and stores the hit position, hit rotation and chest
 * point in fields. Each later event reads those stored values, so OnPrepare must run before the
 * first event. Each event starts its own coroutine, which triggers the animation, waits, spawns
 * the projectile and flies it along a curved spline; OnAnimated then spawns the hit effect.
 */
using Assets.Core.Any;
using Assets.Core.Models.Battle.SkillActions;
using UnityEngine;

namespace Assets.Core.Game.Battle.SkillActions {
  public class RapidShotController : SkillActionController {
    [Space]
    public GameObject ProjectilePrefab;
    public GameObject HitPrefab;

    [Space]
    public float MidPointYOffset;
    public float HitPointYOffset;

    [Space]
    public string ShotTrigger = "Extra2";

    private Players.PlayerController _playerController;

    private GameObject _projectileGo;
    private Vector3 _pos;
    private Quaternion _rot;
    private Vector3 _to;

    private RapidShotSkillAction _rapidShotSkillAction;

    protected override void OnPrepare() {
      _playerController = BattleController.Players[SkillAction.PlayerModel];
      var targetController =
        SkillAction.Targets.Count == 0
          ? BattleController.Players[SkillAction.PlayerModel.OtherTeam[0]]
          : BattleController.Players[SkillAction.Targets[0]];

      _playerController.CachedTransform.LookAt(targetController.CachedTransform);
      // These values are captured once at prepare time, so every shot aims at where the target's
      // chest was then, even if the target moves later.
      _pos = targetController.GetChestRoot().position + Vector3.up * HitPointYOffset;
      _rot = targetController.CachedTransform.rotation;
      _to = targetController.GetChestRoot().position;

      _rapidShotSkillAction = (RapidShotSkillAction)SkillAction;
      // This subscription is removed in OnDestroySkillAction, which keeps the handler from
      // outliving this controller.
      _rapidShotSkillAction.OnRapidShot += OnRapidShot;
    }

    private void OnRapidShot() {
      StartCoroutine(Shot());
    }

    private System.Collections.IEnumerator Shot() {
      if (!string.IsNullOrEmpty(ShotTrigger)) {
        _playerController.GetCustomCharacterController().Animator.SetTrigger(ShotTrigger);
      }

      // Every event starts a separate coroutine, so events closer together than 0.4 s give
      // overlapping shots, and _projectileGo ends up holding only the most recent projectile.
      yield return new WaitForSeconds(0.4f);
      var pos = _playerController.GetProjectileRoot().position;
      var rot = _playerController.CachedTransform.rotation;
      _projectileGo = Instantiate(ProjectilePrefab, pos, rot, BattleController.Container.PlayerRootTransform);
      var spline = _projectileGo.GetComponent<SplineAnimation>();

      SetSplineParams(spline);

      spline.Duration = 0.1f;
      spline.OnAnimated += OnAnimated;
      spline.Play();
    }

    private void OnAnimated(SplineAnimation splineAnimation) {
      splineAnimation.OnAnimated -= OnAnimated;
      splineAnimation.GetComponent<AutoDestruct>().Stop();
      // _pos equals _to plus HitPointYOffset, the same point the spline ends at. For a chest at
      // y=1.2 with an offset of 0.3, both the projectile and the hit effect land at y=1.5.
      Instantiate(HitPrefab, _pos, _rot, BattleController.Container.PlayerRootTransform);
    }

    /// <summary>
    /// Virtual so that subclasses can reshape the flight path. The control point is the line middle
    /// raised by MidPointYOffset, so a positive offset bends the path upward.
    /// </summary>
    protected virtual void SetSplineParams(SplineAnimation spline) {
      spline.From = _playerController.GetProjectileRoot().position;

      spline.To = _to + Vector3.up * HitPointYOffset;

      var middlePoint = SplineAnimation.LineMiddle(spline.From, spline.To);

      spline.Point = middlePoint + Vector3.up * MidPointYOffset;
    }

    public override void OnDestroySkillAction() {
      _rapidShotSkillAction.OnRapidShot -= OnRapidShot;
      base.OnDestroySkillAction();
    }
  }
}
