/*
 * Scales incoming damage by a defence multiplier from the view until its duration counts down to
 * zero.
 */
namespace Assets.Core.Models.Battle.Effects
{
	public class ShieldWallEffect : EffectModelBase
	{
		private float _defenceModifer;
		private float _counter;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			_defenceModifer = EffectView.DefenceModifer;
			_counter = Duration;
		}
		
		public override int ChangeGetDamagePlayer(int resultAmount, PlayerModel sourceModel)
		{
			// With a multiplier of 0.4, 25 damage becomes 10, and 26 also becomes 10 because the
			// int cast truncates 10.4.
			resultAmount = (int)(resultAmount * _defenceModifer);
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
