/*
 * Shows the remaining red-black gamble attempts. A positive count is written both to the label
 * view and to the TextMesh on the same GameObject, and a count of zero or less hides the label.
 * Exceptions are caught and logged.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Labels;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Labels
{
    public class GambleAttemptsLabelUIMediator : strange.extensions.mediation.impl.Mediator
    {
        private GambleAttemptsLabelUI _view;

        [Inject]
        public RedBlackGambleAttemptsSignal RedBlackGambleAttemptsSignal { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public GambleAttemptsLabelUI View { set { _view = value; } }

        public override void OnRegister()
        {
            try
            {
                RedBlackGambleAttemptsSignal.AddListener(OnRedBlackUpdated);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                RedBlackGambleAttemptsSignal.RemoveListener(OnRedBlackUpdated);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnRedBlackUpdated(int value)
        {
            try
            {
                // Example: a value of 3 writes 3 to the view and to the TextMesh, while 0 or -1
                // calls Show(false) and leaves the text as it was.
                if (value > 0)
                {
                    // Positive counts only update the text; nothing here calls Show(true), so a
                    // label that was hidden stays hidden.
                    _view.SetIntegerValue(value);
                    // Writes the number straight into the TextMesh on this GameObject. If there is
                    // no TextMesh, GetComponent returns null, and the exception that follows is
                    // caught and logged below.
                    GetComponent<TextMesh>().text = value.ToString();
                }
                else
                    _view.Show(false);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
