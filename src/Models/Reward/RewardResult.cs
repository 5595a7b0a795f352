/*
 * Collects the reward entries granted by one Reward.Award call, in grant order.
 */
using System.Collections.Generic;

namespace Assets.Core.Models.Reward
{
    public class RewardResult
    {
        public List<RewardItem> Items = new List<RewardItem>();

        public void AddItem(RewardItem item)
        {
            Items.Add(item);
        }
    }
}
