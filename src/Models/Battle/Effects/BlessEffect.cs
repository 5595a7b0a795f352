/*
 * Scales the heal and incoming damage amounts passed through it by two multipliers from the
 * effect's view data, and destroys itself once its duration has counted down to zero.
 */
namespace Assets.Core.Models.Battle.Effects
{
	public class BlessEffect : EffectModelBase
	{
		private float _defenceModifer;
		private float _healModifer;
		private float _counter;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			_healModifer = EffectView.HealModifer;
			_defenceModifer = EffectView.DefenceModifer;
			_counter = Duration;
		}
		
		public override int ChangeHealPlayer(int resultAmount, PlayerModel sourceModel)
		{
			// The cast to int truncates toward zero, so a heal of 15 with a modifier of 1.5 gives
			// 22, not 23.
			resultAmount = (int)(resultAmount * _healModifer);
			return resultAmount;
		}

        public override int ChangeGetDamagePlayer(int resultAmount, PlayerModel sourceModel)
		{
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
