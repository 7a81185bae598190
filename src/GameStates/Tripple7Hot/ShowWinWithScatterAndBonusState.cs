/*
 * Configures a state whose follow-up is PrepareBonusAndCashoutSignal, with the bonus animation
 * flag set. The injected GameModel decides the trigger: reels stopping when there are no winning
 * lines, or all winnings being shown when there are any, in which case the state also becomes a
 * non-looping win.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.Tripple7Hot
{
    public class ShowWinWithScatterAndBonusState:StateBase
    {
        #region Ctor

        public ShowWinWithScatterAndBonusState()
        {
        }

        #endregion

        #region Properties

        [Inject]
        public PrepareBonusAndCashoutSignal PrepareBonusAndCashoutSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        #endregion

        #region Public methods

        public override void Initialize()
        {
            AllReelsStoppedBehavior = PrepareBonusAndCashoutSignal;

            GameStateType = Enums.GameStates.ShowWinWithScatterAndBonus;
            PlayBonusAnimation = true;
            if (GameModel.WinningLines.Count > 0)
            {
                // Clearing this slot leaves the signal tied only to the winnings-shown event.
                AllReelsStoppedBehavior = null;
                AllWinningsShownBehavior = PrepareBonusAndCashoutSignal;
                IsWin = true;
                DontLoopWinnings = true;
            }
        }

        #endregion
    }
}
