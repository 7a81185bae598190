/*
 * Ends a bonus that carries a scatter win. By default PrepareBonusExitSignal is stored for when
 * all reels stop. If any winning line exists, that slot is cleared and ShowScatterSignal waits for
 * all winnings to be shown instead.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.MagicJocker
{
    public class BonusFinishedWithScatterWinState : StateBase
    {
        [Inject]
        public PrepareBonusExitSignal PrepareBonusExitSignal { get; set; }
        [Inject]
        public ShowScatterSignal ShowScatterSignal { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }

        public override void Initialize()
        {
            AllReelsStoppedBehavior = PrepareBonusExitSignal;
            GameStateType = Enums.GameStates.BonusFinishedWithScatterWin;
            // Example: with 2 winning lines, AllReelsStoppedBehavior ends up null and IsWin and
            // DontLoopWinnings become true. With 0 lines, neither flag is set and the bonus-exit
            // behavior stays.
            if (GameModel.WinningLines.Count > 0) {
                AllReelsStoppedBehavior = null;
                AllWinningsShownBehavior = ShowScatterSignal;
                IsWin = true;
                DontLoopWinnings = true;
            }
        }
    }
}
