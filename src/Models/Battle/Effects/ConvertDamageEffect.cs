namespace Assets.Core.Models.Battle.Effects
{
	/// <summary>
	/// Absorbs all damage on the target and heals the target by the pre-modification amount
	/// instead.
	/// </summary>
	public class ConvertDamageEffect : EffectModelBase
	{
		private float _counter;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			_counter = Duration;
		}

		/// <summary>
		/// Prevent applying damage to DD effect target.
		/// </summary>
		/// <param name="resultAmount">Result amount.</param>
		/// <param name="sourceModel">Source model.</param>
		public override int ChangeGetDamagePlayer(int resultAmount, PlayerModel sourceModel)
		{
			// Cancels the damage entirely, whatever other modifiers produced.
			return 0;
		}

		/// <summary>
		/// Heal DD effect target after applying damage on caster.
		/// </summary>
		/// <param name="sourceAmount">Source amount.</param>
		/// <param name="resultAmount">Result amount.</param>
		/// <param name="sourceModel">Source model.</param>
		public override void GetDamagePlayer(int sourceAmount, int resultAmount, PlayerModel sourceModel)
		{
			// A dead target ends the effect rather than being healed.
			if (TargetModel.IsDead)
			{
				Destroy();
			}
			else
			{
				// Heals by sourceAmount, the raw hit, so 40 incoming damage heals 40 even though 0
				// is applied.
				TargetModel.ChangeHealth(sourceAmount);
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
