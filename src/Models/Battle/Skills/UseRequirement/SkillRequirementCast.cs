/*
 * Gates a targeted spell: it needs a live current target that is not blocked from being targeted,
 * and the player must not be blocked from casting.
 */
namespace Assets.Core.Models.Battle.Skills.UseRequirement {


    public class SkillRequirementCast : SkillRequirementBase {

        protected override bool CheckUse() {
            if(PlayerModel.CheckBlockers(PlayerActionType.Cast)){
                return false;
            }

            return true;
        }

		/// <summary>
		/// Same target rules as the attack requirement; only the blocker tested in CheckUse
		/// differs.
		/// </summary>
		protected override bool CheckTarget() {
			if(PlayerModel.CurrentTarget == null){
                return false;
            }

            if(PlayerModel.CurrentTarget.IsDead){
                return false;
            }
            
            if(PlayerModel.CurrentTarget.CheckBlockers(PlayerActionType.SetTarget)){
                return false;
            }

            return true;
		}
    }
}
