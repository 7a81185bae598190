/*
 * Game state in which a spin can be started: entering it resets the recorded previous state, sets
 * the start-play signal as the start behaviour, dispatches cleanup and turns winnings looping back
 * on.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts.GameStates
{
    public class CanPlayState : StateBase
    {
        // <inheritdoc />
        public override void Initialize()
        {
			// Overwrites the previously stored state, so readers of GameModel see NoPlay rather
			// than the state just left.
			GameModel.PreviousGameState = Enums.GameStates.NoPlay;

            StartBehavior = StartPlaySignal;
            GameStateType = Enums.GameStates.CanPlay;
            CleanupSignal.Dispatch();
            // Clears the no-loop flag that the win states set to true.
            DontLoopWinnings = false;
        }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public StartPlaySignal StartPlaySignal { get; set; }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public CleanupSignal CleanupSignal { get; set; }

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
    }
}
