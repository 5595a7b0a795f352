namespace Assets.Core.Models.Battle.Effects
{
	/// <summary>
	/// Blocks all healing and turns each heal into damage of the same size.
	/// </summary>
	public class CurseModEffect : EffectModelBase
	{
		private float _counter;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			_counter = Duration;
		}

        /// <summary>
        /// Stop any healing.
        /// </summary>
        /// <param name="resultAmount">Result amount.</param>
        /// <param name="sourceModel">Source model.</param>
        public override int ChangeHealPlayer(int resultAmount, PlayerModel sourceModel)
		{
			// No healing reaches the target while this runs.
			return 0;
		}

        /// <summary>
        /// Damage target by the heal amount instead.
        /// </summary>
        /// <param name="sourceAmount">Source amount.</param>
        /// <param name="resultAmount">Result amount.</param>
        /// <param name="sourceModel">Source model.</param>
        public override void HealPlayer(int sourceAmount, int resultAmount, PlayerModel sourceModel)
		{
			if (TargetModel.IsDead)
			{
				Destroy();
			}
			else
			{
				// Uses the raw heal: a 30 heal becomes 30 damage.
				TargetModel.ChangeHealth(-sourceAmount);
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
