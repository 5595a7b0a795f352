/*
 * Basic cast. On prepare, it finds the first cached target that is non-null and alive, optionally
 * turns the caster toward it, fires the cast trigger and spawns CastPrefab on the caster.
 * EnemyController stays null when no target qualifies, and subclasses must handle that case, as
 * TargetSkillCastController does in OnPlay.
 */
using Assets.Core.Game.Battle.Players;
using Assets.Core.Models.Battle;
using UnityEngine;

namespace Assets.Core.Game.Battle.SkillActions {
  public class SimpleCastController : SkillActionController {
    public GameObject CastPrefab;

    [Space]
    public string CastTrigger = "Cast";

    protected PlayerController PlayerController;
    protected PlayerController EnemyController;

    /// <summary>
    /// Subclasses can clear this flag to keep the caster's facing while still recording
    /// EnemyController.
    /// </summary>
    protected bool _lookAtTarget = true;

    protected override void OnPrepare() {
      PlayerController = BattleController.Players[SkillAction.PlayerModel];

      if (SkillAction.CacheTargets.Count > 0) {
        foreach (PlayerModel t in SkillAction.CacheTargets) {
          if (t != null && !t.IsDead) {
            EnemyController = BattleController.Players[t];
            if (_lookAtTarget) {
              PlayerController.CachedTransform.LookAt(EnemyController.CachedTransform);
            }

            // The loop stops at the first living target, so later cached targets are ignored.
            break;
          }
        }
      }

      if (!string.IsNullOrEmpty(CastTrigger)) {
        PlayerController.GetCustomCharacterController().Animator.SetTrigger(CastTrigger);
      }

      if (CastPrefab != null) {
        // The prefab is parented to the caster with worldPositionStays false, so it follows the
        // caster and keeps its own local offset.
        Instantiate(CastPrefab, PlayerController.CachedTransform, false);
      }
    }
  }
}
