/*
 * Base class for skill visuals driven by one skill action model's events. Init subscribes to the
 * play, destroy and cancel events. Play sounds the skill, calls OnPrepare at once and calls OnPlay
 * after CastDelay seconds. Destroy and cancel both lead to one teardown, guarded by _isDisposed,
 * which stops coroutines, unsubscribes and destroys the GameObject.
 */
using System.Collections;
using Assets.Core.Manager;
using Assets.Core.Models.Battle.SkillActions;
using UnityEngine;

namespace Assets.Core.Game.Battle.SkillActions {
  public class SkillActionController : ControllerBase {
    [Space]
    public float CastDelay = 0.3f;

    protected GameManager Manager;
    protected SkillActionBase SkillAction;
    protected BattleController BattleController;

    /// <summary>
    /// Set by Dispose or CancelDispose. It makes teardown run only once and makes later play events
    /// return early.
    /// </summary>
    protected bool _isDisposed;

    public virtual void Init(GameManager manager, SkillActionBase skillAction, BattleController battleController) {
      this.Manager = manager;
      SkillAction = skillAction;
      this.BattleController = battleController;

      // These three subscriptions are removed in DoDestroy, which keeps the model from calling
      // into a destroyed controller.
      SkillAction.OnPlaySkillAction += OnSkillActionPlay;
      SkillAction.OnDestroySkillAction += OnDestroySkillAction;
      SkillAction.OnCancelSkillAction += OnCancelSkillAction;
    }

    private void OnSkillActionPlay() {
      if (_isDisposed) {
        return;
      }

      Manager.SoundManager.PlaySound(SkillAction.SkillView.SkillSound);
      OnPrepare();
      StartCoroutine(PlayCoroutine());
    }

    private IEnumerator PlayCoroutine() {
      // With CastDelay 0.3, OnPlay runs 0.3 s after the play event. If teardown comes first,
      // StopAllCoroutines in DoDestroy cancels this coroutine and OnPlay never runs.
      yield return new WaitForSeconds(CastDelay);

      OnPlay();
    }

    protected virtual void OnPrepare() {
    }

    protected virtual void OnPlay() {
    }

    public virtual void OnDestroySkillAction() {
      Dispose();
    }

    public virtual void OnCancelSkillAction() {
      CancelDispose();
    }

    public override void Dispose() {
      if (_isDisposed) {
        return;
      }

      _isDisposed = true;
      DoDestroy();
    }

    /// <summary>
    /// Kept separate from Dispose so that subclasses can add cancel-only cleanup, as
    /// RicochetAutoAttackController does, before reaching the shared teardown.
    /// </summary>
    public virtual void CancelDispose() {
      if (_isDisposed) {
        return;
      }

      _isDisposed = true;
      DoDestroy();
    }

    protected void DoDestroy() {
      // Coroutines are stopped before the GameObject is destroyed, so a pending OnPlay cannot run
      // during teardown.
      StopAllCoroutines();

      SkillAction.OnPlaySkillAction -= OnSkillActionPlay;
      SkillAction.OnDestroySkillAction -= OnDestroySkillAction;
      SkillAction.OnCancelSkillAction -= OnCancelSkillAction;

      Destroy(CachedGo);
    }
  }
}
