/*
 * Pulses an object's scale between its saved size and 10% larger while glowing, growing over one
 * second and shrinking over the next. StartGlowing saves the scale only when not already glowing,
 * so a repeat call restarts the pulse without saving an enlarged size; StopGlowing restores it.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics.Animations
{
    public class ScatterPulse : MonoBehaviour
    {
        private const float PulseSize = 0.1f;

        private bool _isGlowing;
        private float _time;
        private Vector3 _scale;

        private void Update()
        {
            if (_isGlowing)
            {
                _time += Time.deltaTime;
                transform.localScale = _scale * (1f + PulseSize * Mathf.PingPong(_time, 1f));
            }
        }

        public void StartGlowing()
        {
            if (!_isGlowing)
                _scale = transform.localScale;

            _isGlowing = true;
            _time = 0f;
        }

        public void StopGlowing()
        {
            if (_isGlowing)
                transform.localScale = _scale;

            _isGlowing = false;
        }
    }
}
