/*
 * Shows a number in a TextMesh and can count it: StartCounting sets start and end, and each Update
 * moves the value linearly over CountingDuration seconds, then shows the end exactly and calls
 * OnCountingFinished. Every display goes through ShowValue. EndValue is kept apart from the
 * counting target and is what ForceStopCounting and UpdateCreditDisplay show.
 */
using System.Globalization;
using Assets.Scripts._Views.Signals;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Labels
{
    public class LabelUI : strange.extensions.mediation.impl.View
    {
        private const float CountingTime = 1f;

        private TextMesh _text;
        private float _elapsed;
        private double _startValue;
        private long _countTo;

        protected bool IsCounting;
        protected double ShownValue;

        public long EndValue { get; set; }

        public BetTypes CurrentBetType { get; set; }

        public CountingFinishedSignal CountingFinishedSignal { get; set; }

        protected virtual float CountingDuration
        {
            get { return CountingTime; }
        }

        protected override void Awake()
        {
            CurrentBetType = BetTypes.Credit;
            CountingFinishedSignal = new CountingFinishedSignal();
            base.Awake();
        }

        private void Update()
        {
            if (!IsCounting)
                return;

            _elapsed += Time.deltaTime;
            if (_elapsed < CountingDuration)
            {
                // Counting 0 to 250 over 1 second shows 100 at 0.4 s; the fraction never reaches 1
                // here, so only the branch below shows the end.
                ShowValue(_startValue + (_countTo - _startValue) * _elapsed / CountingDuration);
                return;
            }

            IsCounting = false;
            ShowValue(_countTo);
            OnCountingFinished();
        }

        protected virtual void OnCountingFinished()
        {
            CountingFinishedSignal.Dispatch();
        }

        public virtual void StartCounting(long endValue)
        {
            // Starts from the value on screen truncated to whole units, so a count cut short
            // continues from where it stopped.
            StartCounting((long)ShownValue, endValue);
        }

        public void StartCounting(long startValue, long endValue)
        {
            _startValue = startValue;
            _countTo = endValue;
            _elapsed = 0f;
            IsCounting = true;
            ShowValue(startValue);
        }

        public void ForceStopCounting()
        {
            IsCounting = false;
            ShowValue(EndValue);
        }

        public void UpdateCreditDisplay()
        {
            ShowValue(EndValue);
        }

        public virtual void SetIntegerValue(int value)
        {
            IsCounting = false;
            ShowValue(value);
        }

        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }

        protected void ShowValue(double value)
        {
            ShownValue = value;
            long shown = (long)System.Math.Round(value);
            // Money is in hundredths: 12345 shows as 123.45, formatted in the current culture
            // since none is given; credits show as 12345.
            SetText(CurrentBetType == BetTypes.Money ? string.Format("{0:0.00}", shown / 100d) : shown.ToString(CultureInfo.InvariantCulture));
        }

        protected void SetText(string text)
        {
            if (_text == null)
                _text = GetComponentInChildren<TextMesh>();
            _text.text = text;
        }
    }
}
