using System;
using System.Collections.Generic;
using Assets.Core.Extensions;
using Assets.Core.Models;
using Matchmaking;

namespace Assets.Core.Manager
{
    /// <summary>
    /// Battle search through the matchmaking server. Every seat becomes a Bot: teammates join
    /// FirstTeam after the local player, opponents make up SecondTeam. The battle start pays the
    /// energy, which marks the battle as started until its result. A seat whose player leaves is
    /// taken out of its team during a search, and played by the AI in a battle.
    /// </summary>
    public class BattleManager
    {
        private const int _energyPrice = 1;

        public Action<Player> OnTeammateFound;
        public Action<Player> OnTeammateKick;
        public Action OnBattleFound;
        public Action OnBattleStart;
        public Action<Player> OnPlayerLeave;

        public List<Player> FirstTeam { get; private set; }
        public List<Player> SecondTeam { get; private set; }

        /// <summary>
        /// The battle scene runs its model only while this is set.
        /// </summary>
        public bool UpdateActive { get; set; }

        private readonly GameManager _manager;
        private readonly MatchmakingServer _server;
        private readonly Dictionary<Seat, Player> _bots = new Dictionary<Seat, Player>();

        public BattleManager(GameManager manager)
        {
            _manager = manager;
            UpdateActive = true;

            _server = new MatchmakingServer(GetHeroes());
            _server.OnSeat = OnSeat;
            _server.OnBattleFound = CallBattleFound;
            _server.OnBattleStart = CallBattleStart;
            _server.OnLeave = OnLeave;
        }

        /// <summary>
        /// Every hero at each level it can be played at, with the items of each of its slots.
        /// </summary>
        private List<Hero> GetHeroes()
        {
            var heroes = new List<Hero>();
            foreach (var characterView in _manager.References.CharacterViews.Values)
            {
                var hero = new Hero { Id = characterView.Id };
                foreach (var levelId in characterView.Levels.Keys)
                {
                    if (!levelId.IsZero())
                        hero.Levels.Add(levelId);
                }
                foreach (var itemView in _manager.References.ItemViews.Values)
                {
                    if (itemView.CharacterId != characterView.Id)
                        continue;
                    if (!hero.Items.ContainsKey(itemView.ItemType))
                        hero.Items[itemView.ItemType] = new List<string>();
                    hero.Items[itemView.ItemType].Add(itemView.Id);
                }
                heroes.Add(hero);
            }
            return heroes;
        }

        public void FindBattle()
        {
            FirstTeam = new List<Player> { _manager.Player };
            SecondTeam = new List<Player>();
            _bots.Clear();

            _server.Search();
        }

        /// <summary>
        /// Stops a search; the teams of a battle that has started stay for the battle scene.
        /// </summary>
        public void StopFindBattle()
        {
            _server.Cancel();
        }

        public void Update(float deltaTime)
        {
            _server.Tick(deltaTime);
        }

        private void OnSeat(Seat seat)
        {
            var bot = new Bot(_manager.References);
            bot.SetPlayerName(seat.Name);
            bot.GenerateCharacter(seat.HeroId, seat.LevelId, seat.Slots);
            _bots[seat] = bot;

            if (seat.IsTeammate)
            {
                FirstTeam.Add(bot);
                if (OnTeammateFound != null)
                    OnTeammateFound(bot);
            }
            else
            {
                SecondTeam.Add(bot);
            }
        }

        private void OnLeave(Seat seat)
        {
            var bot = _bots[seat];

            if (_server.IsSearching)
            {
                FirstTeam.Remove(bot);
                SecondTeam.Remove(bot);
                if (seat.IsTeammate && OnTeammateKick != null)
                    OnTeammateKick(bot);
            }
            else if (_manager.Player.IsBattleStarted && OnPlayerLeave != null)
            {
                OnPlayerLeave(bot);
            }
        }

        private void CallBattleFound()
        {
            if (OnBattleFound != null)
                OnBattleFound();
        }

        private void CallBattleStart()
        {
            _manager.Player.PayEnergy(_energyPrice);
            UpdateActive = true;

            if (OnBattleStart != null)
                OnBattleStart();
        }
    }
}
