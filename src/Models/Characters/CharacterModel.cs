namespace Assets.Core.Models.Characters {
    using Assets.Core.Extensions;
    using Assets.Core.Models.Characters.Levels;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A player's hero: its level, its tokens (stored offset by _rnd, like RecoveryResource) and the
    /// item ids in its slots.
    /// </summary>
    public class CharacterModel {

        public Action OnChange;
        public Action<string, string> OnUpgrade;

        private int _tokensSave;
        private int _rnd;

        public string Id { get; private set; }
        public string CurrentLevel { get; private set; }
        public string RewardType { get; private set; }
        public bool IsNew { get; set; }
        public bool IsChange { get; set; }
        public Dictionary<string, CharacterLevelModel> CharacterLevels { get; private set; }
        public Dictionary<string, string> Slots { get; private set; }

        public int CurrentTokens {
            get { return _tokensSave + _rnd; }
            private set { _tokensSave = value - _rnd; }
        }

        /// <summary>
        /// The level after the current one; at the top level it is the current level.
        /// </summary>
        public string NextLevel {
            get {
                var next = (Convert.ToInt32(CurrentLevel) + 1).ToString();
                return CharacterLevels.ContainsKey(next) ? next : CurrentLevel;
            }
        }

        public CharacterLevelModel CharacterNextLevel {
            get { return CharacterLevels[NextLevel]; }
        }

        public CharacterModel(int rnd, string id, Dictionary<string, object> descrNode, Dictionary<string, object> initNode) {
            _rnd = rnd;
            Id = id;
            RewardType = descrNode.GetString("reward_type");

            CharacterLevels = new Dictionary<string, CharacterLevelModel>();
            foreach (var pair in descrNode.GetNode("levels")) {
                CharacterLevels[pair.Key] = new CharacterLevelModel(pair.Key, (Dictionary<string, object>)pair.Value, null);
            }

            CurrentLevel = initNode.GetString("level", "0");
            _tokensSave = initNode.GetInt("tokens");
            IsNew = initNode.GetBool("is_new");
            IsChange = initNode.GetBool("is_change");

            // Every slot type of the hero is a key; an empty slot holds an empty string.
            var slotsNode = initNode.TryGetNode("slots");
            Slots = new Dictionary<string, string>();
            foreach (var itemType in descrNode.GetStringList("slots")) {
                Slots[itemType] = slotsNode.GetString(itemType, string.Empty);
            }
        }

        public bool CheckUpgrade() {
            return NextLevel != CurrentLevel && CurrentTokens >= CharacterNextLevel.PriceAmount;
        }

        /// <summary>
        /// Pays the next level's price in tokens and moves to that level.
        /// </summary>
        public void Upgrade() {
            var oldLevel = CurrentLevel;
            CurrentTokens -= CharacterNextLevel.PriceAmount;
            CurrentLevel = NextLevel;
            IsNew = false;
            IsChange = false;
            if (OnUpgrade != null)
                OnUpgrade(oldLevel, CurrentLevel);
            CallChange();
        }

        /// <summary>
        /// The first tokens of a locked hero mark it new; tokens enough for the next level mark it
        /// changed.
        /// </summary>
        public void AddToken(int amount) {
            if (CurrentLevel.IsZero() && CurrentTokens == 0 && amount > 0)
                IsNew = true;
            CurrentTokens += amount;
            if (CheckUpgrade())
                IsChange = true;
            CallChange();
        }

        public void SetItem(string itemType, string itemId) {
            Slots[itemType] = itemId;
            CallChange();
        }

        public void ChangeRandom(int oldAmount, int newAmount) {
            var tokens = CurrentTokens;
            _rnd = newAmount;
            CurrentTokens = tokens;
        }

        public Dictionary<string, object> Serialize() {
            var slots = new Dictionary<string, object>();
            foreach (var pair in Slots) {
                slots[pair.Key] = pair.Value;
            }

            var node = new Dictionary<string, object>();
            node["level"] = CurrentLevel;
            // The masked value is saved, like RecoveryResource does.
            node["tokens"] = _tokensSave;
            node["slots"] = slots;
            node["is_new"] = IsNew;
            node["is_change"] = IsChange;
            return node;
        }

        private void CallChange() {
            if (OnChange != null)
                OnChange();
        }
    }
}
