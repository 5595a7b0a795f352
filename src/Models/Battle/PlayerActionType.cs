namespace Assets.Core.Models.Battle
{
    /// <summary>
    /// What a fighter's Blockers can forbid while an effect holds it.
    /// </summary>
    public enum PlayerActionType
    {
        Attack,
        Cast,
        GetDamage,
        SetDebuff,
        Invisibility,
        SetTarget,
        ChangeTarget
    }
}
