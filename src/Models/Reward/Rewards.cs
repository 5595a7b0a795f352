/*
 * Builds a Reward for each top-level key of the configuration, stored under that key. The entries
 * "win" and "loose" must exist, or the indexer in the constructor throws; they are exposed as
 * WinReward and LooseReward.
 */
using System.Collections.Generic;

namespace Assets.Core.Models.Reward
{
    public class Rewards : Dictionary<string, Reward>
    {
        public Reward WinReward
        {
            get;
            private set;
        }

        public Reward LooseReward
        {
            get;
            private set;
        }

        public Rewards(Dictionary<string, object> descrNode)
        {
            foreach (var pair in descrNode)
            {
                Reward reward = new Reward(pair.Key, (Dictionary<string, object>)pair.Value);
                Add(pair.Key, reward); 
            }
            WinReward = this["win"];
            LooseReward = this["loose"];
        }
    }
}
