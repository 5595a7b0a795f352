// A plain stand-in for the game server's matchmaking. No network: after a short wait it seats two
// teammates, then three opponents, one by one, each with a name, a hero, a level and item slots
// picked at random from the heroes it is given; once all are seated it reports the battle found,
// and after one more wait the battle start. A seat whose player leaves is reported; during a search
// it is seated again.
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
        public Action<Seat> OnLeave;

        /// <summary>
        /// The server the game last made, for whoever stands in for the other players.
        /// </summary>
        public static MatchmakingServer Current { get; private set; }

        public bool IsSearching { get { return _isSearching; } }

        private readonly List<Hero> _heroes;
        private readonly List<Seat> _seats = new List<Seat>();
        private readonly Random _random = new Random();

        private bool _isSearching;
        private float _wait;

        public MatchmakingServer(List<Hero> heroes)
        {
            _heroes = heroes;
            Current = this;
        }

        public void Search()
        {
            _isSearching = true;
            _seats.Clear();
            _wait = SeatWait;
        }

        /// <summary>
        /// The player of the seat of that name left; false if no seat has that name.
        /// </summary>
        public bool Leave(string name)
        {
            var seat = _seats.Find(s => s.Name == name);
            if (seat == null)
            {
                return false;
            }

            _seats.Remove(seat);
            OnLeave(seat);
            return true;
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

            if (_seats.Count < Teammates + Opponents)
            {
                var seat = NewSeat(_seats.FindAll(s => s.IsTeammate).Count < Teammates);
                _seats.Add(seat);
                _wait = SeatWait;
                OnSeat(seat);

                if (_seats.Count == Teammates + Opponents)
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
