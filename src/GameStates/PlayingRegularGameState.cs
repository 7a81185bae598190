/*
 * Prepares each regular or free spin. It clears the forced stop and the win totals and sets
 * UsersStopedReels as the start behavior. It then counts down one free spin and publishes the
 * remaining count, hiding the display at zero. The zero win is reported unless play is gratis, and
 * CleanupSignal is dispatched before PullSignal.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates
{
    public class PlayingRegularGameState : StateBase
    {
        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }
        [Inject]
        public FreeSpinsUpdatedSignal FreeSpinsUpdatedSignal { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public PullSignal PullSignal { get; set; }
        [Inject]
        public HideFreeSpinsSignal HideFreeSpinsSignal { get; set; }
        [Inject]
        public CleanupSignal CleanupSignal { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }
        [Inject]
        public UsersStopedReels UsersStopedReels { get; set; }

        public override void Initialize()
        {
            GameModel.IsForcedStop = false;
            GameStateType = Enums.GameStates.PlayingRegularGame;
            CreditAndWinModel.SumWin = 0;
            CreditAndWinModel.RegularWin = 0;
            StartBehavior = UsersStopedReels;
            // FreeSpinsLeft is decremented only when positive, so it never drops below 0 here: 3
            // becomes 2, 1 becomes 0, and 0 stays 0.
            if (CreditAndWinModel.FreeSpinsLeft > 0) {
                CreditAndWinModel.FreeSpinsLeft--;
            }
            // The updated count is sent even when there are no free spins, so listeners receive 0
            // in normal play.
            FreeSpinsUpdatedSignal.Dispatch(CreditAndWinModel.FreeSpinsLeft);
            // The hide signal follows the count update. For example, after the last free spin
            // takes the count from 1 to 0, 0 is dispatched first and then the display is hidden.
            if (CreditAndWinModel.FreeSpinsLeft < 1) {
                HideFreeSpinsSignal.Dispatch();
            }
            // Only IsGratis gates this update. SumWin was zeroed above, so the value sent is 0.
            if (!CreditAndWinModel.IsGratis) {
                WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
            }
            // Cleanup is dispatched before the pull, so that order holds for each spin.
            CleanupSignal.Dispatch();
            PullSignal.Dispatch();
        }
    }
}
