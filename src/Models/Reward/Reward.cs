/*
 * Grants end-of-match token rewards from a configuration node. The constructor stores a fixed
 * reward list for each match count, plus the weights and amount range used for random draws. Award
 * counts the player's finished matches. Up to last_count it hands out the configured list for that
 * count; past it, it draws count_reward random rewards through GetReward. GetReward picks the
 * simple or fake pool by weight, and GetItems builds each pool from the player's items and
 * characters. Each granted reward records the holder's previous tokens in LastAmount, then
 * AddToken is applied and the reward is collected into a RewardResult.
 */
using System.Collections.Generic;
using Assets.Core.Extensions;
using Assets.Core.Models.Characters;
using Assets.Core.Models.Items;
using UnityEngine;

namespace Assets.Core.Models.Reward
{
    public class Reward
    {
        public readonly string Id;
        /// <summary>
        /// Fixed rewards keyed by the match count as a string, matching the keys under "rewards".
        /// </summary>
        private Dictionary<string, List<RewardItem>> _itemsReward = new Dictionary<string, List<RewardItem>>();
        /// <summary>
        /// Highest match count served from the fixed lists; any larger count switches to random
        /// draws.
        /// </summary>
        private int _lastIndex;
        private int _defaultSimpleWeight;
        private int _defaultFakeWeight;
        private int _minAmount;
        private int _maxAmount;
        private int _countReward;

        public Reward(string id, Dictionary<string, object> descrNode)
        {
            Id = id;
            _lastIndex = descrNode.GetInt("last_count");
            var rewardsNode = descrNode.GetNode("rewards");
            foreach (var rewardIndex in rewardsNode.Keys)
            {
                var rewardNodesList = rewardsNode.GetNodeList(rewardIndex);
                var rewardList = new List<RewardItem>();
                _itemsReward[rewardIndex] = rewardList;
                foreach (var rewardNode in rewardNodesList)
                {
                    rewardList.Add(new RewardItem(rewardNode));
                }
            }
            _defaultSimpleWeight = descrNode.GetInt("default_simple");
            _defaultFakeWeight = descrNode.GetInt("default_fake");
            _countReward = descrNode.GetInt("count_reward");
            // Only the first two entries of default_amount are read, as the minimum and the
            // maximum of a random amount.
            var amount = descrNode.GetIntList("default_amount");
            _minAmount = amount[0];
            _maxAmount = amount[1];
        }

        public RewardResult Award(Player player)
        {
            var result = new RewardResult();
            // Wins plus losses so far. Every count up to _lastIndex needs its own key in the
            // rewards node, or the lookup below throws.
            var index = player.WinCount + player.LooseCount;
            var rewardsList = new List<RewardItem>();
            if (index > _lastIndex)
            {
                // GetReward returns null when the chosen pool is empty, so fewer than _countReward
                // rewards may be granted.
                for (int i = 0; i < _countReward; i++)
                {
                    var reward = GetReward(player);
                    if (reward != null)
                    {
                        rewardsList.Add(reward);
                    }
                }
            }
            else
            {
                // The configured RewardItem objects themselves are used, so their LastAmount is
                // overwritten on each award.
                rewardsList = _itemsReward[index.ToString()];
            }
            foreach (RewardItem reward in rewardsList)
            {
                // Any type other than "character" is looked up in the player's items.
                if (reward.Type == "character")
                {
                    // Tokens are read before AddToken so the result can show both the previous and
                    // the added amount.
                    reward.LastAmount = player.Characters[reward.Id].CurrentTokens;
                    player.Characters[reward.Id].AddToken(reward.Amount);
                }
                else
                {
                    reward.LastAmount = player.Items[reward.Id].CurrentTokens;
                    player.Items[reward.Id].AddToken(reward.Amount);
                }
                result.AddItem(reward);
            }
            return result;
        }

        private RewardItem GetReward(Player player)
        {
            List<RewardItem> itemsReward;
            var fakeItems = GetItems(player, "fake");
            var simpleItems = GetItems(player, "simple");
            // When one pool is empty the other is used without a weighted draw. With both pools
            // filled, simple weight 3 and fake weight 1 give the simple pool three times in four.
            if (simpleItems.Count == 0)
            {
                itemsReward = fakeItems;
            }
            else if (fakeItems.Count == 0)
            {
                itemsReward = simpleItems;
            }
            else
            {
                // The integer draw runs from 0 to simple+fake-1, and the simple pool is taken when
                // the draw is below the simple weight.
                var fakeSimple = Random.Range(0, _defaultSimpleWeight + _defaultFakeWeight);
                if (fakeSimple < _defaultSimpleWeight)
                {
                    itemsReward = simpleItems;
                }
                else
                {
                    itemsReward = fakeItems;
                }
            }
            // Reached only when both pools were empty.
            if (itemsReward.Count == 0)
            {
                return null;
            }
            var index = Random.Range(0, itemsReward.Count);
            var item = itemsReward[index];
            // An Amount of -1 from GetItems means no cap; any other value caps both ends of the
            // range. With default_amount 5 and 10 and a cap of 3, both ends become 3 and the roll
            // returns 3. With a cap of 7 the range is 5 to 7.
            var maxAmount = item.Amount != -1 ? Mathf.Min(_maxAmount, item.Amount) : _maxAmount;
            var minAmount = item.Amount != -1 ? Mathf.Min(_minAmount, item.Amount) : _minAmount;
            // Unity's integer Random.Range leaves out the maximum, so a range of 5 to 7 yields 5
            // or 6.
            return new RewardItem(item.Id, item.Type, Random.Range(minAmount, maxAmount));
        }

        /// <summary>
        /// Collects every item and then every character whose RewardType equals typeReward, so
        /// GetReward picks uniformly over both kinds together.
        /// </summary>
        private List<RewardItem> GetItems(Player player, string typeReward)
        {
            var result = new List<RewardItem>();
            var itemsExceptions = player.ExceptionItems.Items;
            var charactersExceptions = player.ExceptionItems.Characters;
            foreach (var itemPair in player.Items)
            {
                if (itemPair.Value.RewardType == typeReward)
                {
                    // An exception entry caps the reward at the tokens still needed for the next
                    // level, after the exception tokens and the current tokens. For example, price
                    // 50, exception 10 and current 35 give 5. A result of 0 leaves the entry out
                    // of the pool.
                    if (itemsExceptions.ContainsKey(itemPair.Key))
                    {
                        var tokens = itemsExceptions[itemPair.Key];
                        var currentTokens = itemPair.Value.CurrentTokens;
                        var amount = Mathf.Max(itemPair.Value.ItemNextLevel.PriceAmount - tokens - currentTokens, 0);
                        if (amount > 0)
                        {
                            result.Add(new RewardItem(itemPair.Key, "item", amount));
                        }
                    }
                    else
                    {
                        // Without an exception, -1 marks the entry as uncapped.
                        result.Add(new RewardItem(itemPair.Key, "item", -1));
                    }
                }
            }
            foreach (var characterPair in player.Characters)
            {
                if (characterPair.Value.RewardType == typeReward)
                {
                    if (charactersExceptions.ContainsKey(characterPair.Key))
                    {
                        var tokens = charactersExceptions[characterPair.Key];
                        var currentTokens = characterPair.Value.CurrentTokens;
                        // Same cap rule as for items, using the character's next-level price.
                        var amount = Mathf.Max(characterPair.Value.CharacterNextLevel.PriceAmount - tokens - currentTokens, 0);
                        if (amount > 0)
                        {
                            result.Add(new RewardItem(characterPair.Key, "character", amount));
                        }
                    }
                    else
                    {
                        result.Add(new RewardItem(characterPair.Key, "character", -1));
                    }
                }
            }
            return result;
        }
    }
}
