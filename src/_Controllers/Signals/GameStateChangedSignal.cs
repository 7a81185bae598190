/*
 * Each listener receives one IState object when this Signal is dispatched.
 */
using Assets.Scripts.GameStates;
using strange.extensions.signal.impl;

namespace Assets.Scripts._Controllers.Signals
{
    public class GameStateChangedSignal : Signal<IState>
    {
    }
}
