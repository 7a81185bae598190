/*
 * Ends the current game and starts a new play. After every game-metrics reply it copies the
 * reported credit meter into CurrentCredit and dispatches it.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Utilities;
using Assets.Scripts.TCP;
using strange.extensions.command.impl;

#region

#endregion

namespace Assets.Scripts._Controllers.Commands
{
    public class EndGameAndStartPlayCommand : Command
    {
        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public EndGameSignal EndGameSignal { get; set; }

        [Inject]
        public StartPlaySignal StartPlaySignal { get; set; }

        [Inject]
        public CreditUpdatedSignal CreditUpdatedSignal { get; set; }

        public override void Execute()
        {
            EndGameSignal.Dispatch();
            // The handler is added without clearing earlier ones, and it stays subscribed after
            // later replies arrive.
            Channel.OnGameMetricsReceived += OnGameMetricsReceived;
            StartPlaySignal.Dispatch();
        }

        private void OnGameMetricsReceived(CreditStruct money, ushort replayBet, uint basicBet, byte numberOfFreeSpins,
            byte[] data)
        {
            CreditAndWinModel.CurrentCredit = money.CreditMeter;
            // The raw internal credit is dispatched, with no conversion through the current
            // denomination.
            CreditUpdatedSignal.Dispatch(CreditAndWinModel.CurrentCredit);
        }
    }
}
