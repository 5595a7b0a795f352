/*
 * Builds a fighter's skills from its hero view, with one SkillModel per skill id plus a default
 * auto-attack, and ticks their cooldowns together. While an effect has swapped the auto-attack,
 * only the swapped one is ticked. ResetAttack then brings back the default attack with its
 * cooldown where it stopped.
 */
using System.Collections.Generic;

namespace Assets.Core.Models.Battle.Skills
{
    /// <summary>
    /// A fighter's skills by id, and its auto-attack, which an effect can swap for another skill
    /// until ResetAttack.
    /// </summary>
    public class SkillModels
    {
        public Dictionary<string, SkillModel> Skills { get; private set; }
        public SkillModel AutoAttack { get; private set; }

        private PlayerModel _playerModel;
        private SkillModel _defaultAttack;

        public SkillModels(PlayerModel playerModel)
        {
            _playerModel = playerModel;
            Skills = new Dictionary<string, SkillModel>();

            foreach (var id in playerModel.CharacterView.Skills)
            {
                Skills[id] = new SkillModel(id, playerModel);
            }

            _defaultAttack = new SkillModel(playerModel.CharacterView.AutoAttackSkillId, playerModel);
            AutoAttack = _defaultAttack;
        }

        public void SetAutoAttack(string skillId)
        {
            // Each call builds a new SkillModel, so the swapped attack starts with no cooldown and
            // gets the item modifiers again.
            AutoAttack = new SkillModel(skillId, _playerModel);
        }

        public void ResetAttack()
        {
            AutoAttack = _defaultAttack;
        }

        internal void Update(float delta)
        {
            foreach (var skillModel in Skills.Values)
            {
                skillModel.Update(delta);
            }

            AutoAttack.Update(delta);
        }
    }
}
