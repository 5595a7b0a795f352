/*
 * A damage action that heals when it ends. It heals the living ally of the caster's own team with
 * the lowest health fraction and leaves that ally as the only cached target. The base teardown
 * runs after this.
 */
using System.Collections.Generic;
using Assets.Core.Manager;
using Assets.Core.Models.Skills;

namespace Assets.Core.Models.Battle.SkillActions
{
    public class InnerFireSkillAction : DamageSkillActionBase
    {
        public int Heal { get; protected set; }
        public PlayerModel HealTarget { get; protected set; }

        public override void Init(string id, GameManager manager, PlayerModel playerModel, SkillView skillView)
        {
            base.Init(id, manager, playerModel, skillView);
            Heal = SkillView.GetHeal(PlayerModel.Character.CurrentLevel);
        }

        protected override void OnDestroy()
        {
            // Emptied first so that CacheTargets holds only the heal target when base.OnDestroy
            // runs.
            CacheTargets.Clear();

            // The team is copied into a local list, and the chosen index refers to this copy.
            var models = new List<PlayerModel>();
            models.AddRange(PlayerModel.SelfTeam);

            var index = -1;
            var minHealth = float.MaxValue;

            for (var i = 0; i < models.Count; i++)
            {
                var model = models[i];

                if (model.IsDead)
                    continue;

                // The float cast avoids integer division. For example, 50/200 = 0.25 beats 30/100
                // = 0.3, so the larger-pool ally is healed. The strict comparison keeps the
                // earlier ally on ties.
                float health = (float)model.Health / model.MaxHealth;
                if (health < minHealth)
                {
                    minHealth = health;
                    index = i;
                }
            }

            // If every ally is dead, nobody is healed and the cache stays empty.
            if (index != -1)
            {
                HealTarget = models[index];
                HealTarget.Heal(Heal, PlayerModel);
                CacheTargets.Add(HealTarget);
            }

            base.OnDestroy();
        }
    }
}
