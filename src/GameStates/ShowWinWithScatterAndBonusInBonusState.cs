/*
 * Scatter-and-bonus win inside a bonus. A scatter click leads to
 * ChangeStateToCanPlayAndCountFreeSpinsSignal. No reel-stop or win-shown behavior is assigned
 * here.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates
{
    public class ShowWinWithScatterAndBonusInBonusState : StateBase
    {
        [Inject]
        public ChangeStateToCanPlayAndCountFreeSpinsSignal ChangeStateToCanPlayAndCountFreeSpinsSignal { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }

        public override void Initialize()
        {
            ScatterClickedBehavior = ChangeStateToCanPlayAndCountFreeSpinsSignal;
            GameStateType = Enums.GameStates.ShowWinWithScatterAndBonusInBonus;
            // With 0 winning lines, IsWin and DontLoopWinnings are not assigned, so they keep
            // whatever values they held before.
            if (GameModel.WinningLines.Count > 0) {
                IsWin = true;
                DontLoopWinnings = true;
            }
        }
    }
}
