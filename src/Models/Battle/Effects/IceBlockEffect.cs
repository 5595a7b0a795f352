/*
 * While playing, it adds blockers for the target's attack, cast, get-damage, set-debuff and
 * invisibility actions, and it removes the same five on destroy. It has no timer of its own, so it
 * lasts until Destroy is called from elsewhere, for example by RicochetMod2Effect.
 */
namespace Assets.Core.Models.Battle.Effects
{
	public class IceBlockEffect : EffectModelBase
	{
		protected override void OnPlay()
		{
			TargetModel.Blockers.Add(PlayerActionType.Attack);
			TargetModel.Blockers.Add(PlayerActionType.Cast);
            TargetModel.Blockers.Add(PlayerActionType.GetDamage);
            TargetModel.Blockers.Add(PlayerActionType.SetDebuff);
            TargetModel.Blockers.Add(PlayerActionType.Invisibility);

            base.OnPlay();
		}
		
		protected override void OnDestroy()
		{
			TargetModel.Blockers.Remove(PlayerActionType.Attack);
			TargetModel.Blockers.Remove(PlayerActionType.Cast);
            TargetModel.Blockers.Remove(PlayerActionType.GetDamage);
            TargetModel.Blockers.Remove(PlayerActionType.SetDebuff);
            TargetModel.Blockers.Remove(PlayerActionType.Invisibility);

            base.OnDestroy();
		}
	}
}
