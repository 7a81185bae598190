/*
 * Game state that dispatches the injected spread-symbols signal at once when initialized and tags
 * itself ShowSpreadWin, setting no start, reel-stop or win behaviour.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts.GameStates.Alpinist
{
    public class ShowSpreadWinState : StateBase
    {
        // <inheritdoc />
        public override void Initialize()
        {
            SpreadSymbolsSignal.Dispatch();

            GameStateType = Enums.GameStates.ShowSpreadWin;
        }

        // <summary>
        // Injected
        // </summary>
        [Inject]
        public SpreadSymbolsSignal SpreadSymbolsSignal { get; set; }
    }
}
