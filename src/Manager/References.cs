/*
 * Splits the root node of the references data into one view collection per section ("characters",
 * "items", "skills" and so on) when it is constructed. It keeps the root so other sections can
 * still be read by key through GetNode. Every collection is built once in the constructor, and the
 * private setters are not used anywhere else.
 */
using System.Collections.Generic;
using Assets.Core.Extensions;
using Assets.Core.Models.Battle.View;
using Assets.Core.Models.Characters.Views;
using Assets.Core.Models.Effects;
using Assets.Core.Models.Items.Views;
using Assets.Core.Models.Scene.View;
using Assets.Core.Models.SkillModifers;
using Assets.Core.Models.Skills;

namespace Assets.Core.Manager
{
    /// <summary>
    /// The game's description data (Resources/references.json) as nodes and as view collections.
    /// </summary>
    public class References
    {
        /// <summary>
        /// Root node kept after construction only for GetNode.
        /// </summary>
        private readonly Dictionary<string, object> _node;

        public CharacterViews CharacterViews { get; private set; }
        public ItemViews ItemViews { get; private set; }
        public SkillViews SkillViews { get; private set; }
        public SkillModiferViews SkillModiferViews { get; private set; }
        public EffectViews EffectViews { get; private set; }
        public BattleViews BattleViews { get; private set; }
        public GameSceneViews GameSceneViews { get; private set; }

        /// <summary>
        /// Each section is read by a fixed key; the keys here, such as "skill_modifers", must match
        /// the data exactly as spelled.
        /// </summary>
        public References(Dictionary<string, object> node)
        {
            _node = node;
            CharacterViews = new CharacterViews(node.GetNode("characters"));
            ItemViews = new ItemViews(node.GetNode("items"));
            SkillViews = new SkillViews(node.GetNode("skills"));
            SkillModiferViews = new SkillModiferViews(node.GetNode("skill_modifers"));
            EffectViews = new EffectViews(node.GetNode("effects"));
            BattleViews = new BattleViews(node.GetNode("battles"));
            GameSceneViews = new GameSceneViews(node.GetNode("scenes"));
        }

        /// <summary>
        /// Returns a raw section, for data that has no view collection here.
        /// </summary>
        public Dictionary<string, object> GetNode(string key)
        {
            return _node.GetNode(key);
        }
    }
}
