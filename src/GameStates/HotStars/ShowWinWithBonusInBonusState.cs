/*
 * Handles a win with a bonus retrigger inside the bonus. PrepareBonusWithoutGameEndSignal is
 * stored both for start and for all reels stopped. ChangeStateToCanPlaySignal follows once all
 * winnings are shown.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.HotStars
{
    public class ShowWinWithBonusInBonusState : StateBase
    {
        [Inject]
        public PrepareBonusWithoutGameEndSignal PrepareBonusWithoutGameEndSignal { get; set; }
        [Inject]
        public ChangeStateToCanPlaySignal ChangeStateToCanPlaySignal { get; set; }

        public override void Initialize()
        {
            AllReelsStoppedBehavior = PrepareBonusWithoutGameEndSignal;
            AllWinningsShownBehavior = ChangeStateToCanPlaySignal;
            StartBehavior = PrepareBonusWithoutGameEndSignal;
            GameStateType = Enums.GameStates.ShowWinWithBonusInBonus;
            // IsWin is set false even though winnings are displayed. Only the animation and
            // no-loop flags are raised for this state.
            IsWin = false;
            PlayBonusAnimation = true;
            DontLoopWinnings = true;
        }
    }
}
