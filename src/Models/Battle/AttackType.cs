namespace Assets.Core.Models.Battle
{
    /// <summary>
    /// Kind of a hit, as effects tell basic attacks from skills.
    /// </summary>
    public enum AttackType
    {
        AutoAttack,
        Spell
    }
}
