/*
 * ShowLine brings the object forward to z -5 and starts a one-second timer. When Update runs the
 * timer past zero, it clamps the timer and sends the object back to z -20.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class LineDelay : MonoBehaviour
    {

        private Transform _transform;
        private float _showLineTime;

        // Use this for initialization
        private void Start()
        {
            _transform = transform;
        }

        // Update is called once per frame
        private void Update()
        {
            if (_showLineTime > 0f)
            {
                _showLineTime -= Time.deltaTime;
            }

            // The timer is negative only in the frame it runs out, so the move back happens once
            // per ShowLine.
            if (_showLineTime < 0f)
            {
                _showLineTime = 0;
                _transform.position = new Vector3(_transform.position.x,
                _transform.position.y, -20f);
            }
        }

        public void ShowLine()
        {
            _showLineTime = 1f;
            _transform.position = new Vector3(_transform.position.x,
                _transform.position.y, -5f);
        }
    }
}
