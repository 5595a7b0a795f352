/*
 * Sets up an auto-attack skill action. Its damage is taken from the player's attack value at init,
 * casting does nothing extra, and playing it clears the player's busy flag after the base play
 * logic runs.
 */
using UnityEngine;
using Assets.Core.Manager;
using Assets.Core.Models.Skills;

namespace Assets.Core.Models.Battle.SkillActions
{
    public class AutoAttackSkillAction : DamageSkillActionBase
    {
        public override void Init(string id, GameManager manager, PlayerModel playerModel, SkillView skillView)
        {
            base.Init(id, manager, playerModel, skillView);
			
			AttackType = AttackType.AutoAttack;
            Damage = PlayerModel.Attack;
        }
		
        protected override void OnCastSkill()
        {
        }

        protected override void OnPlay()
        {
            base.OnPlay();
            
            PlayerModel.SetBusy(false);
        }
    }
}
