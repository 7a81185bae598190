/*
 * Closes a bonus that produced a win. EndGameSignal is dispatched as soon as Initialize runs. The
 * same PrepareBonusExitSignal is stored as both the start behavior and the all-winnings-shown
 * behavior.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.HotStars
{
    public class BonusFinishedWithWinState : StateBase
    {
        [Inject]
        public PrepareBonusExitSignal PrepareBonusExitSignal { get; set; }
        [Inject]
        public EndGameSignal EndGameSignal { get; set; }

        public override void Initialize()
        {
            AllWinningsShownBehavior = PrepareBonusExitSignal;
            StartBehavior = PrepareBonusExitSignal;
            GameStateType = Enums.GameStates.BonusFinishedWithWin;
            // This dispatch precedes the IsWin and DontLoopWinnings assignments, so at dispatch
            // time those flags still hold their earlier values.
            EndGameSignal.Dispatch();
            IsWin = true;
            DontLoopWinnings = true;
        }
    }
}
