/*
 * Runs an auto-attack projectile that can bounce to a second target. OnPrepare resolves the
 * primary enemy (the first target, or the first opponent when there are no targets) and, when
 * there are two or more targets, a ricochet enemy; it then faces the primary and fires the attack
 * trigger. After the base cast delay, OnPlay sends the projectile along a curved spline to the
 * primary. OnAnimated either hits the primary and re-aims the same spline at the ricochet enemy,
 * or hits and disposes. The two flight legs split the skill's interval and duration between them.
 */
using Assets.Core.Any;
using Assets.Core.Game.Battle.Players;
using UnityEngine;

namespace Assets.Core.Game.Battle.SkillActions {
  public class RicochetAutoAttackController : SkillActionController {
    [Space]
    public GameObject ProjectilePrefab;
    public GameObject HitPrefab;

    [Space]
    public float MidPointYOffset;
    public float HitPointYOffset;

    [Space]
    public string AttackTrigger = "Attack";

    protected PlayerController PlayerController;
    protected PlayerController EnemyController;
    protected PlayerController RicochetEnemyController;
    protected GameObject ProjectileGo;

    protected override void OnPrepare() {
      PlayerController = BattleController.Players[SkillAction.PlayerModel];

      EnemyController = SkillAction.Targets.Count == 0
        ? BattleController.Players[SkillAction.PlayerModel.OtherTeam[0]]
        : BattleController.Players[SkillAction.Targets[0]];

      // The ricochet enemy is only set when a second target exists. Otherwise it stays null and
      // OnAnimated takes the single-hit branch.
      if (SkillAction.Targets.Count > 1) {
        RicochetEnemyController = BattleController.Players[SkillAction.Targets[1]];
      }

      PlayerController.CachedTransform.LookAt(EnemyController.CachedTransform);

      if (!string.IsNullOrEmpty(AttackTrigger)) {
        PlayerController.GetCustomCharacterController().Animator.SetTrigger(AttackTrigger);
      }
    }

    protected override void OnPlay() {
      // When no primary enemy was resolved, nothing is launched.
      if (EnemyController == null) {
        return;
      }

      var pos = PlayerController.GetProjectileRoot().position;
      var rot = PlayerController.CachedTransform.rotation;
      ProjectileGo = Instantiate(ProjectilePrefab, pos, rot, BattleController.Container.PlayerRootTransform);
      var spline = ProjectileGo.GetComponent<SplineAnimation>();
      spline.From = PlayerController.GetProjectileRoot().position;

      Vector3 to = EnemyController.GetChestRoot().position;
      spline.To = to + Vector3.up * HitPointYOffset;

      Vector3 middlePoint = SplineAnimation.LineMiddle(spline.From, spline.To);
      spline.Point = middlePoint + Vector3.up * MidPointYOffset;

      // The first leg is timed to end at the skill's interval mark. With Interval 1.0 and
      // CastDelay 0.3, the flight takes 0.7 s, and OnPlay itself starts 0.3 s after the play
      // event.
      spline.Duration = SkillAction.SkillView.Interval - CastDelay;
      spline.OnAnimated += OnAnimated;
      spline.Play();
    }

    private void OnAnimated(SplineAnimation spline) {
      spline.OnAnimated -= OnAnimated;

      // Both conditions are checked, so a ricochet happens only when a second target exists and
      // was resolved at prepare time.
      if (SkillAction.Targets.Count > 1 && RicochetEnemyController != null) {
        CastHit(EnemyController);
        // The second leg starts where the first ended, at the primary's chest plus the offset, so
        // the bounce looks continuous.
        spline.From = spline.To;
        Vector3 to = RicochetEnemyController.GetChestRoot().position;
        spline.To = to + Vector3.up * HitPointYOffset;
        Vector3 middlePoint = SplineAnimation.LineMiddle(spline.From, spline.To);
        spline.Point = middlePoint + Vector3.up * MidPointYOffset;
        spline.OnAnimated += OnRicochet;
        // The second leg fills the rest of the skill's duration. With Duration 1.5 and Interval
        // 1.0, the bounce takes 0.5 s. Dispose is not called on this path, so teardown waits for
        // the skill action's destroy or cancel event.
        spline.Duration = SkillAction.Duration - SkillAction.SkillView.Interval;
        spline.Play();
      } else {
        if (ProjectileGo != null) {
          ProjectileGo.GetComponent<AutoDestruct>().Stop();
        }

        CastHit(EnemyController);
        Dispose();
      }
    }

    private void OnRicochet(SplineAnimation spline) {
      spline.OnAnimated -= OnRicochet;

      if (ProjectileGo != null) {
        ProjectileGo.GetComponent<AutoDestruct>().Stop();
      }

      CastHit(RicochetEnemyController);
    }

    /// <summary>
    /// The hit is skipped when there is no hit prefab or no controller. Otherwise it spawns at the
    /// controller's chest plus the offset, with the target's rotation, under the shared player
    /// root.
    /// </summary>
    private void CastHit(PlayerController controller) {
      if (HitPrefab != null && controller != null) {
        Vector3 pos = controller.GetChestRoot().position + Vector3.up * HitPointYOffset;
        Quaternion rot = controller.CachedTransform.rotation;
        Instantiate(HitPrefab, pos, rot, BattleController.Container.PlayerRootTransform);
      }
    }

    /// <summary>
    /// On cancel, the in-flight projectile's spline and auto-destruct are stopped before the base
    /// teardown destroys this controller.
    /// </summary>
    public override void CancelDispose() {
      if (ProjectileGo != null) {
        ProjectileGo.GetComponent<SplineAnimation>().Stop();
        ProjectileGo.GetComponent<AutoDestruct>().Stop();
      }

      base.CancelDispose();
    }
  }
}
