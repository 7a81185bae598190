/*
 * Scatter win during a bonus. A scatter click leads to ChangeStateToCanPlaySignal, and no other
 * behavior slot is set here.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates
{
    public class ShowWinWithScatterInBonusState : StateBase
    {
        [Inject]
        public ChangeStateToCanPlaySignal ChangeStateToCanPlaySignal { get; set; }
        [Inject]
        public ShowScatterSignal ShowScatterSignal { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }

        public override void Initialize()
        {
            ScatterClickedBehavior = ChangeStateToCanPlaySignal;
            GameStateType = Enums.GameStates.ShowWinWithScatterInBonus;
            // The flags depend only on the winning lines. SumWin is not consulted, so with zero
            // lines but a positive SumWin the flags stay unset.
            if (GameModel.WinningLines.Count > 0) {
                IsWin = true;
                DontLoopWinnings = true;
            }
        }
    }
}
