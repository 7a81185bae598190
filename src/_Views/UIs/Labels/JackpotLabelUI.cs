/*
 * A money-formatted label that counts from the last target it was given toward each new one over
 * TimeTakenDuringLerp seconds and swaps its header texture by jackpot type.
 */
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Labels
{
    public class JackpotLabelUI : LabelUI
    {
        public GameObject Header;
        public Texture2D[] JackpotTextures;

        private long _previousValue;

        public int CurrentJackpotType { get; set; }

        public float TimeTakenDuringLerp { get; set; }

        protected override float CountingDuration
        {
            get { return TimeTakenDuringLerp; }
        }

        protected override void Awake()
        {
            base.Awake();
            CurrentBetType = BetTypes.Money;
        }

        /// <summary>
        /// The previous target, not the shown value, is the start: 1000 then 1500 counts 1000 to
        /// 1500 even if the first count was cut short; with a duration of 0 the next Update shows
        /// the end at once.
        /// </summary>
        public override void StartCounting(long endValue)
        {
            StartCounting(_previousValue, endValue);
            _previousValue = endValue;
        }

        public void StopCounting()
        {
            // Unlike ForceStopCounting, this leaves the label on whatever value it was showing.
            IsCounting = false;
        }

        public void SetFloatValue(float value)
        {
            IsCounting = false;
            ShowValue(value);
        }

        public void ResetPreviousValues()
        {
            _previousValue = (long)ShownValue;
        }

        public void ShowLabel()
        {
            Show(true);
        }

        public void ChangeTexture(int jackpotType)
        {
            Header.GetComponent<Renderer>().material.mainTexture = JackpotTextures[jackpotType];
        }
    }
}
