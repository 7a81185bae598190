/*
 * Moves the object named MagicJockerHeader out of view and back. Start records its position and
 * throws if no such object exists. Hide sets x to -50 and keeps y and z, and Show restores the
 * recorded position.
 */
using UnityEngine;
 
namespace Assets.Scripts._Views.UIs.Core
{
    public class MagicJockerUI : strange.extensions.mediation.impl.View
    {
        private Vector3 _startPosition;

        private GameObject _magicJockerHeaderObject;


        protected override void Start()
        {
            _magicJockerHeaderObject = GameObject.Find("MagicJockerHeader");
            _startPosition = _magicJockerHeaderObject.transform.position;

            base.Start();
        }


        public void Hide()
        {
            _magicJockerHeaderObject.transform.position = new Vector3(-50, _startPosition.y, _startPosition.z);
        }


        public void Show()
        {
            _magicJockerHeaderObject.transform.position = _startPosition;
        }
    }
}
