/*
 * When the action ends, applies EffectId to the single target with the lowest health fraction,
 * skipping dead targets and those blocking invisibility. That target becomes the only cached one
 * before the inherited teardown runs.
 */
namespace Assets.Core.Models.Battle.SkillActions
{
    public class InvisibilityModSkillAction : BlessSkillAction
    {
        protected override void OnDestroy()
        {
            var index = -1;
            var minHealth = float.MaxValue;

            for (var i = 0; i < Targets.Count; i++)
            {
                var model = Targets[i];

                // Blocked or dead targets are never candidates, even if they have the lowest
                // health.
                if (model.IsDead || model.CheckBlockers(PlayerActionType.Invisibility))
                    continue;

                var health = (float)model.Health / model.MaxHealth;

                if (health < minHealth)
                {
                    minHealth = health;
                    index = i;
                }
            }

            // Cleared after the scan, so if no target qualifies the cache ends up empty.
            CacheTargets.Clear();

            if (index != -1)
            {
                Targets[index].SetEffect(EffectId, PlayerModel, SkillView.EffectDuration);
                CacheTargets.Add(Targets[index]);
            }
           
            base.OnDestroy();
        }
    }
}
