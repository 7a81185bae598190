/*
 * Moves the object in a straight line from a start to an end position over 1.05 seconds, or 0.6
 * after SpeedUp. It destroys the object once the object's position equals the end position.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class SpreadSymbol : MonoBehaviour
    {
        private bool _moveToPosition;

        private float _timeStartedCounting;
        private float _currentLerpPosition;

        private Vector3 _startPostion, _endPostion;
        private float _timeTakenDuringLerp = 1.05f;

        private void Update()
        {
            // Unity's Vector3 == is approximate, and Lerp clamps at t = 1. The check runs before
            // the move, so destruction comes in the frame after the end is reached.
            if (_endPostion == transform.position && gameObject != null)
            {
                Destroy(gameObject);
            }

            if (_moveToPosition)
            {
                var timeSinceStarted = Time.time - _timeStartedCounting;
                _currentLerpPosition = timeSinceStarted / _timeTakenDuringLerp;

                transform.position = Vector3.Lerp(_startPostion, _endPostion, _currentLerpPosition);
            }
        }

        public void MoveToPosition(bool orientLeft, Vector3 startPosition, Vector3 endPosition)
        {
            _moveToPosition = true;
            _timeStartedCounting = Time.time;

            _startPostion = startPosition;
            _endPostion = endPosition;
        }

        public void SpeedUp()
        {
            // Takes effect mid-move, because t is recomputed from elapsed time. At 0.5 s, t jumps
            // from about 0.48 to about 0.83.
            _timeTakenDuringLerp = 0.6f;
        }
    }
}
