/*
 * Runs the spread-symbol win display. It dispatches SpreadSymbolsSignal at entry and records this
 * state as the previous one. Pressing start speeds up the spread, and once all winnings are shown,
 * ChangeStateToCanPlaySignal follows.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates
{
    public class ShowSpreadWinState : StateBase
    {
        [Inject]
        public SpeedUpSpreadSymbolsSignal SpeedUpSpreadSymbolsSignal { get; set; }
        [Inject]
        public SpreadSymbolsSignal SpreadSymbolsSignal { get; set; }
        [Inject]
        public ChangeStateToCanPlaySignal ChangeStateToCanPlaySignal { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }

        public override void Initialize()
        {
            // The spread begins before any behavior is assigned, so listeners run while this
            // state's behaviors still hold their earlier values.
            SpreadSymbolsSignal.Dispatch();
            // The previous state is set at entry, not on exit.
            GameModel.PreviousGameState = Enums.GameStates.ShowSpreadWin;
            AllWinningsShownBehavior = ChangeStateToCanPlaySignal;
            DontLoopWinnings = true;
            IsWin = false;
            StartBehavior = SpeedUpSpreadSymbolsSignal;
            GameStateType = Enums.GameStates.ShowSpreadWin;
        }
    }
}
