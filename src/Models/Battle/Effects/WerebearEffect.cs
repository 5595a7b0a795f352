/*
 * While playing, it swaps the source's auto attack to a werebear skill and blocks the target's
 * casting. It scales auto-attack damage by one view modifier and all incoming damage by another.
 * Destroy, triggered when the duration counter reaches zero, resets the attack and removes the
 * cast blocker.
 */
using UnityEngine;

namespace Assets.Core.Models.Battle.Effects
{
	public class WerebearEffect : EffectModelBase
	{
        private float _defenceModifer;
		private float _attackModifer;
		private float _counter;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			_attackModifer = EffectView.AttackModifer;
			_defenceModifer = EffectView.DefenceModifer;
            // Logs the duration to the Unity console each time the effect is initialised.
            Debug.Log("Duration " + Duration);
            _counter = Duration;
		}
		
		public override int ChangeAttackPlayer(PlayerModel target, int resultAmount, AttackType type)
		{
			// Only auto attacks are scaled, so a skill attack of 30 passes through unchanged even
			// with a modifier of 2.
			if (type == AttackType.AutoAttack)
			{
				resultAmount = (int)(resultAmount * _attackModifer);
			}
			
			return resultAmount;
		}
		
		public override int ChangeGetDamagePlayer(int resultAmount, PlayerModel sourceModel)
		{
			resultAmount = (int)(resultAmount * _defenceModifer);
			return resultAmount;
		}

		protected override void OnPlay()
		{
			SourceModel.SkillModels.SetAutoAttack("Heal_1_wearbear_auto_attack");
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
			SourceModel.SkillModels.ResetAttack();
			TargetModel.Blockers.Remove(PlayerActionType.Cast);
            base.OnDestroy();
        }
	}
}
