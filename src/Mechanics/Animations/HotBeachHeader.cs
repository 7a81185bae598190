using UnityEngine;

namespace Assets.Scripts.Mechanics.Animations
{
    public class HotBeachHeader : MonoBehaviour
    {
        #region Properties

        private const float Speed = 1;
        private float _rotationAngle;
        private float _frequency;

        #endregion
        #region Unity methods

        private void Start()
        {
        }

        private void Update()
        {
            // The rate is 2cos(_frequency) degrees per second, since adding 1.5708 turns sin into
            // cos. At 0.7 per second, one full sway takes about 9 s.
            _frequency += 0.7f*Time.deltaTime;

            //limit for movement up and down only 1 pixel (number has to be bigger than [1 / speed with which plane is rotating])
            transform.position = new Vector3(transform.position.x, transform.position.y + ((Mathf.PingPong(Time.time, 1) - 0.5f) / 300),
                transform.position.z);

            //slowly moving (rotation and translation)
            _rotationAngle = Mathf.Sin(_frequency + (1.5708f))*2;
            transform.Rotate(Vector3.forward, _rotationAngle * Time.deltaTime);
        }

        #endregion
    }
}
