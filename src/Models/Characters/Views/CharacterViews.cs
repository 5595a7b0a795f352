/*
 * Wraps each entry of a description node in a CharacterView under the same key; an entry that is
 * not a dictionary throws InvalidCastException.
 */
namespace Assets.Core.Models.Characters.Views {
    using System.Collections.Generic;

    public class CharacterViews : Dictionary<string, CharacterView> {
        public CharacterViews(Dictionary<string, object> descrNode) {
            foreach (var pair in descrNode) {
                Add(pair.Key, new CharacterView(pair.Key, (Dictionary<string, object>)pair.Value));
            }
        }
    }
}
