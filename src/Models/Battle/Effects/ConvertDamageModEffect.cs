namespace Assets.Core.Models.Battle.Effects
{
    /// <summary>
    /// Same conversion, but the attacker also loses the converted amount.
    /// </summary>
    public class ConvertDamageModEffect : ConvertDamageEffect
    {
        /// <summary>
        /// Heal DD effect target after applying damage on caster.
        /// </summary>
        /// <param name="sourceAmount">Source amount.</param>
        /// <param name="resultAmount">Result amount.</param>
        /// <param name="sourceModel">Source model.</param>
        public override void GetDamagePlayer(int sourceAmount, int resultAmount, PlayerModel sourceModel)
        {
            if (TargetModel.IsDead)
            {
                Destroy();
            }
            else
            {
                TargetModel.ChangeHealth(sourceAmount);

                if (!sourceModel.IsDead)
                {
                   // Skipped for a dead attacker; 40 damage heals the target 40 and costs the
                   // attacker 40.
                   sourceModel.ChangeHealth(-sourceAmount);
                }
            }
        }
    }
}
