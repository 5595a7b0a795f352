/*
 * A one-shot attack boost: the attack amount passed through it is multiplied by a modifier from
 * the view. The effect has no timer and destroys itself as it rewrites that amount.
 */
namespace Assets.Core.Models.Battle.Effects
{
	public class HiddenAttackEffect : EffectModelBase
	{
		private float _attackModifer;
		
		public override void Init(string id, Assets.Core.Manager.GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			base.Init(id, manager, sourceModel, targetModel, duration);
			
			_attackModifer = EffectView.AttackModifer;
		}
		
		public override int ChangeAttackPlayer(PlayerModel target, int resultAmount, AttackType type)
		{
			resultAmount = (int)(resultAmount * _attackModifer);

            // Destroy runs before the return, but the already scaled amount is still returned.
            Destroy();

            return resultAmount;
		}
	}
}
