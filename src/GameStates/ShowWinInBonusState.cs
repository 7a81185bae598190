/*
 * Shows a win during a bonus. When all reels stop, UpdateFreeGamesWinSignal is dispatched. After
 * all winnings are shown, ChangeStateToCanPlaySignal follows, and start uses
 * ChangeStateToPlayingSignal.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates
{
    public class ShowWinInBonusState : StateBase
    {
        [Inject]
        public ChangeStateToCanPlaySignal ChangeStateToCanPlaySignal { get; set; }
        [Inject]
        public UpdateFreeGamesWinSignal UpdateFreeGamesWinSignal { get; set; }
        [Inject]
        public ChangeStateToPlayingSignal ChangeStateToPlayingSignal { get; set; }

        public override void Initialize()
        {
            AllReelsStoppedBehavior = UpdateFreeGamesWinSignal;
            AllWinningsShownBehavior = ChangeStateToCanPlaySignal;
            StartBehavior = ChangeStateToPlayingSignal;
            GameStateType = Enums.GameStates.ShowWinInBonus;
            DontLoopWinnings = true;
            IsWin = true;
        }
    }
}
