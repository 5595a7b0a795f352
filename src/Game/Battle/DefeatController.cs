/*
 * Game-over dialog for a loss, registered under the "defeat" id.
 */
using Debug = UnityEngine.Debug;

namespace Assets.Core.Game.Battle
{
    public class DefeatController : GameoverController
    {
        protected override void OnInit()
        {
            DialogId = "defeat";
            
            base.OnInit();
        }
    }
}
