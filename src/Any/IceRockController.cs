using Assets.Core.Game;

namespace Assets.Core.Any
{
    /// <summary>
    /// Ice block shown over a frozen fighter; it goes away with the effect.
    /// </summary>
    public class IceRockController : ControllerBase
    {
        public override void Dispose()
        {
            Destroy(gameObject);
        }
    }
}
