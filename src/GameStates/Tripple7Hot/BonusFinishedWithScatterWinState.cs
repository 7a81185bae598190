/*
 * Configures the state in which a bonus finishes with a scatter win, with the bonus animation flag
 * always set. Initialize reads the injected GameModel. Without winning lines, ShowScatterSignal is
 * tied to reels stopping. With one or more, it moves to the winnings-shown slot and the state
 * becomes a non-looping win.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using strange.extensions.signal.impl;

namespace Assets.Scripts.GameStates.Tripple7Hot
{
    public class BonusFinishedWithScatterWinState:StateBase
    {
        #region Ctor

        public BonusFinishedWithScatterWinState()
        {
        }

        #endregion

        #region Properties

        [Inject]
        public ShowScatterSignal ShowScatterSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        #endregion

        #region Public methods

        public override void Initialize()
        {
            AllReelsStoppedBehavior = ShowScatterSignal;
            
            GameStateType = Enums.GameStates.BonusFinishedWithScatterWin;
            PlayBonusAnimation = true;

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
