/*
 * Base view for one battle effect. Init stores the context and subscribes to the model's destroy
 * event. Play runs OnPlay after Delay seconds, and the destroy event disposes the object.
 */
using System.Collections;
using Assets.Core.Manager;
using Assets.Core.Models.Battle;
using Assets.Core.Models.Battle.Effects;
using UnityEngine;

namespace Assets.Core.Game.Battle.Effects
{
    public class EffectController : ControllerBase
    {
        [Space]
        public float Delay;
        
        protected GameManager Manager;

        protected EffectModelBase EffectModel;
        
        protected BattleController BattleController;

        public virtual void Init(GameManager manager, EffectModelBase effectModel, BattleController battleController)
        {
            Manager = manager;
            EffectModel = effectModel;
            BattleController = battleController;

            EffectModel.OnDestroyEffect += OnDestroyEffect;
        }

        public void Play()
        {
            StartCoroutine(PlayCoroutine());
        }

        private IEnumerator PlayCoroutine()
        {
            // If the effect is destroyed before Delay elapses, Dispose stops this coroutine and
            // OnPlay never runs. Subclass cleanup must therefore handle objects that OnPlay never
            // created.
            yield return new WaitForSeconds(Delay);

            OnPlay();
        }

        protected virtual void OnPlay()
        {
        }

        public virtual void OnDestroyEffect()
        {
            Dispose();
        }

        /// <summary>
        /// Unsubscribes before destroying the object, so the model stops calling back into it.
        /// </summary>
        public override void Dispose()
        {
            StopAllCoroutines();

            EffectModel.OnDestroyEffect -= OnDestroyEffect;

            Destroy(CachedGo);
        }
    }
}
