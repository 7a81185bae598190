/*
 * Polls the keyboard and mouse wheel once per frame and turns each press into an InputSignal
 * dispatch that carries an InputEvents value. Every check runs on its own, so several keys going
 * down in one frame send several dispatches, in the order the checks appear. Enable(false) stops
 * all polling until Enable(true). Start replaces InputSignal with a new instance, so listeners
 * must be added after Start has run.
 */
using Assets.Scripts._Views.Signals;
using Assets.Scripts.Enums;
using strange.extensions.mediation.impl;
using UnityEngine;
 
namespace Assets.Scripts._Views.UIs.Core
{
    public class InputUI : View
    {
        /// <summary>
        /// Set to true in Start; while it is false, Update returns before reading any input.
        /// </summary>
        private bool _isEnabled;

        /// <summary>
        /// Set to a new signal in Start; a listener added to an earlier instance hears none of the
        /// dispatches.
        /// </summary>
        public InputSignal InputSignal { get; set; }
        
        protected override void Start()
        {
            _isEnabled = true;
            InputSignal = new InputSignal();

            base.Start();
        }

        /// <summary>
        /// When input is enabled, each frame checks Space first, then the letter keys and the
        /// wheel; keys without a check here send nothing.
        /// </summary>
        private void Update()
        {
            if (!_isEnabled)
                return;
            
            // GetKeyDown is true only in the frame the key goes down, so holding a key sends one
            // event, not one per frame.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.SpaceDown);
            }
            if (Input.GetKeyDown(KeyCode.Y))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.YKeyDown);
            }
            if (Input.GetKeyDown(KeyCode.G))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.GKeyDown);
            }

            if (Input.GetKeyDown(KeyCode.U))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.UKeyDown);
            }
            if (Input.GetKeyDown(KeyCode.O))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.OKeyDown);
            }
            if (Input.GetKeyDown(KeyCode.P))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.PKeyDown);
            }

            if (Input.GetKeyDown(KeyCode.K))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.KKeyDown);
            }
            if (Input.GetKeyDown(KeyCode.J))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.JKeyDown);
            }
            if (Input.GetKeyDown(KeyCode.F))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.FKeyDown);
            }
            // The wheel axis is read each frame: positive means scrolled forward and negative
            // means back. One scroll can span several frames and then sends several events; zero
            // sends nothing.
            if (Input.GetAxis("Mouse ScrollWheel") > 0) // forward
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.WheelUp);
            }
            if (Input.GetAxis("Mouse ScrollWheel") < 0) // back
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.WheelDown);
            }

            if (Input.GetKeyDown(KeyCode.A))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.AKeyDown);
            }
            if (Input.GetKeyDown(KeyCode.I))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.IKeyDown);
            }
            if (Input.GetKeyDown(KeyCode.B))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.BKeyDown);
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.SKeyDown);
            }
            if (Input.GetKeyDown(KeyCode.R))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.RKeyDown);
            }

            if (Input.GetKeyDown(KeyCode.X))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.XKeyDown);
            }
            if (Input.GetKeyDown(KeyCode.L))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.LKeyDown);
            }
            if (Input.GetKeyDown(KeyCode.E))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.EKeyDown);
            }

            if (Input.GetKeyDown(KeyCode.H))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.HKeyDown);
            }
            if (Input.GetKeyDown(KeyCode.M))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.MKeyDown);
            }
            if (Input.GetKeyDown(KeyCode.C))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.CKeyDown);
            }

            if (Input.GetKeyDown(KeyCode.Q))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.QKeyDown);
            }
            if (Input.GetKeyDown(KeyCode.N))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.NKeyDown);
            }
            if (Input.GetKeyDown(KeyCode.V))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.VKeyDown);
            }

            if (Input.GetKeyDown(KeyCode.D))
            {
                InputSignal.Dispatch(Assets.Scripts.Enums.InputEvents.DKeyDown);
            }
        }

        /// <summary>
        /// Takes effect from the next Update; a key pressed while input is disabled is not replayed
        /// later.
        /// </summary>
        public void Enable(bool enable)
        {
            _isEnabled = enable;
        }
    }
}
