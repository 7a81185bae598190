/*
 * Game state for a bonus ending with a spread win: it dispatches the spread-symbols and end-game
 * signals during initialization, keeps spread symbols as the reel-stop behaviour and sets
 * bonus-exit preparation to follow the winnings, with IsWin false.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts.GameStates
{
    public class BonusFinishedWithSpreadWinState : StateBase
    {
        // <inheritdoc />
        public override void Initialize()
        {
            // The spread signal is dispatched directly here and is also assigned as the reel-stop
            // behaviour below.
            SpreadSymbolsSignal.Dispatch();

            AllWinningsShownBehavior = PrepareBonusExitSignal;
            AllReelsStoppedBehavior = SpreadSymbolsSignal;
            DontLoopWinnings = true;
            IsWin = false;

            // End-game is dispatched on every entry, with no game-id check as in the two
            // bonus-finished states that filter by id.
            EndGameSignal.Dispatch();

            GameStateType = Enums.GameStates.BonusFinishedWithSpreadWin;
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
        public EndGameSignal EndGameSignal { get; set; }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public SpreadSymbolsSignal SpreadSymbolsSignal { get; set; }
    }
}
