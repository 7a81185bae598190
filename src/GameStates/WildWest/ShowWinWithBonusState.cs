/*
 * Configures a state that is always a non-looping win with the bonus animation flag set.
 * PrepareWildWestAndCashoutSignal is tied to all winnings being shown rather than to reels
 * stopping.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.WildWest
{
    public class ShowWinWithBonusState:StateBase
    {
        #region Ctor

        public ShowWinWithBonusState()
        {
        }

        #endregion

        #region Properties

        [Inject]
        public PrepareWildWestAndCashoutSignal PrepareWildWestAndCashoutSignal { get; set; }

        #endregion

        #region Public methods

        public override void Initialize()
        {
            AllWinningsShownBehavior = PrepareWildWestAndCashoutSignal;
            GameStateType = Enums.GameStates.ShowWinWithBonus;
            PlayBonusAnimation = true;
            IsWin = true;
            DontLoopWinnings = true;
        }

        #endregion
    }
}
