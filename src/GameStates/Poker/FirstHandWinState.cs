/*
 * Poker state after a winning first hand. ToCreditBehavior holds ProposeResultAndCashoutSignal,
 * and StartBehavior holds ProposeResultNoWinAndStartPlaySignal. IsWin is true.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.Poker
{
    public class FirstHandWinState : StateBase
    {
        [Inject]
        public ProposeResultAndCashoutSignal ProposeResultAndCashoutSignal { get; set; }
        [Inject]
        public ProposeResultNoWinAndStartPlaySignal ProposeResultNoWinAndStartPlaySignal { get; set; }

        public override void Initialize()
        {
            GameStateType = Enums.GameStates.FirstHandWin;
            ToCreditBehavior = ProposeResultAndCashoutSignal;
            StartBehavior = ProposeResultNoWinAndStartPlaySignal;
            IsWin = true;
        }
    }
}
