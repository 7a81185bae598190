/*
 * Moves the object in a straight line from a start to an end position over one second of game
 * time. MoveToPosition starts the move and Update advances it. SetPosition cancels the move and
 * places the object directly.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class Pegasus : MonoBehaviour
    {
        private const float TimeTakenDuringLerp = 1f;

        private bool _moveToPosition;


        private float _timeStartedCounting;
        private float _currentLerpPosition;
        private Vector3 _startPostion, _endPostion;

        private void Update()
        {
            if (_moveToPosition)
            {
                var timeSinceStarted = Time.time - _timeStartedCounting;
                _currentLerpPosition = timeSinceStarted / TimeTakenDuringLerp;

                // Lerp clamps at t = 1, so after one second the end position keeps being written
                // until SetPosition is called.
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

        public void SetPosition(Vector3 pos)
        {
            _moveToPosition = false;
            transform.position = pos;
        }
    }
}
