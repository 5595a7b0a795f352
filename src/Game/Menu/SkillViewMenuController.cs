/*
 * Shows a skill's icon and a description line with the skill name in orange, followed by the
 * formatted description text.
 */
using Assets.Core.Manager;
using Assets.Core.Models.Effects;
using Assets.Core.Models.Skills;

namespace Assets.Core.Game.Menu
{
    public class SkillViewMenuController : ControllerBase
    {
        public Containers.SkillViewMenuContainer Container;

        GameManager _manager;
        SkillView _skillView;

        public void Init(GameManager manager, SkillView skillView)
        {
            _manager = manager;
            _skillView = skillView;

            Container.SkillIcon.sprite = _manager.LoadManager.GetSprite(_skillView.Icon);

			string description = _skillView.Description;
			string damageText = string.Empty;

            if (!string.IsNullOrEmpty(_skillView.EffectId))
            {
                var effectView = _manager.References.EffectViews[_skillView.EffectId];

				damageText = effectView.Damage.ToString();
            }

			// The description is used as a format string. {0} takes the skill damage, {1} the
			// heal, {2} an empty string, and {3} the linked effect's damage, or an empty string
			// when the skill has no effect id.
			description = string.Format(description, _skillView.Damage, _skillView.Heal, string.Empty, damageText);

			Container.SkillDescriptionLabel.text = "<color=orange>" + _skillView.Name + " </color>" + description;
        }

        public override void Dispose()
        {
        }
    }
}
