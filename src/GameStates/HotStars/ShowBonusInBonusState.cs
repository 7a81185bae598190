/*
 * Flags a bonus retriggered during a bonus. It raises the bonus animation flag and stores
 * PrepareBonusSignal for when all reels have stopped.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.HotStars
{
    public class ShowBonusInBonusState : StateBase
    {
        [Inject]
        public PrepareBonusSignal PrepareBonusSignal { get; set; }

        public override void Initialize()
        {
            AllReelsStoppedBehavior = PrepareBonusSignal;
            GameStateType = Enums.GameStates.ShowBonusInBonus;
            PlayBonusAnimation = true;
        }
    }
}
