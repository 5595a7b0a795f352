/*
 * Adds periodic self-healing to the ice block action. Each update counts the timer down, and when
 * it expires on a living caster, health changes by the level-based heal and the timer restarts at
 * SkillView.Interval.
 */
using Assets.Core.Manager;
using Assets.Core.Models.Skills;

namespace Assets.Core.Models.Battle.SkillActions
{
    public class IceBlockModSkillAction : IceBlockSkillAction
    {
        private float _interval;
        private int _heal;

        public override void Init(string id, GameManager manager, PlayerModel playerModel, SkillView skillView)
        {
            base.Init(id, manager, playerModel, skillView);
            _heal = SkillView.GetHeal(PlayerModel.Character.CurrentLevel);
            // Starting at zero makes the first update heal immediately rather than after one
            // interval.
            _interval = 0;
        }

        protected override void OnUpdate(float delta)
        {
            _interval -= delta;
            // A dead caster gets no heal, and the timer stays expired until the caster is alive
            // again.
            if (_interval <= 0f && !PlayerModel.IsDead)
            {
                PlayerModel.ChangeHealth(_heal);
                _interval = SkillView.Interval;
            }
        }
    }
}
