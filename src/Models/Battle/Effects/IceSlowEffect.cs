/*
 * Multiplies the durations passed through ChangeDuration by an attack-speed modifier from the
 * view, and ends when its counter reaches zero.
 */
namespace Assets.Core.Models.Battle.Effects
{
	public class IceSlowEffect : EffectModelBase
	{
		private float _attackSpeedModifer;
		private float _counter;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			_attackSpeedModifer = EffectView.AttackSpeedModifer;
			_counter = Duration;
		}

		public override float ChangeDuration(float resultAmount)
		{
			// Unlike the int hooks, this stays a float, so a 1.0 duration with a 1.5 modifier
			// becomes exactly 1.5.
			resultAmount = resultAmount * _attackSpeedModifer;
			return resultAmount;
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
