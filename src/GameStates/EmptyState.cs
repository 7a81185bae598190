using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts.GameStates
{
    //NOTE: This is empty game state used until initialization is done and to prevent transition to CanPlay state
    public class EmptyState : StateBase
    {
        // <inheritdoc />
        public override void Initialize()
        {
            // Assigns no behaviors; only the state type identifies it.
            GameStateType = Enums.GameStates.EmptyState;
        }
    }
}
