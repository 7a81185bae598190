/*
 * After a losing first hand, only the start behavior is set, to StartPlaySignal, and IsWin is
 * false.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.GameStates.Poker
{
    public class FirstHandNoWinState : StateBase
    {

        [Inject]
        public StartPlaySignal StartPlaySignal { get; set; }

        public override void Initialize()
        {
            GameStateType = Enums.GameStates.FirstHandNoWin;
            StartBehavior = StartPlaySignal;
            IsWin = false;
        }
    }
}
