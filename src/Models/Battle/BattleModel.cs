using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Manager;
using Assets.Core.Models.Battle.Effects;
using Assets.Core.Models.Battle.SkillActions;
using Assets.Core.Models.Battle.View;

namespace Assets.Core.Models.Battle
{
    /// <summary>
    /// One battle of two teams: seats every user as a PlayerModel, and once started ticks the skill
    /// actions and the fighters each frame until a whole team is dead.
    /// </summary>
    public class BattleModel
    {
        public Action OnStartGame;
        public Action<bool> OnGameOver;
        public Action<SkillActionBase> OnCreateSkillAction;
        public Action<EffectModelBase> OnCreateEffect;

        public List<PlayerModel> FirstTeam { get; private set; }
        public List<PlayerModel> SecondTeam { get; private set; }

        /// <summary>
        /// The local player's seat, in the first team.
        /// </summary>
        public PlayerModel PlayerModel { get; private set; }

        private GameManager _manager;
        private List<SkillActionBase> _skillActions = new List<SkillActionBase>();
        private bool _isStarted;
        private bool _isGameOver;

        public BattleModel(GameManager manager, BattleView battleView)
        {
            _manager = manager;
        }

        public void Init(List<Player> firstTeam, List<Player> secondTeam)
        {
            FirstTeam = firstTeam.Select(user => new PlayerModel(_manager, this, user)).ToList();
            SecondTeam = secondTeam.Select(user => new PlayerModel(_manager, this, user)).ToList();

            foreach (var model in FirstTeam)
            {
                model.SelfTeam = FirstTeam;
                model.OtherTeam = SecondTeam;
            }

            foreach (var model in SecondTeam)
            {
                model.SelfTeam = SecondTeam;
                model.OtherTeam = FirstTeam;
            }

            PlayerModel = FirstTeam.Find(model => model.User == _manager.Player);
            // Only the battle being played hears of the players who leave.
            _manager.BattleManager.OnPlayerLeave = OnPlayerLeave;
        }

        /// <summary>
        /// A user who left before this battle was made is not in it, and is left out.
        /// </summary>
        private void OnPlayerLeave(Player user)
        {
            var model = FirstTeam.Concat(SecondTeam).FirstOrDefault(m => m.User == user);
            if (model != null)
                model.SwitchToAI();
        }

        public void Start()
        {
            _isStarted = true;

            if (OnStartGame != null)
                OnStartGame();
        }

        /// <summary>
        /// Does nothing before Start. After game over the actions and effects already running play
        /// out, but no one attacks or casts any more.
        /// </summary>
        public void Update(float delta)
        {
            if (!_isStarted)
                return;

            foreach (var skillAction in _skillActions.ToArray())
            {
                skillAction.Update(delta);
            }
            _skillActions.RemoveAll(skillAction => !skillAction.IsPlaying);

            foreach (var model in FirstTeam.Concat(SecondTeam))
            {
                model.Update(delta, !_isGameOver);
            }

            if (_isGameOver)
                return;

            var isFirstTeamDead = FirstTeam.TrueForAll(model => model.IsDead);

            if (isFirstTeamDead || SecondTeam.TrueForAll(model => model.IsDead))
            {
                _isGameOver = true;

                if (OnGameOver != null)
                    OnGameOver(!isFirstTeamDead);
            }
        }

        /// <summary>
        /// Raised before Play, so the view can listen to the action's play event.
        /// </summary>
        internal void PlaySkillAction(SkillActionBase skillAction)
        {
            _skillActions.Add(skillAction);

            if (OnCreateSkillAction != null)
                OnCreateSkillAction(skillAction);

            skillAction.Play();
        }

        internal void PlayEffect(EffectModelBase effect)
        {
            if (OnCreateEffect != null)
                OnCreateEffect(effect);

            effect.Play();
        }

        /// <summary>
        /// Creates the class that an id of the data names, in T's namespace: "ice_block" with the
        /// suffix "Effect" gives IceBlockEffect, "mass_cast" with the prefix "SkillRequirement" gives
        /// SkillRequirementMassCast.
        /// </summary>
        internal static T Create<T>(string id, string prefix, string suffix)
        {
            var name = string.Concat(id.Split('_').Select(part => part.Length == 0 ? part : char.ToUpperInvariant(part[0]) + part.Substring(1)));
            var type = typeof(T).Assembly.GetType(typeof(T).Namespace + "." + prefix + name + suffix);

            if (type == null)
                throw new KeyNotFoundException("No " + typeof(T).Name + " for id " + id);

            return (T)Activator.CreateInstance(type);
        }
    }
}
