/*
 * On a primary mouse press, stores the name of an object under the cursor in static fields that
 * any code can read. IsPicked is cleared again on release.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public class RayPicking:MonoBehaviour
    {
        #region Properties

        private RaycastHit[] _hit;
        public static bool IsPicked;
        public static string ObjectName;

        #endregion
        #region Unity events

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                var ray = this.GetComponent<Camera>().ScreenPointToRay ( Input.mousePosition );
                _hit = Physics.RaycastAll ( ray );
                // Each hit overwrites ObjectName, so the last element of the array wins. With no
                // hit, both fields keep their earlier values.
                foreach (var hit in _hit)
                {
                    ObjectName = hit.collider.gameObject.name;
                    IsPicked = true;
                }

            }
            if (Input.GetMouseButtonUp(0))
            {
                IsPicked = false;
            }
        }

        #endregion
    }
}
