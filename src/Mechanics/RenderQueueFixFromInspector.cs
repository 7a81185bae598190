/*
 * At Start, gives this renderer's material the render queue number set on the component.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class RenderQueueFixFromInspector : MonoBehaviour
    {
        public int RenderQueue;

        private void Start()
        {
            GetComponent<Renderer>().material.renderQueue = RenderQueue;
        }
    }
}
