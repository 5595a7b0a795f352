using Assets.Core.Manager;
using Assets.Core.Models;
using System.Collections.Generic;

namespace Assets.Core.Models {
    public class Bot : Player {
        /// <summary>
        /// Stores the given references in the field inherited from Player.
        /// </summary>
        public Bot(References references) {
            _references = references;
        }

        public void GenerateCharacter(string id, string levelId, Dictionary<string, string> slots) {
        }

     }
}
