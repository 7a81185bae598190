/*
 * Once IsStarted is set, moves the coin up at 4 units per second under a gravity of 12, so it
 * stops rising after a third of a second, about 0.67 units up, and is destroyed when it falls back
 * to PositionY.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class CoinsScript : MonoBehaviour
    {
        private const float Gravity = 12f;

        private float _speedY = 4f;

        public bool IsStarted { get; set; }

        public float PositionY { get; set; }

        private void Update()
        {
            if (!IsStarted)
                return;

            // the coin jumps up and falls back to PositionY, then disappears
            _speedY -= Gravity * Time.deltaTime;
            transform.position = transform.position + new Vector3(0, _speedY * Time.deltaTime, 0);

            if (_speedY < 0 && transform.position.y <= PositionY)
            {
                IsStarted = false;
                Destroy(gameObject);
            }
        }
    }
}
