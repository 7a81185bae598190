using Assets.Scripts.Helpers;
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using strange.extensions.command.impl;
using System.Globalization;
using Assets.Scripts.Enums;

namespace Assets.Scripts._Controllers.Commands
{
    /// <summary>
    /// Moves to the next denomination and resets the bet to the game's first bet. It then pushes
    /// bet, total bet, credit or money, and the ratio text to the UI.
    /// </summary>
    public class ChangeDenominationCommand : Command
    {
        #region Members and Properties

        /// <summary>
        /// Gets or sets the instance of the unity logger.
        /// </summary>
        [Inject]
        public UnityLogger UnityLogger { get; set; }

        /// <summary>
        /// Gets or sets the instance of the model.
        /// </summary>
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        /// <summary>
        /// Gets or sets the instance of the game model.
        /// </summary>
        [Inject]
        public GameModel GameModel { get; set; }

        /// <summary>
        /// Gets or sets the instance of the update bet signal.
        /// </summary>
        [Inject]
        public BetUpdatedSignal BetUpdatedSignal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the update total bet signal.
        /// </summary>
        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the update credit signal.
        /// </summary>
        [Inject]
        public CreditUpdatedSignal CreditUpdatedSignal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the update money signal.
        /// </summary>
        [Inject]
        public MoneyUpdatedSignal MoneyUpdatedSignal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the update ratio signal.
        /// </summary>
        [Inject]
        public RatioUpdatedSignal RatioUpdatedSignal { get; set; }

        #endregion

        #region Other Methods

        public override void Execute()
        {
            CreditAndWinModel.SelectedDenominationIndex++;
            // Example: with 3 denominations, index 2 wraps to 0.
            CreditAndWinModel.SelectedDenominationIndex %= CreditAndWinModel.PotentialDenominations.Length;
            // A denomination change always resets the bet to the first entry and PotentialBetIndex
            // to 0, so ChangeBetCommand cycles on from there.
            CreditAndWinModel.Bet = CreditAndWinModel.BetsPerGame[GameModel.GameId][0];
            CreditAndWinModel.TotalBet = CreditAndWinModel.Bet * CreditAndWinModel.Line;
            CreditAndWinModel.PotentialBetIndex = 0;

            // Denominations are divided by 100: bet 10 at denomination 50 shows 10 × 0.5 = 5. The
            // int cast truncates, so 3 × 0.5 = 1.5 shows 1.
            float bet = CreditAndWinModel.Bet * (CreditAndWinModel.PotentialDenominations[CreditAndWinModel.SelectedDenominationIndex] / 100f);
            float totalBet = CreditAndWinModel.Bet * CreditAndWinModel.Line * (CreditAndWinModel.PotentialDenominations[CreditAndWinModel.SelectedDenominationIndex] / 100f);

            BetUpdatedSignal.Dispatch((int)bet);
            TotalBetUpdatedSignal.Dispatch((int)totalBet);

            // Credit mode converts using CurrentDenomination. Money mode formats with the
            // invariant culture, so the decimal separator is always a point.
            if (CreditAndWinModel.BetType == BetTypes.Credit)
            {
                long creditInUiCredit = CreditHelper.ConvertInternalCredit2UICredit(CreditAndWinModel.CurrentCredit, CreditAndWinModel.CurrentDenomination);

                CreditUpdatedSignal.Dispatch(creditInUiCredit);
            }
            else
            {
                string money = CreditHelper.ConvertInternalCredit2Money(CreditAndWinModel.CurrentCredit).ToString(CultureInfo.InvariantCulture);

                MoneyUpdatedSignal.Dispatch(money);
            }

            // Example: denomination 50 gives "C0.02" followed by Currency. The number is formatted
            // with the current culture, unlike the money string above.
            string newRatio = "C" + (1f / CreditAndWinModel.PotentialDenominations[CreditAndWinModel.SelectedDenominationIndex]) + CreditAndWinModel.Currency;

            RatioUpdatedSignal.Dispatch(newRatio);
        }

        #endregion
    }
}
