/*
 * Enters regular play for a new spin. It resets the forced stop, zeroes SumWin and RegularWin, and
 * sets UsersStopedReels as the start behavior. It sends a win update only outside gratis and bonus
 * play, then dispatches PullSignal.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.HotStars
{
    public class PlayingRegularGameState : StateBase
    {
        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }
        [Inject]
        public PullSignal PullSignal { get; set; }
        [Inject]
        public UsersStopedReels UsersStopedReels { get; set; }

        public override void Initialize()
        {
            GameModel.IsForcedStop = false;
            GameStateType = Enums.GameStates.PlayingRegularGame;
            // Both totals are cleared before the conditional update below, so the value sent is
            // always 0.
            CreditAndWinModel.SumWin = 0;
            CreditAndWinModel.RegularWin = 0;
            StartBehavior = UsersStopedReels;
            // Both flags must be false for the update. Example: IsGratis false with IsBonus true
            // skips the update, and PullSignal still fires.
            if (!CreditAndWinModel.IsGratis
                && !CreditAndWinModel.IsBonus) {
                WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
            }
            PullSignal.Dispatch();
        }
    }
}
