/*
 * Configures a scatter state that ties ShowScatterSignal to reels stopping, or to all winnings
 * shown when the injected GameModel holds winning lines. The latter case also marks the state as a
 * non-looping win. Unlike the state of the same name outside this namespace, it sets no
 * scatter-click signal.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;


namespace Assets.Scripts.GameStates.Tripple7Hot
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
        public GameModel GameModel { get; set; }

        #endregion

        #region Public methods

        public override void Initialize()
        {
            AllReelsStoppedBehavior = ShowScatterSignal;

            GameStateType = Enums.GameStates.ShowWinWithScatter;
            if (GameModel.WinningLines.Count > 0)
            {
                AllReelsStoppedBehavior = null;
                AllWinningsShownBehavior = ShowScatterSignal;
                IsWin = true;
                DontLoopWinnings = true;
            }
            // Set after the branch, so the bonus animation flag holds whether or not there is a
            // win.
            PlayBonusAnimation = true;
        }

        #endregion
    }
}
