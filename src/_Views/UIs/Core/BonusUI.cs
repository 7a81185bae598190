/*
 * Runs the bonus transition overlay as a two-way alpha fade. Callers set a direction with
 * ShowTransitionScreen or HideTransitionScreen. Each frame, Update pins the object at y 0.777174,
 * z -4 and moves alpha by 0.05. FadeInFinishedSignal fires after alpha exceeds 1.2 and is reset to
 * 1; FadeOutFinishedSignal fires after alpha falls below 0 and is reset to 0. The fade-out that
 * Start requests finishes on the first frame, because alpha begins at 0.
 */
using Assets.Scripts._Views.Signals;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Core
{
    public class BonusUI : View
    {
        private const float TimeTakenDuringLerp = 1f;
        private float _startPosition;
        private float _endPosition;
        private float _frontPosition;
        private float _backPosition;

        private bool _fadeIn;
        private bool _fadeOut;
        private float _alpha;

        public FadeInFinishedSignal FadeInFinishedSignal { get; set; }
        public FadeOutFinishedSignal FadeOutFinishedSignal { get; set; }

        public float BonusStartDelay;

        protected override void Start()
        {
            FadeInFinishedSignal = new FadeInFinishedSignal();
            FadeOutFinishedSignal = new FadeOutFinishedSignal();

            _fadeIn = false;
            _fadeOut = false;

            _startPosition = 4.777174f;
            _endPosition = 0.777174f;
            _frontPosition = -4f;
            _backPosition = 5f;

            HideTransitionScreen();
            base.Start();
        }

        private void Update()
        {
            // From 0, a fade-in needs about 25 frames before it passes 1.2 and signals.
            if (_fadeIn)
            {
                transform.position = new Vector3(transform.position.x, _endPosition, _frontPosition);
                _alpha += 0.05f;
                if (_alpha > 1.2)
                {
                    _alpha = 1f;
                    _fadeIn = false;
                    FadeInFinishedSignal.Dispatch();
                }
                GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r,
                                                GetComponent<Renderer>().material.color.g,
                                                GetComponent<Renderer>().material.color.b,
                                                _alpha);
            }

            // From full opacity, a fade-out takes roughly twenty frames before alpha goes below 0.
            if (_fadeOut)
            {
                transform.position = new Vector3(transform.position.x, _endPosition, _frontPosition);
                _alpha -= 0.05f;
                if (_alpha < 0)
                {
                    _alpha = 0f;
                    _fadeOut = false;
                    FadeOutFinishedSignal.Dispatch();
                }

                GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r,
                                                GetComponent<Renderer>().material.color.g,
                                                GetComponent<Renderer>().material.color.b,
                                                _alpha);
            }
        }

        public void ShowTransitionScreen()
        {
            _fadeIn = true;
        }

        /// <summary>
        /// Only sets the flag; nothing changes until the next Update.
        /// </summary>
        public void HideTransitionScreen()
        {
            _fadeOut = true;
        }
    }
}
