/*
 * Multiplies every heal amount passed through it by a modifier from the effect's view data, and
 * ends itself when the duration counter reaches zero.
 */
namespace Assets.Core.Models.Battle.Effects
{
	public class CurseEffect : EffectModelBase
	{
		private float _healModifer;
		private float _counter;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			_healModifer = EffectView.HealModifer;
			_counter = Duration;
		}
		
		public override int ChangeHealPlayer(int resultAmount, PlayerModel sourceModel)
		{
			// The result is truncated to int, so a modifier of 0.5 turns a heal of 7 into 3.
			return (int)(resultAmount * _healModifer);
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
