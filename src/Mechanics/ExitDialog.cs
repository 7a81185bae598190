/*
 * Deactivates the dialog at Start. Show reactivates it only while Communication.cameraInPlace is
 * true, and Hide deactivates it again.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class ExitDialog : MonoBehaviour
    {
        private void Start()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            if (Communication.cameraInPlace)
            {
                gameObject.SetActive(true);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

    }
}
