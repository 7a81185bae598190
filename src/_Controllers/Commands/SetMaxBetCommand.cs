/*
 * Sets the bet to the highest option for the current game, updates the total bet, and refreshes
 * the UI. It does nothing when CreditAndWinModel.PotentialBets is null. Otherwise it plays the bet
 * sound, selects the last entry in BetsPerGame for GameModel.GameId and converts it to UI units
 * with the selected denomination. It then dispatches the bet and total bet.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using Assets.Scripts._Models;

namespace Assets.Scripts._Controllers.Commands
{
    public class SetMaxBetCommand : strange.extensions.command.impl.Command
    {
        #region Injects
        [Inject] public IUnityLogger UnityLogger { get; set; }
        [Inject] public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject] public GameModel GameModel { get; set; }
        [Inject] public BetUpdatedSignal BetUpdatedSignal { get; set; }
        [Inject] public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }
        [Inject] public PlaySoundSignal PlaySoundSignal { get; set; }
        #endregion

        public override void Execute()
        {
            try
            {
                // Only PotentialBets is checked for null; the bet itself is read from BetsPerGame.
                if (CreditAndWinModel.PotentialBets != null)
                {
                    PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.Bet });

                    // The last index is the highest bet, assuming the list is in ascending order.
                    // An empty list gives index -1 and an exception that the catch logs.
                    var index = CreditAndWinModel.BetsPerGame[GameModel.GameId].Length - 1;
                    CreditAndWinModel.PotentialBetIndex = index;
                    CreditAndWinModel.Bet = CreditAndWinModel.BetsPerGame[GameModel.GameId][index];
                    var uiBet = (int)(CreditAndWinModel.Bet * (CreditAndWinModel.PotentialDenominations[CreditAndWinModel.SelectedDenominationIndex] / 100f));
                    // Example: Bet 50, 20 lines, denomination 25. uiBet is (int)12.5 = 12 and
                    // TotalBet is 12 × 20 = 240. The dispatched uiTotalBet truncates after
                    // multiplying, (int)(1000 × 0.25) = 250.
                    var uiTotalBet = (int)(CreditAndWinModel.Bet * CreditAndWinModel.Line * (CreditAndWinModel.PotentialDenominations[CreditAndWinModel.SelectedDenominationIndex] / 100f));
                    CreditAndWinModel.TotalBet = uiBet * CreditAndWinModel.Line;
                    BetUpdatedSignal.Dispatch(uiBet);
                    TotalBetUpdatedSignal.Dispatch(uiTotalBet);
                }
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }
    }
}
