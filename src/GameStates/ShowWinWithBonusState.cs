/*
 * Shows a win that triggers the bonus. PrepareBonusAndCashoutSignal follows once all winnings are
 * shown. The animation, win and no-loop flags are all set.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates
{
    public class ShowWinWithBonusState : StateBase
    {
        [Inject]
        public PrepareBonusAndCashoutSignal PrepareBonusAndCashoutSignal { get; set; }

        public override void Initialize()
        {
            AllWinningsShownBehavior = PrepareBonusAndCashoutSignal;
            GameStateType = Enums.GameStates.ShowWinWithBonus;
            PlayBonusAnimation = true;
            IsWin = true;
            DontLoopWinnings = true;
        }
    }
}
