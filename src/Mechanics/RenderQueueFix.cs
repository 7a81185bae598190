/*
 * At Start, sets this renderer's material to render queue 2200, after Unity's default geometry
 * queue of 2000.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class RenderQueueFix : MonoBehaviour
    {
        private void Start()
        {
            GetComponent<Renderer>().material.renderQueue = 2200;
        }
    }
}
