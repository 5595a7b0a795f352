/*
 * Keeps CurseModEffect's behaviour and reports every heal amount passed through it as zero.
 */
namespace Assets.Core.Models.Battle.Effects
{
    public class CurseMod2Effect : CurseModEffect
    {
        public override int ChangeHealPlayer(int resultAmount, PlayerModel sourceModel)
        {
            return 0;
        }
    }
}
