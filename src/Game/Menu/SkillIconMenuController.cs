/*
 * Shows one skill's icon: Init loads the sprite named by the skill view's Icon into SkillIcon.
 * Dispose has nothing to release because no listeners are added.
 */
using Assets.Core.Manager;
using Assets.Core.Models.Skills;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Menu
{
    public class SkillIconMenuController : ControllerBase
    {
        public GameObject Root;
        public Image SkillIcon;

        GameManager _manager;
        SkillView _skillView;

        public void Init(GameManager manager, SkillView skillView)
        {
            _manager = manager;
            _skillView = skillView;

            SkillIcon.sprite = _manager.LoadManager.GetSprite(_skillView.Icon);
        }

        public override void Dispose()
        {
        }
    }
}
