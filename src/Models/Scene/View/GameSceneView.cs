/*
 * Reads scene descriptions from configuration. Each gives a type, the scene name passed to the
 * scene loader and the name of the object holding the scene's controller. GameSceneViews stores
 * them by configuration key, and every entry must be a dictionary.
 */
using System;
using System.Collections.Generic;

namespace Assets.Core.Models.Scene.View
{
    public class GameSceneView
    {       
        public string Id
        {
            get;
            private set;
        }

        public string Type
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public string ControllerName
        {
            get;
            private set;
        }

        public GameSceneView(string id, Dictionary<string, object> node)
        {
            Id = id;
            // All three keys must be present and hold strings; otherwise the indexer or the cast
            // throws.
            Type = (string) node["type"];
            Name = (string)node["name"];
            ControllerName = (string)node["controller_name"];
        }
    }

    public class GameSceneViews : Dictionary<string, GameSceneView>
    {
        public GameSceneViews(Dictionary<string, object> node)
        {
            foreach (var pair in node)
            {
                Add(pair.Key, new GameSceneView(pair.Key, (Dictionary<string, object>) pair.Value));
            }
        }
    }
}
