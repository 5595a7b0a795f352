/*
 * Puts an effect on the caster when play starts and keeps it in Effect. Ending or cancelling the
 * action removes that effect and releases the caster's busy state.
 */
using Assets.Core.Manager;
using Assets.Core.Models.Battle.Effects;
using Assets.Core.Models.Skills;

namespace Assets.Core.Models.Battle.SkillActions
{
    public class IceBlockSkillAction : SkillActionBase
    {
        /// <summary>
        /// Copied from the skill view during Init and used as the effect to apply in OnPlay.
        /// </summary>
        public string EffectId { get; protected set; }

        protected EffectModelBase Effect;

        public override void Init(string id, GameManager manager, PlayerModel playerModel, SkillView skillView)
        {
            base.Init(id, manager, playerModel, skillView);

            EffectId = skillView.EffectId;
        }

        /// <summary>
        /// Leaving this empty replaces the base behaviour, which clears the busy flag at cast time,
        /// so the caster stays busy until destroy or cancel.
        /// </summary>
        protected override void OnCastSkill()
        {
        }

        protected override void OnPlay()
        {
            // The effect is applied before the base hook and lasts SkillView.EffectDuration.
            Effect = PlayerModel.SetEffect(EffectId, PlayerModel, SkillView.EffectDuration);
            base.OnPlay();
        }

        protected override void OnDestroy()
        {
            PlayerModel.SetBusy(false);
            // Effect holds whatever SetEffect returned, so it is checked before destroying.
            if (Effect != null)
                Effect.Destroy();
        }

        protected override void OnCancel()
        {
            PlayerModel.SetBusy(false);
            if (Effect != null)
                Effect.Destroy();
        }
    }
}
