using UnityEngine;

namespace Assets.Scripts.Mechanics.Animations
{
    public class HotBeachClouds:MonoBehaviour
    {
        #region Properties
        public float Speed;
        // minimal X position of the cloud before moving it to the beginning
        public float Offset;
        // position of the cloud on the beginning of the path
        public float StartPosition;
        #endregion
        #region Unity methods

        private void Start()
        {
        }

        private void Update()
        {
            // Wraps to StartPosition once x drops below Offset. StartPosition must be greater than
            // Offset, or the cloud jumps every frame.
            if (transform.position.x < Offset)
            {
                transform.position = new Vector3(StartPosition, transform.position.y, transform.position.z);
            }

            // Moves left by Speed units per second.
            transform.position -= new Vector3(Speed*Time.deltaTime, 0, 0);
        }

        #endregion
    }
}
