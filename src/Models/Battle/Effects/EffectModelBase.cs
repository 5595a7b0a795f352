/*
 * Base for battle effects: Init binds an effect to the manager, the source and target players, its
 * view data and its duration; Play starts it; Update forwards frame time only while it is playing;
 * Destroy stops it and raises OnDestroyEffect. Subclasses hook OnPlay, OnUpdate and OnDestroy, and
 * override the virtual Change methods to rewrite amounts or the event methods to react to them.
 * Init must come first, since subclass hooks use the fields it sets.
 */
using System;
using Assets.Core.Manager;
using Assets.Core.Models.Effects;

namespace Assets.Core.Models.Battle.Effects
{
	public class EffectModelBase
	{
		public Action OnTick;
		public Action OnDestroyEffect;
		
		public string Id { get; private set;}
		public GameManager Manager;
		public PlayerModel SourceModel;
		public PlayerModel TargetModel;
		public EffectView EffectView;

		public bool IsPlaying { get; private set; }
		public bool IsBuff { get; private set; }
		
		public float Duration { get; private set;}
		protected AttackType _type;
		
		public virtual void Init(string id, GameManager manager, PlayerModel sourceModel, PlayerModel targetModel, float duration)
		{
			Id = id;
			Manager = manager;
			
			SourceModel = sourceModel;
			TargetModel = targetModel;
			EffectView = Manager.References.EffectViews[Id];
			
			// Only the exact string "buff" sets IsBuff; any other type value leaves it false.
			IsBuff = EffectView.Type == "buff";
			Duration = duration;
		}
		
		public void Play()
		{
			if (IsPlaying)
			{
				return;
			}
			
			IsPlaying = true;
			
			OnPlay();
		}
		
		protected virtual void OnPlay()
		{
			
		}
		
		public void Update(float delta)
		{
			if (!IsPlaying)
			{
				return;
			}
			
			OnUpdate(delta);
		}
		
		protected virtual void OnUpdate(float delta)
		{
			
		}

		public void Destroy()
		{
			// Destroy on an effect that is not playing does nothing, so cleanup and
			// OnDestroyEffect run once per Play.
			if (!IsPlaying)
			{
				return;
			}
			
			IsPlaying = false;
			
			OnDestroy();
			
			if (OnDestroyEffect != null)
			{
				OnDestroyEffect();
			}
		}

        /// <summary>
        /// Remove all links.
        /// </summary>
        protected virtual void OnDestroy()
		{
			OnTick = null;
		}
		
		public virtual void ActivateSkillAction(string skillId) { }
		public virtual void AttackPlayer(PlayerModel target, int resultAmount, int sourceAmount, AttackType type) { }
		public virtual int ChangeGetDamagePlayer(int resultAmount, PlayerModel sourceModel) { return resultAmount; }
		public virtual int ChangeHealPlayer(int resultAmount, PlayerModel sourceModel) { return resultAmount; }
		public virtual int ChangeAttackPlayer(PlayerModel target, int resultAmount, AttackType type) { return resultAmount; }
		public virtual float ChangeDuration(float resultAmount) { return resultAmount; }
		public virtual void GetDamagePlayer(int sourceAmount, int resultAmount, PlayerModel sourceModel) { }
		public virtual void HealPlayer(int sourceAmount, int resultAmount, PlayerModel sourceModel) { }
	}
}
