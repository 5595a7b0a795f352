/*
 * Mass cast that, once the skill action is destroyed, spawns EffectPrefab next to each living
 * member of the caster's own team, then runs the base teardown.
 */
using Assets.Core.Game.Battle.Players;
using UnityEngine;

namespace Assets.Core.Game.Battle.SkillActions {
  public class SelfTeamCastSkillController : MassSkillCastController {
    public GameObject EffectPrefab;

    public override void OnDestroySkillAction() {
      if (EffectPrefab != null) {
        foreach (var target in PlayerController.PlayerModel.SelfTeam) {
          if (target.IsDead) {
            continue;
          }

          PlayerController targetController = BattleController.Players[target];
          // The effect is parented to the target's parent with worldPositionStays false, so the
          // prefab's local offset applies relative to that parent.
          Instantiate(EffectPrefab, targetController.CachedTransform.parent, false);
        }
      }

      base.OnDestroySkillAction();
    }
  }
}
