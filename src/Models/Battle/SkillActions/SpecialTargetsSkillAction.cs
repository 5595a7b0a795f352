/*
 * An abstract skill action that adds a second, initially empty player list.
 */
using System.Collections.Generic;

namespace Assets.Core.Models.Battle.SkillActions
{
    public abstract class SpecialTargetsSkillAction : SkillActionBase
    {
        public List<PlayerModel> SpecialTargets = new List<PlayerModel>();
    }
}
