/*
 * Animates a basic attack as a projectile flying along a curved spline from the attacker to the
 * enemy. OnPrepare picks both players, turns the attacker toward the enemy, fires the attack
 * trigger and fixes the hit point at the enemy's chest. OnPlay spawns the projectile and starts
 * the spline. Dispose stops the projectile and spawns the hit effect at the stored point, while
 * CancelDispose stops the projectile without a hit effect. The shown subclasses change the hit
 * point or the path through OnPrepare and SetSplineParams.
 */
using Assets.Core.Any;
using Assets.Core.Models.Battle.SkillActions;
using UnityEngine;
using Assets.Core.Game.Battle.Players;
using Assets.Core.Manager;

namespace Assets.Core.Game.Battle.SkillActions
{
    public class AutoAttackController : SkillActionController
    {
        [Space]
        public GameObject ProjectilePrefab;
        public GameObject HitPrefab;

        [Space]
        public float MidPointYOffset;
        public float HitPointYOffset;
        
        protected PlayerController PlayerController;
        protected PlayerController EnemyController;

        protected GameObject ProjectileGo;

        protected Vector3 HitPosition;
        protected Quaternion HitRotation;

        [Space]
        public string AttackTrigger = "Attack";

        protected override void OnPrepare()
        {
            PlayerController = BattleController.Players[SkillAction.PlayerModel];
            // With no targets, the first player of the attacker's other team is attacked.
            EnemyController = SkillAction.Targets.Count == 0 ? BattleController.Players[SkillAction.PlayerModel.OtherTeam[0]] : BattleController.Players[SkillAction.Targets[0]];

            // When EnemyController is null, no turn, trigger or hit point is set here, and OnPlay
            // returns at once.
            if(EnemyController != null)
            {
                PlayerController.CachedTransform.LookAt(EnemyController.CachedTransform);

                // An empty AttackTrigger skips the animation trigger.
                if (!string.IsNullOrEmpty(AttackTrigger))
                {
                    PlayerController.GetCustomCharacterController().Animator.SetTrigger(AttackTrigger);
                }

                // The hit point is stored here because Dispose later spawns the hit effect at it,
                // with the enemy's rotation.
                HitPosition = EnemyController.GetChestRoot().position + Vector3.up * HitPointYOffset;
                HitRotation = EnemyController.CachedTransform.rotation;
            }
        }

        protected override void OnPlay()
        {
            if(EnemyController == null)
            {
                return;
            }

            var startPos = PlayerController.GetProjectileRoot().position;
            var playerRot = PlayerController.CachedTransform.rotation;
            ProjectileGo = Instantiate(ProjectilePrefab, startPos, playerRot, BattleController.Container.PlayerRootTransform);

            var spline = ProjectileGo.GetComponent<SplineAnimation>();
            SetSplineParams(spline);

            // The flight ends 0.05 seconds before the action's remaining time. For a Duration of
            // 1.0 and a CastDelay of 0.3, the projectile flies for 0.65 seconds.
            spline.Duration = SkillAction.Duration - CastDelay - 0.05f;
            spline.Play();
        }

        protected virtual void SetSplineParams(SplineAnimation spline)
        {
            spline.From = PlayerController.GetProjectileRoot().position;
            spline.To = HitPosition;
            var middle = SplineAnimation.LineMiddle(spline.From, spline.To);
            // The control point sits MidPointYOffset above the midpoint between start and hit,
            // which raises the arc by that much.
            spline.Point = middle + Vector3.up * MidPointYOffset;
        }

        public override void Dispose()
        {
            if(ProjectileGo != null)
            {
                ProjectileGo.GetComponent<AutoDestruct>().Stop();
            }

            if(HitPrefab != null)
            {
                Instantiate(HitPrefab, HitPosition, HitRotation, BattleController.Container.PlayerRootTransform);
            }

            base.Dispose();
        }

        public override void CancelDispose()
        {
            if (ProjectileGo != null)
            {
                ProjectileGo.GetComponent<AutoDestruct>().Stop();
            }

            base.CancelDispose();
        }
    }
}
