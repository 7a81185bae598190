/*
 * Keeps a flicker level in CurrentAmount, a static field shared by every reader, and recomputes it
 * each frame from a random value in 0..1.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public class CalculateFlicker:MonoBehaviour
    {
        private const float StartValue = 0f;
        private const float Amplitude = 1f;

        public static float CurrentAmount;
        public static bool Smooth = true;
        public static float Strenth = 13f;

        private void Start()
        {
            Smooth = true;
        }

        private void Update()
        {
            // With Smooth set, each frame moves 40% of the way toward the new sample, which damps
            // jumps.
            CurrentAmount = Smooth ? Mathf.Lerp(CurrentAmount, EvaluateWave(), 0.4f) : EvaluateWave();
        }

        private float EvaluateWave()
        {
            var rand = 1.0f - UnityEngine.Random.value * 2.0f;

            return Math.Abs(rand*Amplitude);
        }
    }
}
