/*
 * Contract for a game state: its GameStates value, the signals for start, to-credit, all reels
 * stopped, all winnings shown and scatter click, three flags and Initialize.
 */
using strange.extensions.signal.impl;

namespace Assets.Scripts.GameStates
{
    public interface IState
    {
        Enums.GameStates GameStateType { get; }
        Signal StartBehavior { get; }
        Signal ToCreditBehavior { get; }
        Signal AllReelsStoppedBehavior { get; }
        Signal AllWinningsShownBehavior { get; }
        Signal ScatterClickedBehavior { get; }

        bool IsWin { get; }
        bool PlayBonusAnimation { get; }
        bool DontLoopWinnings { get; }

        void Initialize();
    }
}
