using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts.GameStates
{
    // <summary>
    // Bonus state after bonus WIN
    // </summary>
    public class BonusWinCashing : StateBase
    {
        // <inheritdoc />
        public override void Initialize()
        {
            // Only the state type is set; no start, reel-stop or winnings behavior is assigned.
            GameStateType = Enums.GameStates.BonusWinCashing;
        }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public CleanupSignal CleanupSignal { get; set; }
    }
}
