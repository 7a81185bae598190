/*
 * Pushes the current bet, bet type and line count from CreditAndWinModel to the help screen
 * through the UpdateHelpScreen signal. Any exception is logged rather than thrown.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Utilities;
using Assets.Scripts._Models;

namespace Assets.Scripts._Controllers.Commands
{
    public class SetHelpScreenValuesCommand : strange.extensions.command.impl.Command
    {
        #region Injects
        [Inject] public IUnityLogger UnityLogger { get; set; }
        [Inject] public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject] public UpdateHelpScreen UpdateHelpScreen { get; set; }
        #endregion

        public override void Execute()
        {
            try
            {
                // The values are passed as they are stored in the model, with no denomination
                // conversion.
                UpdateHelpScreen.Dispatch(CreditAndWinModel.Bet, CreditAndWinModel.BetType, CreditAndWinModel.Line);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Command, e.ToString());
            }
        }
    }
}
