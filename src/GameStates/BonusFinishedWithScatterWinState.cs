using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts.GameStates
{
    public class BonusFinishedWithScatterWinState : StateBase
    {
        // <inheritdoc />
        public override void Initialize()
        {
            // Clicking the scatter prepares the bonus exit, whether or not there are winning
            // lines.
            ScatterClickedBehavior = PrepareBonusExitSignal;

            GameStateType = Enums.GameStates.BonusFinishedWithScatterWin;

            //NOTE: this is for Cave of Fortunes when game is won in free spin/bonus.
            if (GameModel.WinningLines.Count > 0)
            {
                // With winning lines, reel stop triggers nothing and the scatter is shown only
                // after every win has been shown once.
                AllReelsStoppedBehavior = null;
                AllWinningsShownBehavior = ShowScatterSignal;
                IsWin = true;
                DontLoopWinnings = true;
            }
        }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public PrepareBonusExitSignal PrepareBonusExitSignal { get; set; }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public ShowScatterSignal ShowScatterSignal { get; set; }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public GameModel GameModel { get; set; }
    }
}
