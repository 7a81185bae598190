/*
 * Marks the state in which a bonus is shown. PrepareBonusSignal waits for all reels to stop, and
 * the bonus animation flag is set. The win flags are left untouched.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.FruitsAndStars
{
    public class ShowBonusState : StateBase
    {
        [Inject]
        public PrepareBonusSignal PrepareBonusSignal { get; set; }

        public override void Initialize()
        {
            AllReelsStoppedBehavior = PrepareBonusSignal;
            GameStateType = Enums.GameStates.ShowBonus;
            PlayBonusAnimation = true;
        }
    }
}
