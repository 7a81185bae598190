/*
 * Scatter-and-bonus win in regular play. A scatter click runs PrepareBonusAndCashoutSignal. The
 * win and no-loop flags are set only when a winning line exists.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates
{
    public class ShowWinWithScatterAndBonusState : StateBase
    {
        [Inject]
        public PrepareBonusAndCashoutSignal PrepareBonusAndCashoutSignal { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }

        public override void Initialize()
        {
            ScatterClickedBehavior = PrepareBonusAndCashoutSignal;
            GameStateType = Enums.GameStates.ShowWinWithScatterAndBonus;
            // Example: 0 lines leaves IsWin untouched, while 1 line sets it true.
            if (GameModel.WinningLines.Count > 0) {
                IsWin = true;
                DontLoopWinnings = true;
            }
        }
    }
}
