/*
 * Slides the object one unit down or back to its first local position at two units per second. The
 * first StartFall call records that position, so later calls, even mid-move, measure from it;
 * Update stops once MoveTowards lands exactly on the target.
 */
using UnityEngine;

public class JackpotFall : MonoBehaviour
{
    private const float FallDistance = 1f;
    private const float FallSpeed = 2f;

    private bool _isMoving;
    private bool _startKnown;
    private Vector3 _startPosition;
    private Vector3 _targetPosition;

    // 0: the jackpot board falls down out of its place, 1: it comes back to its place
    public void StartFall(int direction)
    {
        if (!_startKnown)
        {
            _startPosition = transform.localPosition;
            _startKnown = true;
        }

        // Any direction other than 0 returns the board to its recorded start.
        _targetPosition = direction == 0 ? _startPosition - new Vector3(0, FallDistance, 0) : _startPosition;
        _isMoving = true;
    }

    private void Update()
    {
        if (_isMoving)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, _targetPosition, FallSpeed * Time.deltaTime);
            _isMoving = transform.localPosition != _targetPosition;
        }
    }
}
