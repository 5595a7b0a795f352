/*
 * Builds one BattleView per entry of a parsed node, keyed by the entry's key; each value must be a
 * dictionary.
 */
using System.Collections.Generic;

namespace Assets.Core.Models.Battle.View {

    public class BattleViews : Dictionary<string, BattleView> {

        public BattleViews(Dictionary<string, object> node) {
            foreach (var pair in node) {
                Add(pair.Key, new BattleView(pair.Key, (Dictionary<string, object>)pair.Value));
            }
        }
    }
}
