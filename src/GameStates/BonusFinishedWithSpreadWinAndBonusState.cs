/*
 * Game state for a bonus ending with a spread win and a further bonus: it always marks the round
 * as a win, shows the winnings once without looping, then hands over to the signal that returns to
 * play and counts free spins.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts.GameStates
{
    public class BonusFinishedWithSpreadWinAndBonusState : StateBase
    {
        // <inheritdoc />
        public override void Initialize()
        {
            // No reel-stop behaviour is assigned here, so the after-winnings signal is the only
            // follow-up this state configures.
            AllWinningsShownBehavior = ChangeStateToCanPlayAndCountFreeSpinsSignal;
            DontLoopWinnings = true;
            IsWin = true;

            GameStateType = Enums.GameStates.BonusFinishedWithSpreadWinAndBonus;
        }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public PrepareBonusExitSignal PrepareBonusExitSignal { get; set; }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public GameModel GameModel { get; set; }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public ChangeStateToCanPlayAndCountFreeSpinsSignal ChangeStateToCanPlayAndCountFreeSpinsSignal { get; set; }
    }
}
