/*
 * An ice block variant that releases the caster's busy flag at cast time. On end or cancel, it
 * only destroys the stored effect.
 */
namespace Assets.Core.Models.Battle.SkillActions
{
    public class WerebearSkillAction : IceBlockSkillAction
    {
        protected override void OnCastSkill()
        {
            PlayerModel.SetBusy(false);
        }

        protected override void OnDestroy()
        {
            if (Effect != null)
                Effect.Destroy();
        }

        protected override void OnCancel()
        {
            if (Effect != null)
                Effect.Destroy();
        }
    }
}
