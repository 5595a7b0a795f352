using System;
using Assets.Core.Models.Battle.SkillActions;
using Assets.Core.Models.Battle.Skills.UseRequirement;
using Assets.Core.Models.Skills;

namespace Assets.Core.Models.Battle.Skills
{
    /// <summary>
    /// One skill of a fighter: its view with the modifiers of the hero's equipped items, its
    /// requirement and cooldown, and the skill action it last started.
    /// </summary>
    public class SkillModel
    {
        /// <summary>
        /// Raised when the started action ends or is cancelled.
        /// </summary>
        public Action OnCancelSkill;

        public string Id { get; private set; }
        public SkillView SkillView { get; private set; }
        public PlayerModel PlayerModel { get; private set; }
        public float CurrentCooldown { get; private set; }

        public float Cooldown
        {
            get { return SkillView.Cooldown; }
        }

        private SkillRequirementBase _requirement;
        private SkillActionBase _skillAction;

        public SkillModel(string id, PlayerModel playerModel)
        {
            Id = id;
            PlayerModel = playerModel;

            var references = playerModel.Manager.References;
            // A copy, so that the modifiers change this fighter's skill and not the shared view.
            SkillView = new SkillView(references.SkillViews[id]);

            foreach (var itemId in playerModel.GetEquippedItems())
            {
                foreach (var modiferId in references.ItemViews[itemId].SkillModifers)
                {
                    var modifer = references.SkillModiferViews[modiferId];

                    if (modifer.SkillId == id)
                        SkillView.Update(modifer);
                }
            }

            _requirement = BattleModel.Create<SkillRequirementBase>(SkillView.Requirement, "SkillRequirement", string.Empty);
            _requirement.Init(SkillView.Requirement, playerModel.Manager, playerModel, SkillView);
        }

        public int GetOrder()
        {
            return SkillView.Order;
        }

        public bool CheckCancel()
        {
            return SkillView.CanCancel && _skillAction != null && _skillAction.IsPlaying;
        }

        /// <summary>
        /// Does nothing while cooling down, dead or busy, or when the requirement fails; otherwise
        /// tells the fighter's effects, starts the cooldown and plays the skill action.
        /// </summary>
        public void Activate()
        {
            if (CurrentCooldown > 0f || PlayerModel.IsDead || PlayerModel.IsBusy || !_requirement.Check())
                return;

            PlayerModel.ActivateSkillAction(Id);

            _skillAction = BattleModel.Create<SkillActionBase>(SkillView.SkillActionId, string.Empty, "SkillAction");
            _skillAction.Init(Id, PlayerModel.Manager, PlayerModel, SkillView);
            _skillAction.OnDestroySkillAction += CancelSkill;
            _skillAction.OnCancelSkillAction += CancelSkill;

            CurrentCooldown = PlayerModel.ChangeDuration(Cooldown);

            PlayerModel.Battle.PlaySkillAction(_skillAction);
        }

        public void Deactivate()
        {
            if (_skillAction != null)
                _skillAction.Cancel();
        }

        private void CancelSkill()
        {
            if (OnCancelSkill != null)
                OnCancelSkill();
        }

        internal void Update(float delta)
        {
            CurrentCooldown = Math.Max(0f, CurrentCooldown - delta);
        }
    }
}
