// A plain stand-in for the game server's matchmaking. No network: after a short wait it seats two
// teammates, then three opponents, one by one, each with a name, a hero, a level and item slots
// picked at random from the heroes it is given; once all are seated it reports the battle found,
// and after one more wait the battle start.
using System;
using System.Collections.Generic;

namespace Matchmaking
{
    /// <summary>
    /// A hero that seats may get: its level ids and, per slot type, the item ids for that slot.
    /// </summary>
    public class Hero
    {
        public string Id;
        public List<string> Levels = new List<string>();
        public Dictionary<string, List<string>> Items = new Dictionary<string, List<string>>();
    }

    public class Seat
    {
        public bool IsTeammate;
        public string Name;
        public string HeroId;
        public string LevelId;
        public Dictionary<string, string> Slots = new Dictionary<string, string>();
    }

    public class MatchmakingServer
    {
        public const int Teammates = 2;
        public const int Opponents = 3;
        public const float SeatWait = 2f;
        public const float StartWait = 3f;

        private static readonly string[] _names = { "Arlo", "Brina", "Corvin", "Dagna", "Elric", "Fenna", "Gorm", "Hild" };

        public Action<Seat> OnSeat;
        public Action OnBattleFound;
        public Action OnBattleStart;

        private readonly List<Hero> _heroes;
        private readonly Random _random = new Random();

        private bool _isSearching;
        private int _seated;
        private float _wait;

        public MatchmakingServer(List<Hero> heroes)
        {
            _heroes = heroes;
        }

        public void Search()
        {
            _isSearching = true;
            _seated = 0;
            _wait = SeatWait;
        }

        public void Cancel()
        {
            _isSearching = false;
        }

        /// <summary>
        /// Advances the waits by delta seconds; the events are raised from here.
        /// </summary>
        public void Tick(float delta)
        {
            if (!_isSearching)
            {
                return;
            }

            _wait -= delta;
            if (_wait > 0)
            {
                return;
            }

            if (_seated < Teammates + Opponents)
            {
                _seated++;
                _wait = SeatWait;
                OnSeat(NewSeat(_seated <= Teammates));

                if (_seated == Teammates + Opponents)
                {
                    _wait = StartWait;
                    OnBattleFound();
                }
                return;
            }

            _isSearching = false;
            OnBattleStart();
        }

        private Seat NewSeat(bool isTeammate)
        {
            var hero = _heroes[_random.Next(_heroes.Count)];
            var seat = new Seat
            {
                IsTeammate = isTeammate,
                Name = _names[_random.Next(_names.Length)] + _random.Next(10, 100),
                HeroId = hero.Id,
                LevelId = hero.Levels[_random.Next(hero.Levels.Count)],
            };
            foreach (var slot in hero.Items)
            {
                seat.Slots[slot.Key] = slot.Value[_random.Next(slot.Value.Count)];
            }
            return seat;
        }
    }
}
