/*
 * Turns a poker card half a turn about its up axis and lets a click toggle whether it is held.
 * FlipCard waits the given delay, then a coroutine rotates it, flips IsCardFaceUp and dispatches
 * the card's index on CardRotationFinishedSignal. A click or SimulateMouseDown, only while
 * IsEnabled, toggles IsFixed and dispatches the index with the new value.
 */
using System.Collections;
using Assets.Scripts._Views.Signals;
using UnityEngine;

namespace Assets.Scripts.Mechanics.Animations
{
    public class PokerCardRotation : MonoBehaviour
    {
        private const float RotationSpeed = 720f;

        private bool _isRotating;

        public int CardIndex { get; set; }
        public CardRotationFinishedSignal CardRotationFinishedSignal { get; set; }
        public PokerCardClickedSignal PokerCardClickedSignal { get; set; }
        public bool IsCardFaceUp { get; private set; }
        public bool IsFixed { get; set; }
        public bool IsEnabled { get; set; }

        private void Awake()
        {
            CardRotationFinishedSignal = new CardRotationFinishedSignal();
            PokerCardClickedSignal = new PokerCardClickedSignal();
        }

        public void FlipCard(float delay)
        {
            // a held card stays face up
            if (_isRotating || (IsFixed && IsCardFaceUp))
                return;

            StartCoroutine(Rotate(delay));
        }

        private IEnumerator Rotate(float delay)
        {
            // Set before the delay, so a FlipCard call during the wait is ignored too.
            _isRotating = true;

            yield return new WaitForSeconds(delay);

            float angle = 0f;
            while (angle < 180f)
            {
                // At 720 degrees per second and 0.1 s frames the steps are 72, 72 and a clamped
                // 36, ending at exactly 180.
                float step = Mathf.Clamp(RotationSpeed * Time.deltaTime, 0f, 180f - angle);
                transform.Rotate(Vector3.up, step);
                angle += step;
                yield return null;
            }

            _isRotating = false;
            IsCardFaceUp = !IsCardFaceUp;
            CardRotationFinishedSignal.Dispatch(CardIndex);
        }

        private void OnMouseDown()
        {
            SimulateMouseDown();
        }

        public void SimulateMouseDown()
        {
            if (!IsEnabled)
                return;

            IsFixed = !IsFixed;
            PokerCardClickedSignal.Dispatch(CardIndex, IsFixed);
        }
    }
}
