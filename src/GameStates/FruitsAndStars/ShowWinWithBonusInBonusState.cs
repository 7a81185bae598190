/*
 * Shows a win that also retriggers the bonus during a bonus. PrepareBonusSignal is stored in both
 * the start slot and the all-winnings-shown slot, so either path leads to bonus preparation. Win
 * display is flagged as not looping.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.FruitsAndStars
{
    public class ShowWinWithBonusInBonusState : StateBase
    {
        [Inject]
        public PrepareBonusSignal PrepareBonusSignal { get; set; }

        public override void Initialize()
        {
            AllWinningsShownBehavior = PrepareBonusSignal;
            StartBehavior = PrepareBonusSignal;
            GameStateType = Enums.GameStates.ShowWinWithBonusInBonus;
            IsWin = true;
            PlayBonusAnimation = true;
            DontLoopWinnings = true;
        }
    }
}
