/*
 * Reacts to a scatter event by stopping autoplay and then disabling the buttons, in that order;
 * any exception raised by either dispatch is logged and not rethrown.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.Signals;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.command.impl;

namespace Assets.Scripts._Controllers.Commands
{
    public class ShowScatterCommand : Command
    {
        [Inject]
        public ButtonEnableSignal ButtonEnableSignal { get; set; }

        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        public override void Execute()
        {
            try
            {
                StopAutoPlaySignal.Dispatch();
                // Passing false disables the buttons; this command never dispatches true, so they
                // stay disabled until another command enables them.
                ButtonEnableSignal.Dispatch(false);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
            }
        }
    }
}
