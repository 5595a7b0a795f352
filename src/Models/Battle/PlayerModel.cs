using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Manager;
using Assets.Core.Models.Battle.Effects;
using Assets.Core.Models.Battle.Skills;
using Assets.Core.Models.Characters;
using Assets.Core.Models.Characters.Views;

namespace Assets.Core.Models.Battle
{
    /// <summary>
    /// One seat of a battle: the user's hero with its health, attack, target, blockers, effects and
    /// skills. Damage and heal pass through the hooks of the effects on the fighters involved.
    /// </summary>
    public class PlayerModel
    {
        /// <summary>
        /// A stance adds this share to the attack, or takes it off the damage taken.
        /// </summary>
        private const float StanceBonus = 0.2f;

        public Action<PlayerModel> OnDeath;
        public Action<PlayerModel> OnChangeTarget;
        public Action<PlayerModel> OnSwitchToAI;
        public Action<int> OnGetDamage;
        public Action<int> OnHeal;

        public Player User { get; private set; }
        public CharacterModel Character { get; private set; }
        public CharacterView CharacterView { get; private set; }
        public SkillModels SkillModels { get; private set; }

        /// <summary>
        /// Effects add and remove their entries; an action stays blocked while any entry for it is
        /// left.
        /// </summary>
        public List<PlayerActionType> Blockers { get; private set; }

        public List<PlayerModel> SelfTeam { get; internal set; }
        public List<PlayerModel> OtherTeam { get; internal set; }
        public PlayerModel CurrentTarget { get; private set; }

        public int Health { get; private set; }
        public int MaxHealth { get; private set; }
        public bool IsDead { get; private set; }
        public bool IsBusy { get; private set; }

        public int Attack
        {
            get { return (int)(_attack * (1 + _attackBonus)); }
        }

        internal GameManager Manager { get; private set; }
        internal BattleModel Battle { get; private set; }

        private List<EffectModelBase> _effects = new List<EffectModelBase>();
        private bool _isAI;
        private int _attack;
        private float _attackBonus;
        private float _defenceBonus;

        /// <summary>
        /// Health and attack are the hero level's plus those of every equipped item at its level,
        /// as in Player.GetHealth, but read from this user's own hero and items so that bots count
        /// too.
        /// </summary>
        public PlayerModel(GameManager manager, BattleModel battle, Player user)
        {
            Manager = manager;
            Battle = battle;
            User = user;
            Character = user.CurrentCharacter;
            CharacterView = manager.References.CharacterViews[Character.Id];

            var level = CharacterView.Levels[Character.CurrentLevel];
            MaxHealth = level.Health;
            _attack = level.Attack;

            foreach (var itemId in GetEquippedItems())
            {
                var itemLevel = manager.References.ItemViews[itemId].Levels[user.Items[itemId].CurrentLevel];
                MaxHealth += itemLevel.Health;
                _attack += itemLevel.Attack;
            }

            Health = MaxHealth;
            Blockers = new List<PlayerActionType>();
            // Every seat but the local player's is played by the AI.
            _isAI = user != manager.Player;
            SkillModels = new SkillModels(this);
        }

        /// <summary>
        /// The user left: the AI plays this seat from now on.
        /// </summary>
        internal void SwitchToAI()
        {
            _isAI = true;

            if (OnSwitchToAI != null)
                OnSwitchToAI(this);
        }

        internal IEnumerable<string> GetEquippedItems()
        {
            return Character.Slots.Values.Where(itemId => !string.IsNullOrEmpty(itemId));
        }

        public void SetBusy(bool isBusy)
        {
            IsBusy = isBusy;
        }

        public bool CheckBlockers(PlayerActionType type)
        {
            return Blockers.Contains(type);
        }

        /// <summary>
        /// Only a living enemy that can be targeted is taken, and not while this fighter is kept
        /// from changing its target; null clears the target.
        /// </summary>
        public void SetTarget(PlayerModel target)
        {
            if (target == CurrentTarget || CheckBlockers(PlayerActionType.ChangeTarget))
                return;

            if (target != null && (!OtherTeam.Contains(target) || !CanBeTarget(target)))
                return;

            CurrentTarget = target;

            if (OnChangeTarget != null)
                OnChangeTarget(target);
        }

        internal static bool CanBeTarget(PlayerModel model)
        {
            return model != null && !model.IsDead && !model.CheckBlockers(PlayerActionType.SetTarget);
        }

        /// <summary>
        /// The attack stance and the defence stance replace each other.
        /// </summary>
        public void AddAttackBonus()
        {
            _attackBonus = StanceBonus;
            _defenceBonus = 0;
        }

        public void AddDefenceBonus()
        {
            _defenceBonus = StanceBonus;
            _attackBonus = 0;
        }

        /// <summary>
        /// The attacker's effects change the hit first, so an attack can still break the ice block
        /// that keeps the damage off; then this fighter's stance and effects change what it takes.
        /// </summary>
        public void GetDamage(int amount, PlayerModel sourceModel, AttackType type)
        {
            if (IsDead)
                return;

            var sourceAmount = amount;

            foreach (var effect in sourceModel.GetPlayingEffects())
            {
                sourceAmount = effect.ChangeAttackPlayer(this, sourceAmount, type);
            }

            if (CheckBlockers(PlayerActionType.GetDamage))
                return;

            var resultAmount = (int)(sourceAmount * (1 - _defenceBonus));

            foreach (var effect in GetPlayingEffects())
            {
                resultAmount = effect.ChangeGetDamagePlayer(resultAmount, sourceModel);
            }

            ChangeHealth(-resultAmount);

            foreach (var effect in GetPlayingEffects())
            {
                effect.GetDamagePlayer(sourceAmount, resultAmount, sourceModel);
            }

            foreach (var effect in sourceModel.GetPlayingEffects())
            {
                effect.AttackPlayer(this, resultAmount, sourceAmount, type);
            }
        }

        public void Heal(int amount, PlayerModel sourceModel)
        {
            if (IsDead)
                return;

            var resultAmount = amount;

            foreach (var effect in GetPlayingEffects())
            {
                resultAmount = effect.ChangeHealPlayer(resultAmount, sourceModel);
            }

            ChangeHealth(resultAmount);

            foreach (var effect in GetPlayingEffects())
            {
                effect.HealPlayer(amount, resultAmount, sourceModel);
            }
        }

        /// <summary>
        /// Health stays between 0 and MaxHealth; the events carry the amount asked for, damage as a
        /// positive number. Reaching 0 kills, and a dead fighter's health no longer changes.
        /// </summary>
        public void ChangeHealth(int amount)
        {
            if (IsDead || amount == 0)
                return;

            Health = Math.Clamp(Health + amount, 0, MaxHealth);

            if (amount > 0)
            {
                if (OnHeal != null)
                    OnHeal(amount);
            }
            else if (OnGetDamage != null)
            {
                OnGetDamage(-amount);
            }

            if (Health == 0)
            {
                IsDead = true;

                if (OnDeath != null)
                    OnDeath(this);
            }
        }

        /// <summary>
        /// Creates the effect class for the id and plays it on this fighter; returns null for a
        /// dead fighter or a debuff that this fighter blocks.
        /// </summary>
        public EffectModelBase SetEffect(string id, PlayerModel sourceModel, float duration)
        {
            if (IsDead)
                return null;

            var effect = BattleModel.Create<EffectModelBase>(id, string.Empty, "Effect");
            effect.Init(id, Manager, sourceModel, this, duration);

            if (!effect.IsBuff && CheckBlockers(PlayerActionType.SetDebuff))
                return null;

            _effects.Add(effect);
            Battle.PlayEffect(effect);

            return effect;
        }

        public bool ContainsEffect(string id)
        {
            return GetEffect(id) != null;
        }

        public EffectModelBase GetEffect(string id)
        {
            return _effects.Find(effect => effect.Id == id && effect.IsPlaying);
        }

        /// <summary>
        /// Also counts an effect that ended in this frame, so an effect's view asking as it ends
        /// finds itself.
        /// </summary>
        public int CountEffect(string id)
        {
            return _effects.Count(effect => effect.Id == id);
        }

        public void ActivateSkillAction(string skillId)
        {
            foreach (var effect in GetPlayingEffects())
            {
                effect.ActivateSkillAction(skillId);
            }
        }

        public float ChangeDuration(float duration)
        {
            foreach (var effect in GetPlayingEffects())
            {
                duration = effect.ChangeDuration(duration);
            }

            return duration;
        }

        private List<EffectModelBase> GetPlayingEffects()
        {
            return _effects.FindAll(effect => effect.IsPlaying);
        }

        /// <summary>
        /// Ticks cooldowns and effects; while the fight goes on a living fighter keeps a living
        /// enemy targeted, the AI uses every skill that is ready, and everyone auto-attacks.
        /// </summary>
        internal void Update(float delta, bool isFighting)
        {
            SkillModels.Update(delta);

            foreach (var effect in GetPlayingEffects())
            {
                effect.Update(delta);
            }
            _effects.RemoveAll(effect => !effect.IsPlaying);

            if (!isFighting || IsDead)
                return;

            if (!CanBeTarget(CurrentTarget))
            {
                var targets = OtherTeam.FindAll(CanBeTarget);
                SetTarget(targets.Count == 0 ? null : targets[UnityEngine.Random.Range(0, targets.Count)]);
            }

            if (_isAI)
            {
                foreach (var skillModel in SkillModels.Skills.Values)
                {
                    skillModel.Activate();
                }
            }

            SkillModels.AutoAttack.Activate();
        }
    }
}
