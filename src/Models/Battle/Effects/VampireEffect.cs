/*
 * On each AttackPlayer notification, it fires OnTick and heals its own target by a share of the
 * attack's result amount. It ends once the duration counter reaches zero.
 */
namespace Assets.Core.Models.Battle.Effects
{
	public class VampireEffect : EffectModelBase
	{
		private float _counter;
		private float _healModifer;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			_healModifer = EffectView.HealModifer;
			_counter = Duration;
		}

		public override void AttackPlayer(PlayerModel targetModel, int resultAmount, int sourceAmount, AttackType type)
		{
			if (!TargetModel.IsDead)
			{
				if (OnTick != null)
				{
					OnTick();
				}
				
				// A result of 40 with a 0.25 modifier heals 10, and the player healed is
				// TargetModel, not the attacked player passed in.
				TargetModel.ChangeHealth((int)(resultAmount * _healModifer));
			}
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
