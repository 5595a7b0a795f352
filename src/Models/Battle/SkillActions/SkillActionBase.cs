/*
 * Runs a timed skill lifecycle that subclasses customise through the On hooks. Init configures the
 * action and marks the caster busy. Play selects targets, runs OnPlay and raises its event. While
 * playing, Update runs OnUpdate, runs OnCastSkill once after a short delay, and destroys the
 * action once Duration has elapsed. Cancel and Destroy act only while playing and clear IsPlaying,
 * so at most one of them ever takes effect.
 */
using System;
using System.Collections.Generic;
using Assets.Core.Manager;
using Assets.Core.Models.Skills;

namespace Assets.Core.Models.Battle.SkillActions
{
    public abstract class SkillActionBase
    {
        public Action OnPlaySkillAction;
        public Action OnDestroySkillAction;
        public Action OnCancelSkillAction;

        protected GameManager Manager;

        public string Id { get; private set; }
        public float Duration { get; protected set; }
        public AttackType AttackType { get; protected set; }
        public bool IsPlaying { get; private set; }
        
        public List<PlayerModel> Targets { get; private set; }
        public List<PlayerModel> CacheTargets { get; private set; }

        public SkillView SkillView { get; private set; }
        public PlayerModel PlayerModel { get; private set; }

        /// <summary>
        /// _counter is the time left before destruction, and _counterCast is the delay before the
        /// cast hook runs.
        /// </summary>
        private float _counter;
        private float _counterCast;

        private bool _isCasted;

        public virtual void Init(string id, GameManager manager, PlayerModel playerModel, SkillView skillView)
        {
            Id = id;
            Manager = manager;
            PlayerModel = playerModel;
            SkillView = skillView;
            AttackType = AttackType.Spell;
            Duration = SkillView.Duration;
            _counter = Duration;
            _counterCast = 0.1f;

            Targets = new List<PlayerModel>();
            CacheTargets = new List<PlayerModel>();
            // The caster is busy from Init onward. The default OnCastSkill or Cancel releases it.
            PlayerModel.SetBusy(true);
        }

        public void Play()
        {
            // A second Play call is ignored, so targets are picked only once.
            if (IsPlaying)
                return;

            IsPlaying = true;
            Targets = GetTargets();
            OnPlay();

            if(OnPlaySkillAction != null)
                OnPlaySkillAction();
        }

        public void Cancel()
        {
            if (!IsPlaying)
                return;

            IsPlaying = false;

            // Busy is released before the subclass hook, whatever that hook does.
            PlayerModel.SetBusy(false);
            OnCancel();

            if (OnCancelSkillAction != null)
                OnCancelSkillAction();
        }

        protected virtual void OnCancel()
        {
            
        }

        protected virtual void OnPlay()
        {
            
        }

        protected virtual List<PlayerModel> GetTargets()
        {
            // Besides returning the current target, this also appends it to CacheTargets.
            CacheTargets.Add(PlayerModel.CurrentTarget);
            return new List<PlayerModel>() { PlayerModel.CurrentTarget };
        }

        protected virtual void OnCastSkill()
        {
            // Subclasses that override this without calling it keep the caster busy past the cast.
            PlayerModel.SetBusy(false);
        }

        public void Update(float delta)
        {
            if (!IsPlaying)
                return;

            // OnUpdate runs before the counters change, so it also runs on the update that ends
            // the action.
            OnUpdate(delta);

            _counter -= delta;

            if (!_isCasted)
            {
                // The check comes before the decrement, so with delta 0.05 the counter reads 0.1,
                // then 0.05, then 0. The cast happens on the third update.
                if (_counterCast <= 0f)
                {
                    OnCastSkill();
                    _isCasted = true;
                }
                else
                    _counterCast -= delta;
            }
            // With a Duration of zero or less, the first update destroys the action before
            // OnCastSkill has ever run.
            if (_counter <= 0f)
                Destroy();
        }

        protected virtual void OnUpdate(float delta)
        {
        }

        public void Destroy()
        {
            if (!IsPlaying)
                return;

            // Clearing the flag first makes repeated Destroy, Cancel or Update calls from hooks or
            // listeners return at once.
            IsPlaying = false;

            OnDestroy();

            if(OnDestroySkillAction != null)
                OnDestroySkillAction();
        }

        protected virtual void OnDestroy()
        {
            
        }
    }
}
