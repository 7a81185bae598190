/*
 * Shows a regular win. Start always begins cashout. Outside autoplay, reel stop shows the info
 * line and the finished win display shows the double-up message. In autoplay, reel stop hides the
 * line and the finished display continues autoplay.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates
{
    public class ShowWinState : StateBase
    {
        [Inject]
        public StartCashoutSignal StartCashoutSignal { get; set; }
        [Inject]
        public ShowDoubleUpInfoMessageSignal ShowDoubleUpInfoMessageSignal { get; set; }
        [Inject]
        public ShowInfoLineSignal ShowInfoLineSignal { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }
        [Inject]
        public ContinueAutoPlay ContinueAutoPlay { get; set; }
        [Inject]
        public HideLineSignal HideLineSignal { get; set; }

        public override void Initialize()
        {
            StartBehavior = StartCashoutSignal;
            // The choice is made once, at entry, from IsInAutoPlay. If autoplay changes later, the
            // stored behaviors do not change with it.
            if (!GameModel.IsInAutoPlay) {
                AllWinningsShownBehavior = ShowDoubleUpInfoMessageSignal;
                AllReelsStoppedBehavior = ShowInfoLineSignal;
            } else {
                AllWinningsShownBehavior = ContinueAutoPlay;
                AllReelsStoppedBehavior = HideLineSignal;
            }

            GameStateType = Enums.GameStates.ShowRegularWin;
            // Winnings loop unless the previous state was BonusFinishedWithWin. For example,
            // arriving from ShowSpreadWin leaves DontLoopWinnings false.
            DontLoopWinnings = GameModel.PreviousGameState == Enums.GameStates.BonusFinishedWithWin;
            IsWin = true;
        }
    }
}
