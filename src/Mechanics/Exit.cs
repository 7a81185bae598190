/*
 * On click, if an object named "_GameCore" exists, its OnPrepareGameExit method is called through
 * SendMessage.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class Exit : MonoBehaviour
    {
        private void OnClick()
        {
            if (GameObject.Find("_GameCore") != null)
            {
                GameObject.Find("_GameCore").SendMessage("OnPrepareGameExit", null);
            }
        }
    }
}
