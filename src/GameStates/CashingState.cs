using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts.GameStates
{
    //NOTE: Some bonuses are ended by cashing to prevent player playing too long without closing the bonus
    public class CashingState : StateBase
    {
        // <inheritdoc />
        public override void Initialize()
        {
            // Here pressing start forces a cashout rather than starting play as in CanPlayState.
            StartBehavior = ForceCashoutSignal;
            GameStateType = Enums.GameStates.Cashing;
        }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public ForceCashoutSignal ForceCashoutSignal { get; set; }
    }
}
