/*
 * Holds one reward entry. It names the target id, its type ("character", or anything else for
 * items) and a token amount. It also keeps the token count from before the reward was applied,
 * which Reward.Award fills in.
 */
using Assets.Core.Extensions;
using System.Collections.Generic;

namespace Assets.Core.Models.Reward
{
    public class RewardItem
    {
        public readonly string Id;
        public string Type;
        public int Amount;
        public int LastAmount;

        public RewardItem(Dictionary<string, object> node)
        {
            Id = node.GetString("id", string.Empty);
            Type = node.GetString("type", string.Empty);
            Amount = node.GetInt("amount", 0);
        }

        public RewardItem(string id, string type, int amount)
        {
            Id = id;
            Type = type;
            Amount = amount;
        }
    }
}
