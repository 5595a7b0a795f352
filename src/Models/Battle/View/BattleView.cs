/*
 * Holds a battle description; the constructor keeps the id as given and reads only the scene id,
 * from the node's "scene_id" entry.
 */
using Assets.Core.Extensions;
using System.Collections.Generic;

namespace Assets.Core.Models.Battle.View {

    public class BattleView {

		public string Id { get; private set; }
        public string SceneId { get; private set; }
        public List<int> BulletUpScores { get; private set; }
        public List<string> Spawners { get; private set; }
        public List<string> Splines { get; private set; }

        public BattleView(string id, Dictionary<string, object> node) {
            Id = id;
            SceneId = node.GetString("scene_id");
        }

        public void Dispose() {

        }
    }
}
