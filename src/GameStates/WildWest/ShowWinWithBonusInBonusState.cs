/*
 * Configures a bonus-in-bonus state that is always a win. PrepareWildWestSignal is tied to all
 * winnings being shown, winnings are not looped, and the reels-stopped slot is left unset.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.WildWest
{
    public class ShowWinWithBonusInBonusState:StateBase
    {
        #region Ctor

        public ShowWinWithBonusInBonusState()
        {
        }

        #endregion

        #region Properties

        [Inject]
        public PrepareWildWestSignal PrepareWildWestSignal { get; set; }

        #endregion

        #region Public methods

        public override void Initialize()
        {
            AllWinningsShownBehavior = PrepareWildWestSignal;
            GameStateType = Enums.GameStates.ShowWinWithBonusInBonus;
            IsWin = true;
            PlayBonusAnimation = true;
            DontLoopWinnings = true;
        }

        #endregion
    }
}
