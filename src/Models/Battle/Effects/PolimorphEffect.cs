/*
 * Blocks the target's attack and cast actions from play until its duration counter reaches zero,
 * then removes both blockers.
 */
namespace Assets.Core.Models.Battle.Effects
{
	public class PolimorphEffect : EffectModelBase
	{
		private float _counter;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			_counter = Duration;
		}
		
		protected override void OnPlay()
		{
			TargetModel.Blockers.Add(PlayerActionType.Attack);
			TargetModel.Blockers.Add(PlayerActionType.Cast);
		}
		
		protected override void OnUpdate(float delta)
		{
			_counter -= delta;
			
			if (_counter <= 0)
			{
				Destroy();
			}
		}
		
		/// <summary>
		/// InvisibilityEffect overrides this without calling it, so its own blocker set replaces
		/// these.
		/// </summary>
		protected override void OnDestroy()
		{
			TargetModel.Blockers.Remove(PlayerActionType.Attack);
			TargetModel.Blockers.Remove(PlayerActionType.Cast);
		}
	}
}
