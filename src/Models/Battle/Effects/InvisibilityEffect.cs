/*
 * Keeps PolimorphEffect's countdown but replaces its play and destroy hooks. Blockers for being
 * targeted, attacking and taking damage are added on play and removed on destroy, and any skill
 * action ends the effect.
 */
namespace Assets.Core.Models.Battle.Effects
{
	public class InvisibilityEffect : PolimorphEffect
	{
		protected override void OnPlay()
		{
            TargetModel.Blockers.Add(PlayerActionType.SetTarget);
            TargetModel.Blockers.Add(PlayerActionType.Attack);
			TargetModel.Blockers.Add(PlayerActionType.GetDamage);
		}

		public override void ActivateSkillAction(string skillId)
		{ 
			Destroy();        
		}

        protected override void OnDestroy()
		{
            TargetModel.Blockers.Remove(PlayerActionType.SetTarget);
            TargetModel.Blockers.Remove(PlayerActionType.GetDamage);
			TargetModel.Blockers.Remove(PlayerActionType.Attack);

            // activate hidden attack
            if (!SourceModel.IsDead)
            {
                // Ending the effect while the source is alive gives the source a hidden_attack
                // effect with zero duration.
                SourceModel.SetEffect("hidden_attack", SourceModel, 0);
            }
        }
	}
}
