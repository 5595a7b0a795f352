/*
 * Heals the target by an amount based on the source's level, first on the first update and then
 * after every interval set in the view. It stops early if the target dies and ends when the
 * duration runs out.
 */
namespace Assets.Core.Models.Battle.Effects
{
	public class HealingTouchEffect : EffectModelBase
	{
		private float _counter;
		private float _interval;
		private int _heal;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			_heal = EffectView.GetHeal(SourceModel.Character.CurrentLevel);
			
			_counter = Duration;
			// Starting at zero makes the first update apply a heal immediately.
			_interval = 0;
		}
		
		protected override void OnUpdate(float delta)
		{
			_counter -= delta;
			_interval -= delta;
			
			if (_interval <= 0)
			{
				if (TargetModel.IsDead)
				{
					Destroy();
					return;
				}
				
				if (OnTick != null)
				{
					OnTick();
				}
				
				TargetModel.ChangeHealth(_heal);
				_interval = EffectView.Interval;
			}
			
			if (_counter <= 0)
			{
				Destroy();
			}
		}
	}
}
