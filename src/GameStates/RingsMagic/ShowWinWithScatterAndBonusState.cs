/*
 * Shows a win that has both a scatter and a bonus. PrepareBonusSignal is the default for when all
 * reels stop. With any winning line, it is replaced by PrepareBonusAndCashoutSignal after all
 * winnings are shown.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.RingsMagic
{
    public class ShowWinWithScatterAndBonusState : StateBase
    {
        [Inject]
        public PrepareBonusSignal PrepareBonusSignal { get; set; }
        [Inject]
        public PrepareBonusAndCashoutSignal PrepareBonusAndCashoutSignal { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }

        public override void Initialize()
        {
            AllReelsStoppedBehavior = PrepareBonusSignal;
            GameStateType = Enums.GameStates.ShowWinWithScatterAndBonus;
            // Example: with 1 line, the reel-stop slot becomes null and the cashout variant waits
            // for the win display. With 0 lines, bonus preparation runs on reel stop.
            if (GameModel.WinningLines.Count > 0) {
                AllReelsStoppedBehavior = null;
                AllWinningsShownBehavior = PrepareBonusAndCashoutSignal;
            }
            // These flags are set outside the branch, so IsWin is true even with zero winning
            // lines.
            PlayBonusAnimation = true;
            IsWin = true;
            DontLoopWinnings = true;
        }
    }
}
