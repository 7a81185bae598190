/*
 * Moves an object in a straight line along a random heading while spinning it, and destroys it
 * after 20 seconds.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics.Animations
{
    public class GoldenFenixTribal:MonoBehaviour
    {
        private const float RotationAngle = 50f;
        private const float Speed = .2f;

        #region Properties

        private Vector3 _direction;
        private float _lifeTime = 20f;

        #endregion

        #region Unity methods

        private void Start()
        {
            _direction = new Vector3();
            float x = Random.Range(-1f, 1f);
            float y = Random.Range(-1f, 1f);
            _direction = new Vector3(x, y, 0);
            _direction = _direction.normalized;
            // Points forward along a random direction in the XY plane; movement then follows
            // transform.up.
            transform.rotation = Quaternion.LookRotation(_direction);
        }

        private void Update()
        {
            _lifeTime -= Time.deltaTime;
            if (_lifeTime < 0)
            {
                Destroy(gameObject);
            }
            else
            {
                // Rotating about the local up axis leaves transform.up unchanged, so the spin does
                // not bend the path, which advances 0.2 units per second.
                transform.Rotate(Vector3.up, RotationAngle * Time.deltaTime);
                transform.position += (transform.up * Speed) * Time.deltaTime;
            }
        }

        #endregion
    }
}
