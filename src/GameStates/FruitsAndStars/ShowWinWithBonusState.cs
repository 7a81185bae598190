/*
 * Shows a regular win that also triggers the bonus. PrepareBonusSignal is stored for after all
 * winnings are shown, and the animation, win and no-loop flags are set.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.FruitsAndStars
{
    public class ShowWinWithBonusState : StateBase
    {
        [Inject]
        public PrepareBonusSignal PrepareBonusSignal { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        public override void Initialize()
        {
            AllWinningsShownBehavior = PrepareBonusSignal;
            GameStateType = Enums.GameStates.ShowWinWithBonus;
            // Seeds the free-game win with the win that triggered the bonus at entry, for example
            // SumWin 50 gives FreeGameWin 50.
            CreditAndWinModel.FreeGameWin = CreditAndWinModel.SumWin;
            PlayBonusAnimation = true;
            IsWin = true;
            DontLoopWinnings = true;
        }
    }
}
