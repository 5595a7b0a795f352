/*
 * Applies the same auto-attack swap and damage scaling as WerebearEffect but adds no cast blocker
 * to the target. Only the source's auto attack changes on play and is reset on destroy, and
 * destroy comes once the duration counter reaches zero.
 */
namespace Assets.Core.Models.Battle.Effects
{
	public class WerebearModEffect : EffectModelBase
	{
		private float _defenceModifer;
		private float _attackModifer;
		private float _counter;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			_attackModifer = EffectView.AttackModifer;
			_defenceModifer = EffectView.DefenceModifer;
			_counter = Duration;
		}
		
		public override int ChangeAttackPlayer(PlayerModel target, int resultAmount, AttackType type)
		{
			if (type == AttackType.AutoAttack)
			{
				// With a modifier of 1.5, an auto attack of 21 becomes 31, since the int cast
				// drops the .5.
				resultAmount = (int)(resultAmount * _attackModifer);
			}
			
			return resultAmount;
		}
		
		public override int ChangeGetDamagePlayer(int resultAmount, PlayerModel sourceModel)
		{
			// Incoming damage is scaled for every source, whatever the attack type.
			resultAmount = (int)(resultAmount * _defenceModifer);
			return resultAmount;
		}

		protected override void OnPlay()
		{
			SourceModel.SkillModels.SetAutoAttack("Heal_1_wearbear_auto_attack");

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
			SourceModel.SkillModels.ResetAttack();

            base.OnDestroy();
        }
	}
}
