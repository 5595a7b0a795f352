/*
 * Same attack as the base, but the hit point is HitPointYOffset above the enemy's head root
 * instead of the chest.
 */
using UnityEngine;

namespace Assets.Core.Game.Battle.SkillActions
{
    public class HeadShotController : AutoAttackController
    {
        protected override void OnPrepare()
        {
            base.OnPrepare();
            if(EnemyController != null)
            {
                HitPosition = EnemyController.GetHeadRoot().position + Vector3.up * HitPointYOffset;
            }
        }
    }
}
