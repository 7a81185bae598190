/*
 * Shows a scatter win during a bonus. ChangeStateToCanPlaySignal is the default all-reels-stopped
 * behavior. When there is any win, that slot is cleared and ShowScatterSignal runs after all
 * winnings are shown.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.MagicJocker
{
    public class ShowWinWithScatterInBonusState : StateBase
    {
        [Inject]
        public ChangeStateToCanPlaySignal ChangeStateToCanPlaySignal { get; set; }
        [Inject]
        public ShowScatterSignal ShowScatterSignal { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        public override void Initialize()
        {
            AllReelsStoppedBehavior = ChangeStateToCanPlaySignal;
            GameStateType = Enums.GameStates.ShowWinWithScatterInBonus;
            // Either condition is enough. Zero winning lines but a SumWin of 20 still takes this
            // branch. Only zero lines together with a SumWin of 0 or less keeps the can-play
            // default.
            if (GameModel.WinningLines.Count > 0
                || CreditAndWinModel.SumWin > 0) {
                AllReelsStoppedBehavior = null;
                AllWinningsShownBehavior = ShowScatterSignal;
                IsWin = true;
                DontLoopWinnings = true;
            }
        }
    }
}
