/*
 * Builds a bot opponent from the references passed in: GenerateCharacter assembles init nodes in
 * memory and feeds them, with the matching description nodes, to the ItemModels and CharacterModel
 * constructors.
 */
using Assets.Core.Extensions;
using Assets.Core.Manager;
using Assets.Core.Models;
using Assets.Core.Models.Characters;
using Assets.Core.Models.Items;
using System.Collections.Generic;

namespace Assets.Core.Models {
    public class Bot : Player {
        public Bot(References references) {
            _references = references;
        }

        /// <summary>
        /// Gives the bot that hero at that level, with the items of the slots at the same level.
        /// </summary>
        public void GenerateCharacter(string id, string levelId, Dictionary<string, string> slots) {
            // Every slot is copied, empty ones included; only non-empty slots get an item entry.
            // For example, {weapon: "sword", ring: ""} keeps both slots but yields one item,
            // "sword" at levelId.
            var slotsNode = new Dictionary<string, object>();
            var itemsNode = new Dictionary<string, object>();
            foreach (var slot in slots) {
                slotsNode[slot.Key] = slot.Value;
                if (!string.IsNullOrEmpty(slot.Value))
                    itemsNode[slot.Value] = new Dictionary<string, object> { { "level", levelId } };
            }

            Items = new ItemModels(0, _references.GetNode("items"), itemsNode);
            var characterNode = new Dictionary<string, object> { { "level", levelId }, { "slots", slotsNode } };
            CurrentCharacter = new CharacterModel(0, id, _references.GetNode("characters").GetNode(id), characterNode);
        }

     }
}
