/*
 * Holds one level's id and its health, attack and speed stats, each read as an int from the
 * description node under the same lowercase key.
 */
namespace Assets.Core.Models.Characters.Levels.Views {
    using Extensions;
    using System.Collections.Generic;

    public class CharacterLevelView {

        public int Health { get; private set; }
        public int Attack { get; private set; }
        public int Speed { get; private set; }
        public string Id { get; private set; }

        public CharacterLevelView(string id, Dictionary<string, object> descrNode) {
			Id = id;
			Health = descrNode.GetInt("health");
			Attack = descrNode.GetInt("attack");
			Speed = descrNode.GetInt("speed");
        }
    }
}
