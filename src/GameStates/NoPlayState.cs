/*
 * Only tags the state as NoPlay; it assigns no behaviors or flags.
 */
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates
{
    public class NoPlayState : StateBase
    {
        public override void Initialize()
        {
            GameStateType = Enums.GameStates.NoPlay;
        }
    }
}
