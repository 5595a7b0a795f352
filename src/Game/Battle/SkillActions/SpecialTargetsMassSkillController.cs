/*
 * On destroy, spawns EffectPrefab at every cached target of the skill action, then runs the base
 * teardown. Unlike the self-team variant, there is no IsDead check, so dead targets get the effect
 * too.
 */
using Assets.Core.Game.Battle.Players;
using UnityEngine;

namespace Assets.Core.Game.Battle.SkillActions {
  public class SpecialTargetsMassSkillController : MassSkillCastController {
    public GameObject EffectPrefab;


    public override void OnDestroySkillAction() {
      if (EffectPrefab != null) {
        foreach (var target in SkillAction.CacheTargets) {
          PlayerController targetController = BattleController.Players[target];
          Instantiate(EffectPrefab, targetController.CachedTransform.parent, false);
        }
      }

      base.OnDestroySkillAction();
    }
  }
}
