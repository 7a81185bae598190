/*
 * Game state whose follow-up is the wild-west preparation signal, timed by whether GameModel holds
 * winning lines; by default it is the reel-stop behaviour.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts.GameStates.Alpinist
{
    public class ShowWinWithScatterState : StateBase
    {
        // <inheritdoc />
        public override void Initialize()
        {
            AllReelsStoppedBehavior = PrepareWildWestSignal;

            GameStateType = Enums.GameStates.ShowWinWithScatter;

            // With one or more winning lines, the signal moves from reel-stop to after-winnings,
            // and the win is marked and shown once instead of looped.
            if (GameModel.WinningLines.Count > 0)
            {
                AllReelsStoppedBehavior = null;
                AllWinningsShownBehavior = PrepareWildWestSignal;
                IsWin = true;
                DontLoopWinnings = true;
            }
        }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public PrepareWildWestSignal PrepareWildWestSignal { get; set; }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public GameModel GameModel { get; set; }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
    }
}
