/*
 * Shows a countdown image. Init hides it, and Show steps through NumberSprites from the last entry
 * down to index 0, one second per sprite, then hides it again.
 */
using System.Collections;
using Assets.Core.Game.Containers;
using Assets.Core.Manager;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Battle
{
    public class CounterController : ControllerBase
    {
        public CounterContainer Container;

        private GameManager _manager;

        public void Init(GameManager manager)
        {
            _manager = manager;
            Container.Root.SetActive(false);
        }

        public void Show()
        {
            StartCoroutine(ShowCoroutine());
        }

        private IEnumerator ShowCoroutine()
        {
            Container.Root.SetActive(true);

            // The last sprite is shown for one second before the loop and again during the loop's
            // first step. With 4 sprites the counter stays visible for 5 seconds.
            var count = Container.NumberSprites.Count - 1;
            Container.NemberImage.sprite = Container.NumberSprites[count];
            Container.NemberImage.SetNativeSize();

            yield return new WaitForSeconds(1);

            for (int i = count; i >= 0; i--)
            {
                var pos = Container.NemberTransform.localPosition;
                // Index 0 gets an x position of -8; every other sprite is placed at x 0.
                pos.x = i == 0 ? -8 : 0;
                Container.NemberTransform.localPosition = pos;

                Container.NemberImage.sprite = Container.NumberSprites[i];
                Container.NemberImage.SetNativeSize();
                yield return new WaitForSeconds(1);
            }

            Container.Root.SetActive(false);
        }

        public override void Dispose()
        {
        }
    }
}
