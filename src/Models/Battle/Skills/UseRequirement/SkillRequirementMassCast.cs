/*
 * Gates a mass spell: any target state is accepted, so only a cast blocker on the player can stop
 * it.
 */
namespace Assets.Core.Models.Battle.Skills.UseRequirement {


    public class SkillRequirementMassCast : SkillRequirementBase {

        protected override bool CheckUse() {
            if(PlayerModel.CheckBlockers(PlayerActionType.Cast)){
                return false;
            }

            return true;
        }

		protected override bool CheckTarget() {
            return true;
		}
    }
}
