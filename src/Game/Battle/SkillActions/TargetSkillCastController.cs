/*
 * Extends the simple cast. After the cast delay, it spawns SpellPrefab at the origin of the first
 * living target's parent and turns it toward the caster. Nothing spawns when no living target was
 * found in OnPrepare.
 */
using Assets.Core.Game.Battle.Players;
using UnityEngine;

namespace Assets.Core.Game.Battle.SkillActions {
  public class TargetSkillCastController : SimpleCastController {
    public GameObject SpellPrefab;

    protected override void OnPlay() {
      if (EnemyController != null) {
        var fire = Instantiate(SpellPrefab, EnemyController.CachedTransform.parent);
        fire.transform.localPosition = Vector3.zero;
        fire.transform.LookAt(PlayerController.CachedTransform);
      }
    }
  }
}
