/*
 * Scales the incoming damage passed through it by a multiplier until its duration counts down to
 * zero.
 */
namespace Assets.Core.Models.Battle.Effects
{
	public class HunterMarkEffect : EffectModelBase
	{
		private float _damageModifer;
		private float _counter;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			// The damage multiplier is read from the view's DefenceModifer field, so a value of
			// 1.2 turns 50 damage into 60.
			_damageModifer = EffectView.DefenceModifer;
			_counter = Duration;
		}
		
		public override int ChangeGetDamagePlayer(int resultAmount, PlayerModel sourceModel)
		{
			resultAmount = (int)(resultAmount * _damageModifer);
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
