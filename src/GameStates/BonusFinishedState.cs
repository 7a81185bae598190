/*
 * Game state for the end of a bonus: the bonus-exit preparation signal becomes the reel-stop
 * behaviour, and for a fixed set of game ids the end-game signal is dispatched immediately.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts.GameStates
{
    public class BonusFinishedState : StateBase
    {
        // <inheritdoc />
        public override void Initialize()
        {
            AllReelsStoppedBehavior = PrepareBonusExitSignal;

            // Only game ids 21, 23, 9 and 12 dispatch end-game here; for any other id this state
            // leaves it undispatched.
            if(GameModel.GameId == 21 || GameModel.GameId == 23 || GameModel.GameId == 9 || GameModel.GameId == 12)
                EndGameSignal.Dispatch();

            GameStateType = Enums.GameStates.BonusFinished;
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
        public GameModel GameModel { get; set; }

    }
}
