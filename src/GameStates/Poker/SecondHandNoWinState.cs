/*
 * After a losing second hand, pressing start uses EndGameAndStartPlaySignal. There is no credit
 * behavior, and IsWin is false.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.Poker
{
    public class SecondHandNoWinState : StateBase
    {
        [Inject]
        public EndGameAndStartPlaySignal EndGameAndStartPlaySignal { get; set; }

        public override void Initialize() {
            GameStateType = Enums.GameStates.SecondHandNoWin;
            StartBehavior = EndGameAndStartPlaySignal;
            IsWin = false;
        }
    }
}
