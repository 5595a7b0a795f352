using Assets.Core.Manager;
using Assets.Core.Models.Skills;

namespace Assets.Core.Models.Battle.SkillActions
{
    /// <summary>
    /// A skill that hits its targets when it ends; the damage grows with the caster's level.
    /// </summary>
    public abstract class DamageSkillActionBase : SkillActionBase
    {
        public int Damage { get; protected set; }

        public override void Init(string id, GameManager manager, PlayerModel playerModel, SkillView skillView)
        {
            base.Init(id, manager, playerModel, skillView);
            Damage = SkillView.GetDamage(PlayerModel.Character.CurrentLevel);
        }

        /// <summary>
        /// Hits every living target; a skill with an effect id also sets that effect on each target
        /// still alive after the hit.
        /// </summary>
        protected void DamageTargets()
        {
            foreach (var target in Targets)
            {
                if (target == null || target.IsDead)
                    continue;

                target.GetDamage(Damage, PlayerModel, AttackType);

                if (!string.IsNullOrEmpty(SkillView.EffectId))
                    target.SetEffect(SkillView.EffectId, PlayerModel, SkillView.EffectDuration);
            }
        }

        protected override void OnDestroy()
        {
            DamageTargets();
        }
    }
}
