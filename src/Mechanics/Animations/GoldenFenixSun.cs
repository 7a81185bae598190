/*
 * Plays a one-shot expanding fade: the x scale grows while the material's alpha drops, then both
 * snap back and the effect waits for StartAnimation. Start triggers one run at once.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics.Animations
{
    public class GoldenFenixSun:MonoBehaviour
    {
        private const float AlphaStep = 1f;
        private const float ScaleStep = 5f;

        #region Properties

        private float _startScale;

        private float _alpha;

        private bool _animationStarted;

        #endregion

        #region Unity methods

        private void Start()
        {
            _startScale = transform.localScale.x;
            _alpha = 1f;

            StartAnimation();
        }

        private void Update()
        {
            if (_animationStarted)
            {
                // Width grows 5 units per second until it would reach 6; starting from 1 this
                // takes one second, during which alpha falls to about zero.
                float value = transform.localScale.x + ScaleStep*Time.deltaTime;
                if (value < 6f)
                {
                    transform.localScale = new Vector3(value, transform.localScale.y, transform.localScale.z);
                    // Alpha is checked before subtracting, so it can end slightly below zero.
                    if (_alpha > 0f)
                    {
                        _alpha -= AlphaStep*Time.deltaTime;
                    }

                    GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r,
                        GetComponent<Renderer>().material.color.g, GetComponent<Renderer>().material.color.b, _alpha);
                }
                else
                {
                    // Restores the recorded width and full opacity and clears the flag, so Update
                    // idles until the next StartAnimation.
                    value = _startScale;
                    transform.localScale = new Vector3(value, transform.localScale.y, transform.localScale.z);
                    _animationStarted = false;
                    _alpha = 1f;

                    GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r,
                        GetComponent<Renderer>().material.color.g, GetComponent<Renderer>().material.color.b, _alpha);
                }
            }
        }

        #endregion

        #region Public methods

        public void StartAnimation()
        {
            _animationStarted = true;
            _alpha = 1f;
            // The start width comes from the current scale, so calling this mid-run records the
            // enlarged width as the one to return to.
            _startScale = transform.localScale.x;
        }

        #endregion
    }
}
