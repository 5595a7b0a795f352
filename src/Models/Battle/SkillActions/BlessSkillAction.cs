using System.Collections.Generic;
using Assets.Core.Manager;
using Assets.Core.Models.Skills;

namespace Assets.Core.Models.Battle.SkillActions
{
    /// <summary>
    /// Sets the skill's effect on the caster's living allies when it ends.
    /// </summary>
    public class BlessSkillAction : SkillActionBase
    {
        public string EffectId { get; protected set; }

        public override void Init(string id, GameManager manager, PlayerModel playerModel, SkillView skillView)
        {
            base.Init(id, manager, playerModel, skillView);
            EffectId = SkillView.EffectId;
        }

        /// <summary>
        /// The caster's whole team, dead allies included.
        /// </summary>
        protected override List<PlayerModel> GetTargets()
        {
            CacheTargets.AddRange(PlayerModel.SelfTeam);
            return new List<PlayerModel>(PlayerModel.SelfTeam);
        }

        /// <summary>
        /// Goes through CacheTargets, which a subclass may narrow first; an ally that already holds
        /// the effect is passed over, so one that a subclass has just given it does not get two.
        /// </summary>
        protected override void OnDestroy()
        {
            foreach (var target in CacheTargets)
            {
                if (!target.IsDead && !target.ContainsEffect(EffectId))
                    target.SetEffect(EffectId, PlayerModel, SkillView.EffectDuration);
            }
        }
    }
}
