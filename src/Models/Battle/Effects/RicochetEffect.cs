/*
 * Swaps the source's auto attack to a ricochet skill while the effect plays and resets it on
 * destroy. The effect ends itself when its duration counter runs out.
 */
namespace Assets.Core.Models.Battle.Effects
{
	public class RicochetEffect : EffectModelBase
	{
		private float _counter;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			_counter = Duration;
		}
		
		protected override void OnPlay()
		{
			// The auto attack that changes belongs to the source, not the target.
			SourceModel.SkillModels.SetAutoAttack("DD_2_ricochet_auto_attack");
		}
		
		protected override void OnDestroy()
		{
			SourceModel.SkillModels.ResetAttack();
		}
		
		protected override void OnUpdate(float delta)
		{
			_counter -= delta;
			
			if (_counter <= 0)
			{
				Destroy();
			}
		}
	}
}
