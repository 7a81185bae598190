/*
 * Shows a win that includes a scatter. ShowScatterSignal is stored for when all reels stop, and a
 * scatter click leads to ChangeStateToShowWinSignal. With winning lines, the scatter is shown only
 * after all winnings are shown.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.MagicJocker
{
    public class ShowWinWithScatterState : StateBase
    {
        [Inject]
        public ShowScatterSignal ShowScatterSignal { get; set; }
        [Inject]
        public ChangeStateToShowWinSignal ChangeStateToShowWinSignal { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }

        public override void Initialize()
        {
            AllReelsStoppedBehavior = ShowScatterSignal;
            // This assignment sits outside the branch, so the scatter-click behavior is the same
            // whether or not any line won.
            ScatterClickedBehavior = ChangeStateToShowWinSignal;
            GameStateType = Enums.GameStates.ShowWinWithScatter;
            // Example: with 3 lines, AllReelsStoppedBehavior becomes null and ShowScatterSignal
            // moves to the all-winnings-shown slot. With 0 lines, the scatter shows on reel stop
            // and IsWin is not set.
            if (GameModel.WinningLines.Count > 0) {
                AllReelsStoppedBehavior = null;
                AllWinningsShownBehavior = ShowScatterSignal;
                IsWin = true;
                DontLoopWinnings = true;
            }
        }
    }
}
