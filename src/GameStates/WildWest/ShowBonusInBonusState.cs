/*
 * Configures the bonus-in-bonus state so that PrepareWildWestSignal is tied to all reels stopping
 * and the bonus animation flag is set. It reads no game model, so the setup is the same on every
 * call.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.WildWest
{
    public class ShowBonusInBonusState:StateBase
    {
        #region Ctor

        public ShowBonusInBonusState()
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
            AllReelsStoppedBehavior = PrepareWildWestSignal;
            GameStateType = Enums.GameStates.ShowBonusInBonus;
            PlayBonusAnimation = true;
        }

        #endregion
    }
}
