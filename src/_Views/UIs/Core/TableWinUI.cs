/*
 * Blinks one child of this object, chosen by win type as a child index, on and off every 0.7
 * seconds until stopped. Starting a new blink or stopping ends every running coroutine and hides
 * all children first.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Core
{
    public class TableWinUI : strange.extensions.mediation.impl.View
    {
        private const float BlinkPeriod = 0.7f;

        public void StartAnimation(int winType)
        {
            StopAnimation();

            // winType is used as a child index, so it must be below childCount.
            StartCoroutine(BlinkWinLabel(transform.GetChild(winType).gameObject));
        }

        private IEnumerator BlinkWinLabel(GameObject label)
        {
            while (true)
            {
                label.SetActive(true);

                yield return new WaitForSeconds(BlinkPeriod);

                label.SetActive(false);

                yield return new WaitForSeconds(BlinkPeriod);
            }
        }

        public void StopAnimation()
        {
            StopAllCoroutines();

            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
