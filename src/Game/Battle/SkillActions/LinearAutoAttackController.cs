/*
 * An auto attack whose projectile flies level. After the base sets up the spline, the end point,
 * the control point and the stored hit point all take the start point's height. CancelDispose
 * stops the projectile and calls DoDestroy only once, guarded by _isDisposed, instead of using the
 * base cancel path.
 */
using Assets.Core.Any;
using Assets.Core.Game.Battle.Players;
using UnityEngine;

namespace Assets.Core.Game.Battle.SkillActions
{
    public class LinearAutoAttackController : AutoAttackController
    {
        protected override void SetSplineParams(SplineAnimation spline)
        {
            base.SetSplineParams(spline);
            // Lowers or raises HitPosition as well, so the hit effect in Dispose appears at the
            // projectile's height.
            HitPosition.y = spline.From.y;
            spline.To.y = spline.From.y;
            spline.Point.y = spline.From.y;
        }

        public override void CancelDispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            if (ProjectileGo != null)
            {
                ProjectileGo.GetComponent<AutoDestruct>().Stop();
            }

            DoDestroy();
        }
    }
}
