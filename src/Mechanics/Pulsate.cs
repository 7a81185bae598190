/*
 * Play runs one shrink pulse. Each Update adds 0.1 to an angle and reduces x and y by |sin(angle)|
 * * 0.1 from the scale captured in Start. After one full turn the original scale is restored.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class Pulsate : MonoBehaviour {

        private const float Step = 0.1f;
        private const float Amplitude = 0.1f;

        private bool _play;

        private float _angle;

        private Vector3 _scale;

        // Use this for initialization
        private void Start () {
            _angle = 0;
            _play = false;
            _scale = transform.localScale;
        }
	
        // Update is called once per frame
        private void Update () {
            if (_play)
            {
                // Steps are per frame, not per second, so a pulse lasts 63 frames (63 × 0.1 = 6.3
                // > 2π), whatever the frame rate.
                _angle += Step;
                // At angle π/2 the object is 0.1 smaller on x and y, its smallest point.
                var scale = (Mathf.Abs(Mathf.Sin(_angle)*Amplitude))*-1;
                transform.localScale = new Vector3(_scale.x + scale, _scale.y + scale, _scale.z);
                if (_angle > 6.28318548f)
                {
                    _play = false;
                    _angle = 0;
                    transform.localScale = _scale;
                }
            }
        }

        public void Play()
        {
            _angle = 0;
            _play = true;
        }
    }
}
