/*
 * Moves the camera up and down between three preset heights and reports each arrival. Start builds
 * the list from BaseCameraPosition, FirstHelp and SecondHelp. Move and MoveToBottom choose a
 * target index and record a start time. Update then interpolates y from the current stop to the
 * target over the set duration. Within 0.01 of the target it snaps onto it and dispatches
 * CameraFinishedSignal with the new index.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Core
{
    public class CameraUI : View
    {
        public CameraFinishedSignal CameraFinishedSignal;

        private List<float> _positions;
        private int _currentPositionIndex;
        private int _nextPositionIndex;

        private bool _isMoveEnabled;

        private bool _moving;

        public int CameraPositions;
        public float Height;

        public bool Moving
        {
            get { return _moving; }
        }

        public int NextPositionIndex
        {
            get { return _nextPositionIndex;  }
        }

        public float BaseCameraPosition;
        public float FirstHelp;
        public float SecondHelp;

        public bool Enabled;

        private float _moveStartTime;
        private float _timeTakenDuringLerp = 1f;
        private float _currentLerpPosition;

        protected override void Start()
        {
            // A zero Height is replaced by 3.
            if (Height == 0)
                Height = 3;

            CameraFinishedSignal = new CameraFinishedSignal();

            _moving = false;
            _isMoveEnabled = true;
            _currentPositionIndex = 0;
            // Index 0 is the bottom stop that Move(false) and MoveToBottom return to.
            _positions = new List<float>
            {
                BaseCameraPosition,
                FirstHelp,
                SecondHelp,
            };


            base.Start();
        }

        private void Update()
        {
            // With no move active, Update does nothing. The enable flag cannot stop a move already
            // in progress.
            if (!_isMoveEnabled && !_moving)
            {
                return;
            }

            if (_moving)
            {
                float timeSinceStarted = Time.time - _moveStartTime;
                // Fraction of the duration that has elapsed. Mathf.Lerp clamps it to 0..1, so y
                // reaches the target once the duration has passed. Example: 0.15 s into
                // MoveToBottom's 0.3 s move gives 0.5, halfway.
                _currentLerpPosition = timeSinceStarted / _timeTakenDuringLerp;
                var positionY = Mathf.Lerp(_positions[_currentPositionIndex], _positions[NextPositionIndex], _currentLerpPosition);
                transform.position = new Vector3(transform.position.x, positionY, transform.position.z);
                // The stop becomes the current index before it is reported, so the next move
                // starts from it.
                if (Math.Abs(positionY - _positions[NextPositionIndex]) < 0.01f)
                {
                    transform.position = new Vector3(transform.position.x, _positions[NextPositionIndex], transform.position.z);

                    _moving = false;
                    _currentPositionIndex = NextPositionIndex;
                    CameraFinishedSignal.Dispatch(_currentPositionIndex);
                }
            }
        }

        /// <summary>
        /// Takes one second. Example with CameraPositions 3: up from index 0 goes to 1, and up from
        /// 2 wraps to 0. Down from 1 or 2 goes straight to 0, and down at 0 cancels the move
        /// without dispatching.
        /// </summary>
        public void Move(bool isUp)
        {
            _timeTakenDuringLerp = 1f;
            _moving = true;
            _moveStartTime = Time.time;

            if (isUp)
            {
                if (_currentPositionIndex < CameraPositions - 1)
                {
                    _nextPositionIndex = _currentPositionIndex + 1;
                }
                else
                {
                    _nextPositionIndex = 0;
                }
            }
            else
            {
                if (_currentPositionIndex > 0)
                {
                    _nextPositionIndex = 0;
                }
                else
                {
                    _moving = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns to index 0 faster, in 0.3 seconds, and re-enables movement. When already at 0,
        /// Update finishes on the first frame and still dispatches.
        /// </summary>
        public void MoveToBottom()
        {
            _timeTakenDuringLerp = 0.3f;
            _isMoveEnabled = true;
            _moving = true;
            _moveStartTime = Time.time;
            _nextPositionIndex = 0;
        }

        /// <summary>
        /// Only decides whether Update runs while no move is active.
        /// </summary>
        public void Enable(bool enable)
        {
            _isMoveEnabled = enable;
        }
    }
}
