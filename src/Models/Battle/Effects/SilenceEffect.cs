/*
 * Adds a cast blocker to the target when played and removes it on destroy, which happens once the
 * duration counter reaches zero.
 */
namespace Assets.Core.Models.Battle.Effects
{
	public class SilenceEffect : EffectModelBase
	{
		private float _counter;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			// The counter is only counted down by OnUpdate, which the base calls only while the
			// effect is playing.
			_counter = Duration;
		}

		protected override void OnPlay()
		{
			TargetModel.Blockers.Add(PlayerActionType.Cast);

            base.OnPlay();
		}
		
		protected override void OnUpdate(float delta)
		{
			_counter -= delta;
			
			if (_counter <= 0)
			{
				Destroy();
			}
		}
		
		protected override void OnDestroy()
		{
			TargetModel.Blockers.Remove(PlayerActionType.Cast);

            base.OnDestroy();
        }
	}
}
