/*
 * A damage action that fires repeatedly. The timer counts down each update, raises OnRapidShot
 * once when it drops to 0.4 seconds, deals damage at zero, then restarts at SkillView.Interval.
 * With an Interval of 1.0, the notification comes 0.6 seconds into each cycle and the shot at 1.0.
 */
using System;
using Assets.Core.Manager;
using Assets.Core.Models.Skills;

namespace Assets.Core.Models.Battle.SkillActions
{
    public class RapidShotSkillAction : DamageSkillActionBase
    {
        public Action OnRapidShot;

        private float _interval;
        private bool _shot;

        public override void Init(string id, GameManager manager, PlayerModel playerModel, SkillView skillView)
        {
            base.Init(id, manager, playerModel, skillView);
            // Starting at 0.4 means the notification fires on the first update and the first shot
            // follows about 0.4 seconds later.
            _interval = 0.4f;
        }

        /// <summary>
        /// The empty override keeps the caster busy for the whole action instead of releasing it at
        /// cast time.
        /// </summary>
        protected override void OnCastSkill()
        {
        }

        protected override void OnUpdate(float delta)
        {
            _interval -= delta;

            // _shot stops the notification repeating within a cycle. If Interval is 0.4 or less,
            // it fires on the next update.
            if (!_shot && _interval <= 0.4f)
            {
                _shot = true;
                
                if(OnRapidShot != null)
                    OnRapidShot();
            }

            if (_interval <= 0f)
            {
                OnShot();
                _interval = SkillView.Interval;
                _shot = false;
            }
        }

        /// <summary>
        /// A virtual hook so subclasses can change what each shot does.
        /// </summary>
        protected virtual void OnShot()
        {
            DamageTargets();
        }

        protected override void OnDestroy()
        {
            PlayerModel.SetBusy(false);
            // Listeners are dropped so a finished action raises no more notifications.
            OnRapidShot = null;
        }
    }
}
