/*
 * Poker state after a winning second hand. Crediting proposes the result and cashes out. Starting
 * also cashes out before beginning a new play. IsWin is true.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.Poker
{
    public class SecondHandWinState : StateBase
    {
        [Inject]
        public ProposeResultAndCashoutSignal ProposeResultAndCashoutSignal { get; set; }
        [Inject]
        public ProposeResultCashoutAndStartPlaySignal ProposeResultCashoutAndStartPlaySignal { get; set; }

        public override void Initialize()
        {
            GameStateType = Enums.GameStates.SecondHandWin;
            ToCreditBehavior = ProposeResultAndCashoutSignal;
            StartBehavior = ProposeResultCashoutAndStartPlaySignal;
            IsWin = true;
        }
    }
}
