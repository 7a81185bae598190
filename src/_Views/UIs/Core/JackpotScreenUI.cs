/*
 * Shows a glow and a fading congratulations sprite for a jackpot type, which indexes both
 * GlowObjects and CongratsObjects. FadeInCongrats activates one congratulations object and sets
 * its alpha to 0; Update then raises the alpha each frame until it reaches 1.
 */
using UnityEngine;
 
namespace Assets.Scripts._Views.UIs.Core
{
    public class JackpotScreenUI : strange.extensions.mediation.impl.View
    {
        public GameObject[] GlowObjects;
        public GameObject[] CongratsObjects;

        SpriteRenderer _currentCongratRenderer;

        bool _startFadeIn;
        float _alpha;

        private void Update()
        {
            if (_startFadeIn)
            {
                // Adds half the frame time each frame: starting from 0, alpha reaches 1 after two
                // seconds.
                _alpha += Time.deltaTime * 0.5f;
                if (_alpha >= 1f)
                {
                    _alpha = 1f;
                    _startFadeIn = false;
                }
                _currentCongratRenderer.material.color = new Color(_currentCongratRenderer.material.color.r, _currentCongratRenderer.material.color.g, _currentCongratRenderer.material.color.b, _alpha);
            }
        }

        /// <summary>
        /// Other glow objects stay as they are; StopGlowAnim turns all of them off.
        /// </summary>
        public void StartGlowAnim(int jackpotType)
        {
            GlowObjects[jackpotType].SetActive(true);
        }

        public void StopGlowAnim()
        {
            foreach (GameObject t in GlowObjects)
            {
                t.SetActive(false);
            }
        }

        /// <summary>
        /// Only the most recent object is tracked, so a new call takes over the fade from the
        /// previous one.
        /// </summary>
        public void FadeInCongrats(int jackpotType)
        {
            _startFadeIn = true;
            CongratsObjects[jackpotType].SetActive(true);
            _currentCongratRenderer = CongratsObjects[jackpotType].GetComponent<SpriteRenderer>();
            _currentCongratRenderer.material.color = new Color(_currentCongratRenderer.material.color.r, _currentCongratRenderer.material.color.g, _currentCongratRenderer.material.color.b, 0f);
        }

        public void HideCongrats()
        {
            foreach (GameObject t in CongratsObjects)
            {
                t.SetActive(false);
            }
        }
    }
}
