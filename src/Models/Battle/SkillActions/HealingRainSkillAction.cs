using System;
using System.Collections.Generic;

namespace Assets.Core.Models.Battle.SkillActions
{
    /// <summary>
    /// Heals the living allies every SkillView.Interval seconds while it plays, the first time on
    /// the first update, and not again when it ends.
    /// </summary>
    public class HealingRainSkillAction : HealSkillAction
    {
        public Action<List<PlayerModel>> OnTick;

        private float _interval;

        protected override void OnUpdate(float delta)
        {
            _interval -= delta;

            if (_interval > 0f)
                return;

            _interval = SkillView.Interval;

            var healed = new List<PlayerModel>();

            for (var i = 0; i < Targets.Count; i++)
            {
                if (Targets[i].IsDead)
                    continue;

                OnHeal(i);
                healed.Add(Targets[i]);
            }

            if (OnTick != null)
                OnTick(healed);
        }

        protected override void OnDestroy()
        {
            OnTick = null;
        }
    }
}
