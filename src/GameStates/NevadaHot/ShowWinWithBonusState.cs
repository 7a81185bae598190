/*
 * Shows the win that closes a bonus. Both bonus flags are cleared at entry, and
 * PrepareBonusWithoutGameEndSignal runs after all winnings are shown.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.NevadaHot
{
    public class ShowWinWithBonusState : StateBase
    {
        [Inject]
        public PrepareBonusWithoutGameEndSignal PrepareBonusWithoutGameEndSignal { get; set; }
        [Inject]
        public ChangeStateToShowWinSignal ChangeStateToShowWinSignal { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }

        public override void Initialize()
        {
            // GameModel.IsInBonus and CreditAndWinModel.IsBonus are reset together here, before
            // the behaviors are assigned, so both models read false for the whole win display.
            GameModel.IsInBonus = false;
            CreditAndWinModel.IsBonus = false;
            AllWinningsShownBehavior = PrepareBonusWithoutGameEndSignal;
            GameStateType = Enums.GameStates.ShowWinWithBonus;
            IsWin = true;
            DontLoopWinnings = true;
        }
    }
}
