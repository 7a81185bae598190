/*
 * Mirrors line updates onto the line label. Each LineUpdatedSignal value is saved to PlayerPrefs
 * under "LineValue" and then passed to the view. The listener is added in OnRegister and removed
 * in OnRemove. Each method logs exceptions through the injected logger instead of throwing.
 */
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Labels;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Labels
{
    public class LineLabelUIMediator : Mediator
    {
        [Inject]
        public LineUpdatedSignal LineUpdatedSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        /// <summary>
        /// Write-only injection point; OnLineUpdated uses the stored _view.
        /// </summary>
        [Inject]
        public LineLabelUI View
        {
            set
            {
                _view = value;
            }
        }

        private LineLabelUI _view;

        /// <summary>
        ///     Method called when the game object is added to the game.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                LineUpdatedSignal.AddListener(OnLineUpdated);
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        ///     Method called when removing the game object.
        /// </summary>
        public override void OnRemove()
        {
            try
            {
                LineUpdatedSignal.RemoveListener(OnLineUpdated);
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        ///     Method that handles the line update.
        /// </summary>
        /// <param name="value">Line value.</param>
        private void OnLineUpdated(int value)
        {
            try
            {
                // Saved before the view update, so the value reaches PlayerPrefs even if
                // SetValueNew throws. That exception is caught and logged below.
                PlayerPrefs.SetInt("LineValue", value);
                _view.SetValueNew(value);
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
