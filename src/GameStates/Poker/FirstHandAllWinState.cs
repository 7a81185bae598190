/*
 * Poker state after a first hand where everything wins. Crediting proposes the result and cashes
 * out, while starting proposes the result as a non-win and begins a new play. IsWin is set.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.Poker
{
    public class FirstHandAllWinState : StateBase
    {
        [Inject]
        public ProposeResultAndCashoutSignal ProposeResultAndCashoutSignal { get; set; }
        [Inject]
        public ProposeResultNoWinAndStartPlaySignal ProposeResultNoWinAndStartPlaySignal { get; set; }

        public override void Initialize()
        {
            ToCreditBehavior = ProposeResultAndCashoutSignal;
            StartBehavior = ProposeResultNoWinAndStartPlaySignal;
            GameStateType = Enums.GameStates.FirstHandAllWin;
            IsWin = true;
        }
    }
}
