/*
 * Describes a hero from its description node: display text, prefab, images, sounds, skill ids and
 * a table of levels. Every value is read once in the constructor, and the properties cannot be set
 * from outside the class.
 */
namespace Assets.Core.Models.Characters.Views {
    using Assets.Core.Extensions;
    using Assets.Core.Models.Characters.Levels.Views;
    using System.Collections.Generic;

    public class CharacterView {

        #region prop

        public string Id { get; private set; }
        public string Prefab { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public string HeroClass { get; private set; }
        public string Image { get; private set; }
        public string HeroClassIcon { get; private set; }
        public string AutoAttackSkillId { get; private set; }
        public List<string> Skills { get; private set; }
        public string WinSound { get; private set; }
        public string ShopSound { get; private set; }
        public string DeathSound { get; private set; }
        public string BellSound { get; private set; }

        public CharacterLevelViews Levels { get; private set; }

        #endregion

        public CharacterView(string id, Dictionary<string, object> descrNode) {
            Id = id;
            // The whole "levels" sub-node is handed to CharacterLevelViews.
            Levels = new CharacterLevelViews(descrNode.GetNode("levels"));
            Prefab = descrNode.GetString("prefab");
            HeroClass = descrNode.GetString("hero_class");
            Image = descrNode.GetString("image");
            // Keys don't always match property names: the class icon comes from "class_icon" and
            // the auto-attack skill id from "auto_attack_id".
            HeroClassIcon = descrNode.GetString("class_icon");
            Name = descrNode.GetString("name");
            Description = descrNode.GetString("description");
            AutoAttackSkillId = descrNode.GetString("auto_attack_id");
            // Skills is read as a string list from the "skill_id" key.
            Skills = descrNode.GetStringList("skill_id");
            // Each sound is kept as the string stored under its own "_sound" key.
            WinSound = descrNode.GetString("win_sound");
            ShopSound = descrNode.GetString("shop_sound");
            DeathSound = descrNode.GetString("death_sound");
            BellSound = descrNode.GetString("bell_sound");
        }
    }
}
