using System.Collections.Generic;
using Assets.Core.Manager;
using Assets.Core.Models.Skills;

namespace Assets.Core.Models.Battle.SkillActions
{
    /// <summary>
    /// Heals every living ally of the caster when it ends; the heal grows with the caster's level.
    /// </summary>
    public class HealSkillAction : SkillActionBase
    {
        public int Heal { get; protected set; }

        public override void Init(string id, GameManager manager, PlayerModel playerModel, SkillView skillView)
        {
            base.Init(id, manager, playerModel, skillView);
            Heal = SkillView.GetHeal(PlayerModel.Character.CurrentLevel);
        }

        /// <summary>
        /// The caster's whole team; the dead are skipped when healed.
        /// </summary>
        protected override List<PlayerModel> GetTargets()
        {
            CacheTargets.AddRange(PlayerModel.SelfTeam);
            return new List<PlayerModel>(PlayerModel.SelfTeam);
        }

        protected override void OnDestroy()
        {
            for (var i = 0; i < Targets.Count; i++)
            {
                if (!Targets[i].IsDead)
                    OnHeal(i);
            }
        }

        protected virtual void OnHeal(int index)
        {
            Targets[index].Heal(Heal, PlayerModel);
        }
    }
}
