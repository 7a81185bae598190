/*
 * Holds the settings every game state shares: its type, the signals tied to start, credit, reels
 * stopped, winnings shown and scatter clicked, and three display flags.
 */
using Assets.Scripts.Enums;
using strange.extensions.signal.impl;

namespace Assets.Scripts.GameStates
{
    public class StateBase:IState
    {
        public Enums.GameStates GameStateType { get; set; }
        public Signal StartBehavior { get; set; }
        public Signal ToCreditBehavior { get; set; }
        public Signal AllReelsStoppedBehavior { get; set; }
        public Signal AllWinningsShownBehavior { get; set; }
        public Signal ScatterClickedBehavior { get; set; }

        public bool IsWin { get; set; }
        public bool PlayBonusAnimation { get; set; }
        public bool DontLoopWinnings { get; set; }

        /// <summary>
        /// Subclasses override this to fill the properties; the base leaves them at their defaults.
        /// </summary>
        public virtual void Initialize(){}
    }
}
