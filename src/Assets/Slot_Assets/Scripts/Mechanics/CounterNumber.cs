/*
 * Scrolls a digit-strip texture up or down by changing one material's texture offset, one tenth of
 * the texture per digit. SetNumber puts the strip on a digit and stores that offset as the start.
 * AnimateSteps then has LateUpdate interpolate from the start by a number of tenths over a
 * duration, snap to a whole tenth at the end and keep the result as the next start. Whenever the
 * rolling digit passes the wrap point, the round-finished signal is dispatched with Index and
 * direction. Spin runs a separate timed scroll of five whole texture lengths until StopSpin.
 * Initialize must run before any dispatch, because the signal object is created there.
 */
using Assets.Scripts._Views.Signals;
using UnityEngine;

namespace Assets.Slot_Assets.Scripts.Mechanics
{
    public class CounterNumber : MonoBehaviour
    {
        public Vector2 uvAnimationRate = new Vector2(0.0f, 1f);
        /// <summary>
        /// Name of the texture property whose offset is written, on the material at materialIndex
        /// of this object's Renderer.
        /// </summary>
        public string textureName = "_MainTex";
        public int materialIndex;
        private bool _animationStarted;
        private int _steps;
        private int _currentStepCount;
        private float _prevRoundedOffset;
        private float _startOffset;
        private float _endOffset;
        private float _duration;
        private float _currentOffsetPosition;
        private Vector2 uvOffset = Vector2.zero;
        private float _timeStartedCounting;
        private bool _prepareRoundTurn;
        private bool _roundsReseted;
        private bool _up;
        private bool _isNumberOnPositiveScale;
        private int _number;

        public bool StartStopping
        {
            get;
            set;
        }

        public int Index
        {
            get;
            set;
        }

        public CounterNumberAnimationRoundFinishedSignal CounterNumberAnimationRoundFinishedSignal { get; set; }

        public void Initialize()
        {
            CounterNumberAnimationRoundFinishedSignal = new CounterNumberAnimationRoundFinishedSignal();
        }

        /// <summary>
        /// Set while the rolled digit is away from the wrap values, and cleared when a wrap is
        /// reported. This way each pass through the wrap is reported once, not on every frame spent
        /// there.
        /// </summary>
        private bool _prepareRoundTurnSet;

        // Update is called once per frame
        private void LateUpdate()
        {
            if (_randomSpinStarted)
            {
                var timeSinceStarted = Time.time - _timeStartedCounting;
                // Mathf.Lerp clamps t to 0..1, so after the duration the strip rests at _endOffset
                // and is rewritten every frame until StopSpin.
                _currentOffsetPosition = timeSinceStarted / _randomSpinDuration;

                var rotationOffset = Mathf.Lerp(_startOffset, _endOffset, _currentOffsetPosition);

                if (GetComponent<Renderer>().enabled)
                {
                    GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, new Vector2(uvOffset.x, rotationOffset));
                }
            }

            if (_animationStarted)
            {
                var timeSinceStarted = Time.time - _timeStartedCounting;
                _currentOffsetPosition = timeSinceStarted / _duration;

                var rotationOffset = Mathf.Lerp(_startOffset, _endOffset, _currentOffsetPosition);

                if (_up)
                {
                    var roundedOffset = 0f;

                    // Fix minus round roll.
                    if (rotationOffset < 0f)
                    {
                        // Digit within the current texture length; % drops whole lengths. For
                        // example, -1.27 gives -12.7, then % 10 gives -2.7, which rounds to -3.
                        roundedOffset = Mathf.Round(10f*(rotationOffset)%10f);
                    }
                    else
                    {
                        roundedOffset = Mathf.Floor(10f*(rotationOffset)%10f);
                    }


                    // 9 for positive offsets and -1 for negative ones mark the same position, one
                    // tenth short of a whole length. Any other digit arms the flag.
                    if (roundedOffset != 9 && roundedOffset != -1)
                    {
                        _prepareRoundTurnSet = true;
                    }

                    // Reaching the wrap while armed queues one dispatch, which is sent after the
                    // end-of-duration check below.
                    if ((roundedOffset == 9 || roundedOffset == -1) && _prepareRoundTurnSet)
                    {
                        _prepareRoundTurnSet = false;
                        _prepareRoundTurn = true;
                    }

                    // When time runs out, the offset snaps to a whole tenth and the animation
                    // stops. The return skips the queued dispatch, so a _prepareRoundTurn set in
                    // this frame is sent in the first frame of the next AnimateSteps.
                    if (timeSinceStarted > _duration)
                    {
                        // Fix minus round roll.
                        if (rotationOffset < 0f)
                        {
                            // Round, not Floor, for negatives: a float end value such as
                            // -3.0000001 tenths stays at -0.3 instead of falling to -0.4.
                            uvOffset = new Vector2(uvOffset.x, Mathf.Round(10f*(rotationOffset))/10f);
                        }
                        else
                        {
                            uvOffset = new Vector2(uvOffset.x, Mathf.Floor(10f*(rotationOffset))/10f);
                        }

                        // The snapped offset becomes the start of the next AnimateSteps, so
                        // successive calls add up.
                        _startOffset = uvOffset.y;

                        _animationStarted = false;

                        if (GetComponent<Renderer>().enabled)
                        {
                            GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
                        }

                        return;
                    }
                }
                else
                {
                    var roundedOffset = 0f;

                    // Fix minus round roll.
                    if (rotationOffset < 0f)
                    {
                        // Mirrors the up branch by working on the negated offset. For example,
                        // 0.47 gives -4.7, which floors to -5, and negating gives 5; -0.23 gives
                        // 2.3, which rounds to 2, and negating gives -2.
                        roundedOffset = -1f * (Mathf.Round(-10f * rotationOffset) % 10f);
                    }
                    else
                    {
                        roundedOffset = -1f * (Mathf.Floor(-10f * rotationOffset) % 10f);
                    }

                    // In this direction 9 and 0 are the wrap values.
                    if (roundedOffset != 9 && roundedOffset != 0)
                    {
                        _prepareRoundTurnSet = true;
                    }

                    if ((roundedOffset == 9 || roundedOffset == 0) && _prepareRoundTurnSet)
                    {
                        _prepareRoundTurnSet = false;
                        _prepareRoundTurn = true;
                    }


                    if (timeSinceStarted > _duration)
                    {
                        // Fix minus round roll.
                        if (rotationOffset < 0f)
                        {
                            uvOffset = new Vector2(uvOffset.x, -1f * Mathf.Round(-10f * rotationOffset) / 10f);
                        }
                        else
                        {
                            uvOffset = new Vector2(uvOffset.x, -1f * Mathf.Floor(-10f * rotationOffset) / 10f);
                        }

                        _startOffset = uvOffset.y;

                        _animationStarted = false;

                        if (GetComponent<Renderer>().enabled)
                        {
                            GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
                        }

                        // The return below skips the queued dispatch. Only the digit with Index 0
                        // reports here, and only if it comes to rest exactly on -0.1 or 0.9.
                        if (Index == 0)
                        {
                            if (uvOffset.y == -0.1f || uvOffset.y == 0.9f)
                            {
                                CounterNumberAnimationRoundFinishedSignal.Dispatch(Index, _up);
                            }
                        }
                        return;
                    }
                }

                // Sent at most once per arming, while the animation is still running.
                if (_prepareRoundTurn)
                {
                    _prepareRoundTurn = false;
                    CounterNumberAnimationRoundFinishedSignal.Dispatch(Index, _up);
                }

                if (GetComponent<Renderer>().enabled)
                {
                    GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName,
                        new Vector2(uvOffset.x, (_animationStarted) ? rotationOffset : uvOffset.y));
                }
            }
        }

        /// <summary>
        /// Up subtracts 0.1 per step from the last snapped offset and down adds it. For example, a
        /// start of -0.3 with 4 steps up ends at -0.7.
        /// </summary>
        public void AnimateSteps(int steps, float duration, bool up)
        {
            _up = up;

            _timeStartedCounting = Time.time;
            _steps = steps;
            _duration = duration;
            if (_up)
            {
                _endOffset = _startOffset - 0.1f*steps;
            }
            else
            {
                _endOffset = _startOffset + 0.1f * steps;
            }
            _animationStarted = true;
        }

        /// <summary>
        /// Offset is -(number + 1) / 10, so 3 gives -0.4. The x offset is reset to 0.
        /// </summary>
        public void SetNumber(int number)
        {
            _number = number;
            number++;

            var offsetRate = number * -1f / 10f;
            uvOffset = new Vector2(0f, offsetRate);

            _startOffset = uvOffset.y;

            _prevRoundedOffset = Mathf.Floor((-10f*uvOffset.y)%10f);

            if (GetComponent<Renderer>().enabled)
            {
                GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
            }
        }

        private bool _randomSpinStarted;
        private float _randomSpinDuration;

        /// <summary>
        /// Ends five texture lengths (50 digits) below _startOffset. _startOffset itself is not
        /// moved, so a later AnimateSteps starts from the old snapped value.
        /// </summary>
        public void Spin(float duration)
        {
            _timeStartedCounting = Time.time;
            _randomSpinStarted = true;
            _randomSpinDuration = duration;
            _endOffset = _startOffset - 5;
        }

        public void StopSpin()
        {
            _randomSpinStarted = false;
        }
    }
}
