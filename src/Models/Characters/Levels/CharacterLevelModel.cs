/*
 * Holds one character level's id and its price, read from "price_amount" in the description node;
 * the init node is accepted but not read.
 */
namespace Assets.Core.Models.Characters.Levels {
    using Extensions;
    using System.Collections.Generic;

    public class CharacterLevelModel {

        public string Id { get; private set; }
        public int PriceAmount { get; private set; }

        public CharacterLevelModel(string id, Dictionary<string, object> descrNode, Dictionary<string, object> initNode) {
            Id = id;

            PriceAmount = descrNode.GetInt("price_amount");
        }

        /// <summary>
        /// Returns a new empty dictionary on each call.
        /// </summary>
        public Dictionary<string, object> Serialize() {
            return new Dictionary<string, object>();
        }
    }
}
