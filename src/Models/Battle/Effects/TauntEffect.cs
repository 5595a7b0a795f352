/*
 * Adds a ChangeTarget blocker to the target on play and removes it on destroy. Destroy is
 * triggered when the duration counter reaches zero.
 */
namespace Assets.Core.Models.Battle.Effects
{
	public class TauntEffect : EffectModelBase
	{
		private float _counter;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			_counter = Duration;
		}
		
		protected override void OnPlay()
		{
			TargetModel.Blockers.Add(PlayerActionType.ChangeTarget);

            base.OnPlay();
        }
		
		protected override void OnUpdate(float delta)
		{
			_counter -= delta;

            if (_counter <= 0)
			{
				// Destroy also clears OnTick through the base OnDestroy and then invokes
				// OnDestroyEffect.
				Destroy();                
			}
		}
		
		protected override void OnDestroy()
		{
			TargetModel.Blockers.Remove(PlayerActionType.ChangeTarget);

            base.OnDestroy();
        }
	}
}
