/*
 * Sets up the state in which a scatter is shown. Initialize reads the injected GameModel, so it
 * must run after injection. With no winning lines, ShowScatterSignal sits on
 * AllReelsStoppedBehavior. With at least one, it moves to AllWinningsShownBehavior and the state
 * becomes a win whose winnings are not looped. A scatter click is tied to
 * ChangeStateToShowWinSignal in both cases.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using strange.extensions.signal.impl;

namespace Assets.Scripts.GameStates
{
    public class ShowWinWithScatterState:StateBase
    {
        #region Ctor

        public ShowWinWithScatterState()
        {
        }

        #endregion

        #region Properties

        [Inject]
        public ShowScatterSignal ShowScatterSignal { get; set; }
        
        [Inject]
        public ChangeStateToShowWinSignal ChangeStateToShowWinSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        #endregion

        #region Public methods

        public override void Initialize()
        {
            AllReelsStoppedBehavior = ShowScatterSignal;
            ScatterClickedBehavior = ChangeStateToShowWinSignal;
            GameStateType = Enums.GameStates.ShowWinWithScatter;
            if (GameModel.WinningLines.Count > 0)
            {
                AllReelsStoppedBehavior = null;
                AllWinningsShownBehavior = ShowScatterSignal;
                IsWin = true;
                DontLoopWinnings = true;
            }
        }

        #endregion
    }
}
