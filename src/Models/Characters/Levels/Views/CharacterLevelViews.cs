namespace Assets.Core.Models.Characters.Levels.Views {
    using System.Collections.Generic;

    /// <summary>
    /// A character's level stats keyed by level id ("0", "1", ...).
    /// </summary>
    public class CharacterLevelViews : Dictionary<string, CharacterLevelView> {
        public CharacterLevelViews(Dictionary<string, object> descrNode) {
            foreach (var pair in descrNode) {
                Add(pair.Key, new CharacterLevelView(pair.Key, (Dictionary<string, object>)pair.Value));
            }
        }
    }
}
