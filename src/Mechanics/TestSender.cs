/*
 * Every 40 seconds after start, dispatches a new play-start signal and schedules the next one,
 * repeating for the object's lifetime.
 */
using System.Collections;
using Assets.Scripts._Controllers.Signals;
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class TestSender : MonoBehaviour
    {
        private void Start()
        {
            StartCoroutine(Send(40.0f));
        }

        private IEnumerator Send(float time)
        {
            yield return new WaitForSeconds(time);
            var signal = new StartPlaySignal();
            signal.Dispatch();
            StartCoroutine(Send(40.0f));
        }
    }
}
