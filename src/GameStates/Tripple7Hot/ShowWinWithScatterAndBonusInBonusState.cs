/*
 * Configures a bonus-round state whose follow-up is ChangeStateToCanPlayAndCountFreeSpinsSignal,
 * with the bonus animation flag set. Initialize depends on the injected GameModel. With no winning
 * lines, the signal is tied to reels stopping. With one or more, it is tied instead to all
 * winnings being shown, the reels-stopped slot is cleared, and the state is flagged as a win whose
 * winnings are not looped.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.Tripple7Hot
{
    public class ShowWinWithScatterAndBonusInBonusState:StateBase
    {
        #region Ctor

        public ShowWinWithScatterAndBonusInBonusState()
        {
        }

        #endregion

        #region Properties

        [Inject]
        public ChangeStateToCanPlayAndCountFreeSpinsSignal ChangeStateToCanPlayAndCountFreeSpinsSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        #endregion

        #region Public methods

        public override void Initialize()
        {
            AllReelsStoppedBehavior = ChangeStateToCanPlayAndCountFreeSpinsSignal;
            GameStateType = Enums.GameStates.ShowWinWithScatterAndBonusInBonus;
            PlayBonusAnimation = true;
            if (GameModel.WinningLines.Count > 0)
            {
                AllReelsStoppedBehavior = null;
                AllWinningsShownBehavior = ChangeStateToCanPlayAndCountFreeSpinsSignal;
                IsWin = true;
                DontLoopWinnings = true;
            }
        }

        #endregion
    }
}
