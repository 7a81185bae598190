/*
 * Menu button built directly on the strange View rather than ButtonUI: it tints its material every
 * frame from its enabled flag and dispatches its click signal at most once. Initialize must run
 * before a click so the signal exists, and OnDestroy clears it.
 */
using Assets.Scripts._Views.Signals;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Buttons
{
    public class MenuButtonUI : View
    {
        public ButtonClickedSignal ButtonClickedSignal { get; set; }

        public string LevelToLoad;
        public int GameId;
        public string HelpToLoad;

        private bool _isEnabled;
        private bool _alreadyClicked;

        private Material _material;

        public void Initialize()
        {
            ButtonClickedSignal = new ButtonClickedSignal();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ButtonClickedSignal = null;
        }

        protected override void Start()
        {
            _isEnabled = false;
            _alreadyClicked = false;

            _material = GetComponent<Renderer>().material;
        }

        void Update()
        {
            // The colour is rebuilt each frame with the current alpha kept: 0.3 grey while
            // _isEnabled is true, white otherwise.
            _material.color = (_isEnabled ? new Color(0.3f, 0.3f, 0.3f, _material.color.a) : new Color(1f, 1f, 1f, _material.color.a));
        }

        void OnClick()
        {
            // Clicks are ignored unless enabled, and after the first dispatch _alreadyClicked
            // blocks any further one; only Start resets it.
            if (_isEnabled)
            {
                if (!_alreadyClicked)
                {
                    ButtonClickedSignal.Dispatch();

                    _alreadyClicked = true;
                }
            }
        }

        public void Enable(bool enable)
        {
            _isEnabled = enabled;
        }
    }
}
