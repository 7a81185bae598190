/*
 * Shows a win that triggers the bonus. PrepareBonusWithoutGameEndSignal is stored for when all
 * reels stop, and ChangeStateToCanPlaySignal for after all winnings are shown. The current win is
 * copied into FreeGameWin.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.HotStars
{
    public class ShowWinWithBonusState : StateBase
    {
        [Inject]
        public PrepareBonusWithoutGameEndSignal PrepareBonusWithoutGameEndSignal { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public ChangeStateToCanPlaySignal ChangeStateToCanPlaySignal { get; set; }

        public override void Initialize()
        {
            AllReelsStoppedBehavior = PrepareBonusWithoutGameEndSignal;
            AllWinningsShownBehavior = ChangeStateToCanPlaySignal;
            GameStateType = Enums.GameStates.ShowWinWithBonus;
            // Example: SumWin of 40 at entry sets FreeGameWin to 40, giving the bonus its starting
            // win.
            CreditAndWinModel.FreeGameWin = CreditAndWinModel.SumWin;
            PlayBonusAnimation = true;
            // IsWin is false here, while the animation and no-loop flags are still raised.
            IsWin = false;
            DontLoopWinnings = true;
        }
    }
}
