/*
 * On each left-button release, casts a ray from cam through the cursor and, if the nearest
 * collider hit is Button, sends OnConnectDisconnect to GameCore.
 */
using UnityEngine;

public class ConnectDisconnect: MonoBehaviour
{
    public GameObject GameCore;

    public Transform Button;

    public Camera cam;

    void Update()
    {

        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform == Button)
                {
                    GameCore.SendMessage("OnConnectDisconnect");
                }
            }
        }
    }
}
