using UnityEngine;

namespace Assets.Core.Models.Battle.Effects
{
    /// <summary>
    /// Fow new ricochet - chance to destroy enemy ice block
    /// </summary>
    public class RicochetMod2Effect: RicochetEffect
    {
        /// <summary>
        /// Destroy target block on attack
        /// </summary>
        public override int ChangeAttackPlayer(PlayerModel target, int resultAmount, AttackType type)
        {
            // Only basic attacks can shatter an ice block.
            if (type == AttackType.AutoAttack)
            {
                DestroyBlock(target);
            }

            return base.ChangeAttackPlayer(target, resultAmount, type);
        }

        private void DestroyBlock(PlayerModel target)
        {
            // Random.Range with ints excludes 100, so Chance 25 succeeds for rolls 0 to 24, 25% of
            // the time.
            var result = Random.Range(0, 100) < EffectView.Chance;

            // Roll happens even when the target is dead or unblocked.
            if (!target.IsDead && result)
            {
                if (target.ContainsEffect("ice_block"))
                {
                    // Destroying the ice block lifts all its blockers through its OnDestroy.
                    target.GetEffect("ice_block").Destroy();
                }
            }
        }
    }
}
