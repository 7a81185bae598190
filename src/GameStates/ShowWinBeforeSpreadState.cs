/*
 * Shows line wins before a spread. ChangeStateToSpreadWinSignal is reached from start and also
 * from either the reel-stop or the all-winnings-shown slot, depending on whether lines won. The
 * bonus animation plays only in bonus play.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates
{
    public class ShowWinBeforeSpreadState : StateBase
    {
        [Inject]
        public ChangeStateToSpreadWinSignal ChangeStateToSpreadWinSignal { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        public override void Initialize()
        {
            StartBehavior = ChangeStateToSpreadWinSignal;
            // Example: with 2 winning lines, the spread follows the win display and the reel-stop
            // slot is null. With 0 lines, it follows reel stop directly.
            if (GameModel.WinningLines.Count > 0) {
                AllReelsStoppedBehavior = null;
                AllWinningsShownBehavior = ChangeStateToSpreadWinSignal;
            } else {
                AllReelsStoppedBehavior = ChangeStateToSpreadWinSignal;
            }
            if (CreditAndWinModel.IsBonus) {
                PlayBonusAnimation = true;
            }
            GameStateType = Enums.GameStates.ShowWinBeforeSpread;
            // IsWin is set true whether or not any line won.
            IsWin = true;
        }
    }
}
