/*
 * Marks a bonus retriggered inside a bonus. Once all reels stop,
 * ChangeStateToCanPlayAndCountFreeSpinsSignal is used, and the bonus animation flag is raised.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates
{
    public class ShowBonusInBonusState : StateBase
    {
        [Inject]
        public ChangeStateToCanPlayAndCountFreeSpinsSignal ChangeStateToCanPlayAndCountFreeSpinsSignal { get; set; }

        public override void Initialize()
        {
            AllReelsStoppedBehavior = ChangeStateToCanPlayAndCountFreeSpinsSignal;
            GameStateType = Enums.GameStates.ShowBonusInBonus;
            PlayBonusAnimation = true;
        }
    }
}
