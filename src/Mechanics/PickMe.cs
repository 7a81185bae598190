/*
 * While playing, the object hops 0.4 units up at random intervals of 1.5 to 4 seconds and wobbles
 * about its forward axis. A coroutine restores the position and rotation captured in Start 0.7
 * seconds after each hop. Stop only prevents new hops; a wobble and reset already under way still
 * finish.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class PickMe : MonoBehaviour
    {
        private bool _isStarted;
        private bool _rotate;

        private float _jumpTime;
        private Vector3 _initialPosition; 
        private Quaternion _initialRotation; 
        private float _rotationAngle;
        private float _frequency;

        private void Start()
        {
            _initialPosition = gameObject.transform.position;
            _initialRotation = gameObject.transform.rotation;
            // The first hop comes after a random delay, counted only while playing.
            _jumpTime = Random.Range(1.5f, 4f);
        }

        private void Update()
        {
            if (_isStarted)
            {
                _jumpTime -= Time.deltaTime;
                if (_jumpTime <= 0f)
                {
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + .4f, gameObject.transform.position.z);
                    _rotate = true;
                    StartCoroutine(ResetPosition(0.7f));

                    _jumpTime = Random.Range(1.5f, 4f);
                }
            }

            if (_rotate)
            {
                _frequency += 20 * Time.deltaTime;
                // The phase grows by 20 radians per second and is never reset. Each frame rotates
                // by sin(phase) degrees, a swing between -1 and 1 degree.
                _rotationAngle = Mathf.Sin(_frequency + 314.15927f);

                transform.Rotate(Vector3.forward, _rotationAngle);
            }
        }

        public void Play()
        {
            _isStarted = true;
        }

        public void Stop()
        {
            _isStarted = false;
        }

        private IEnumerator ResetPosition(float time)
        {
            yield return new WaitForSeconds(time);
            _rotate = false;
            gameObject.transform.position = _initialPosition;
            gameObject.transform.rotation = _initialRotation;
        }


    }
}
