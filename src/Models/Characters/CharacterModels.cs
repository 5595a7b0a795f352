/*
 * Builds one CharacterModel per hero entry of the description node and pairs it with the init
 * node's entry under the same key. Each character's OnChange is relayed through this collection's
 * OnChange. ChangeRandom and Serialize pass through to every character, and Serialize returns a
 * node keyed like the description node.
 */
namespace Assets.Core.Models.Characters {
    using Assets.Core.Extensions;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Every hero of the description node, with the player's state from the init node.
    /// </summary>
    public class CharacterModels : Dictionary<string, CharacterModel> {

        public Action OnChange;

        /// <summary>
        /// An entry whose value is not a Dictionary&lt;string, object&gt; throws
        /// InvalidCastException while the collection is being built.
        /// </summary>
        public CharacterModels(int rnd, Dictionary<string, object> descrNode, Dictionary<string, object> initNode) {
            foreach (var pair in descrNode) {
                var character = new CharacterModel(rnd, pair.Key, (Dictionary<string, object>)pair.Value, initNode.TryGetNode(pair.Key));
                character.OnChange += CallChange;
                Add(pair.Key, character);
            }
        }

        public void ChangeRandom(int oldAmount, int newAmount) {
            foreach (var character in Values) {
                character.ChangeRandom(oldAmount, newAmount);
            }
        }

        public Dictionary<string, object> Serialize() {
            var node = new Dictionary<string, object>();
            foreach (var pair in this) {
                node[pair.Key] = pair.Value.Serialize();
            }
            return node;
        }

        /// <summary>
        /// Bridges each character's parameterless event to OnChange, which stays null until a
        /// listener subscribes.
        /// </summary>
        private void CallChange() {
            if (OnChange != null)
                OnChange();
        }
    }
}
