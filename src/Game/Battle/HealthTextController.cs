/*
 * Shows a floating number for one health change and destroys it after Delay seconds. Init picks
 * the color and text by sign: a negative amount is red as is, a positive one is green with a plus,
 * and zero shows "Miss" in yellow. It then starts the coroutine that disposes the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Battle
{
    public class HealthTextController : ControllerBase
    {
        /// <summary>
        /// Seconds the text stays before its game object is destroyed.
        /// </summary>
        public float Delay;
        public Text TextLabel;

        public void Init(int amount)
        {
            if(amount < 0)
            {
                TextLabel.color = Color.red;
                TextLabel.text = amount.ToString();
            }
            else if (amount > 0)
            {
                TextLabel.color = Color.green;
                TextLabel.text = "+" + amount;
            }
            else
            {
                TextLabel.color = Color.yellow;
                TextLabel.text = "Miss";
            }

            StartCoroutine(DelayDestroy());
        }

        private IEnumerator DelayDestroy()
        {
            yield return new WaitForSeconds(Delay);
            Dispose();
        }

        public override void Dispose()
        {
            Destroy(CachedGo);
        }
    }
}
