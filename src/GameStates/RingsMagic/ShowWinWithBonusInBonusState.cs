/*
 * Shows a win with a bonus retrigger during a bonus. After all winnings are shown,
 * ChangeStateToCanPlayAndCountFreeSpinsSignal is dispatched. The win, animation and no-loop flags
 * are set.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.RingsMagic
{
    public class ShowWinWithBonusInBonusState : StateBase
    {
        [Inject]
        public ChangeStateToCanPlayAndCountFreeSpinsSignal ChangeStateToCanPlayAndCountFreeSpinsSignal { get; set; }

        public override void Initialize()
        {
            AllWinningsShownBehavior = ChangeStateToCanPlayAndCountFreeSpinsSignal;
            GameStateType = Enums.GameStates.ShowWinWithBonusInBonus;
            IsWin = true;
            PlayBonusAnimation = true;
            DontLoopWinnings = true;
        }
    }
}
