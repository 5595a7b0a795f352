/*
 * Drives one skill button in the battle HUD. Init sets the icon and hooks up the button click and
 * the model's cancel event. A click either deactivates the skill or activates it; if the skill
 * becomes cancellable, the icon switches to the cancel icon and _skillCancel holds until the model
 * raises its cancel event. Every frame, Update sets the overlay fill: full when dead or blocked
 * from casting, empty while cancellable, and the cooldown ratio otherwise. It also hides the icon
 * while the fill is above zero.
 */
using Assets.Core.Game.Containers;
using Assets.Core.Manager;
using Assets.Core.Models.Battle.Skills;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Battle.Skills {
  public class SkillController : ControllerBase {
    public SkillViewContainer Container;

    private SkillModel _skillModel;
    private GameManager _manager;
    private bool _skillCancel;
    /// <summary>
    /// Caches the last applied hidden state, so the icon colour and the ready animation change only
    /// when the state flips.
    /// </summary>
    private bool _oldState;
    private float _oldCd = -1f;

    public void Init(GameManager manager, SkillModel skillModel) {
      this._manager = manager;
      this._skillModel = skillModel;

      Container.SkillIcon.sprite = _manager.LoadManager.GetSprite(_skillModel.SkillView.Icon);
      Container.SkillButton.onClick.AddListener(CallSkillClick);
      _skillModel.OnCancelSkill += OnCancelSkill;
      _oldState = false;
    }

    private void OnCancelSkill() {
      _skillCancel = false;
      Container.SkillIcon.sprite = _manager.LoadManager.GetSprite(_skillModel.SkillView.Icon);
    }

    private void CallSkillClick() {
      // Clicks are ignored when the player is dead or the request manager has counted more than
      // one failure.
      if (_skillModel.PlayerModel.IsDead || _manager.RequestManager.CountFail > 1) {
        return;
      }

      if (_skillModel.CheckCancel()) {
        _skillModel.Deactivate();
      } else {
        _manager.AnalyticsManager.SendBattleActiveSkill(_skillModel.Id);
        _skillModel.Activate();

        // Checked again after Activate, so only skills that become cancellable once active get the
        // cancel icon.
        if (_skillModel.CheckCancel()) {
          Container.SkillIcon.sprite = _manager.LoadManager.GetSprite(_skillModel.SkillView.CancelIcon);
          _skillCancel = true;
        }
      }
    }

    public void Update() {
      // The fill is read before this frame's assignment below, so the icon state lags the overlay
      // by one frame.
      DesaturateIcon(Container.SkillOverlay.fillAmount > 0);

      if (_skillModel.PlayerModel.IsDead) {
        Container.SkillOverlay.fillAmount = 1f;
        return;
      }

      if (_skillCancel) {
        Container.SkillOverlay.fillAmount = 0;
        return;
      }

      if (_skillModel.PlayerModel.CheckBlockers(Models.Battle.PlayerActionType.Cast)) {
        Container.SkillOverlay.fillAmount = 1f;
      } else {
        // For CurrentCooldown 3 and Cooldown 12, the fill is 0.25. It reaches 0 when the cooldown
        // ends, which shows the icon again.
        Container.SkillOverlay.fillAmount = _skillModel.CurrentCooldown / _skillModel.Cooldown;
      }
    }

    private void DesaturateIcon(bool state) {
      if (_oldState == state) {
        return;
      }

      _oldState = state;

      var color = Container.SkillIcon.color;
      // An alpha of 0 hides the icon while the overlay has any fill; an alpha of 1 shows it.
      color.a = state ? 0f : 1f;
      Container.SkillIcon.color = color;

      if (!state) {
        // The animation plays only on the transition to visible, which is when the skill becomes
        // ready.
        Container.SkillAnimation.Play();
      }
    }

    /// <summary>
    /// Removes both handlers added in Init.
    /// </summary>
    public override void Dispose() {
      _skillModel.OnCancelSkill -= OnCancelSkill;
      Container.SkillButton.onClick.RemoveListener(CallSkillClick);
    }
  }
}
