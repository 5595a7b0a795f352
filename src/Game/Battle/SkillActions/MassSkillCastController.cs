/*
 * Cast for spells aimed at an area rather than one body. The caster is not turned toward the
 * target, its local rotation is reset after the base prepare, and the spell prefab spawns under
 * the enemy's grandparent transform.
 */
using Assets.Core.Game.Battle.Players;
using Assets.Core.Models.Battle.SkillActions;
using UnityEngine;

namespace Assets.Core.Game.Battle.SkillActions
{
    public class MassSkillCastController : SimpleCastController
    {
        public GameObject SpellPrefab;

        protected override void OnPrepare()
        {
            _lookAtTarget = false;
            base.OnPrepare();
            // Runs after the base prepare, so the identity rotation is the one left in place.
            PlayerController.CachedTransform.localRotation = Quaternion.identity;
        }

        protected override void OnPlay()
        {
            if (SpellPrefab != null && EnemyController != null)
            {
                Instantiate(SpellPrefab, EnemyController.CachedTransform.parent.parent, false);
            }
        }
    }
}
