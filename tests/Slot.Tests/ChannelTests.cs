using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Assets.Scripts;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using strange.extensions.injector.api;
using UnityEngine;
using Xunit;

namespace Slot.Tests
{
    // The channel and TCPClient against the game-server stand-in (Data/channel_outcomes.txt) in a RegularGame context.
    [Collection("Engine")]
    public class ChannelTests : IDisposable
    {
        private readonly int _port = Setup.FreePort();
        private readonly GameServer.Server _server;
        private readonly ConcurrentQueue<string> _log = new ConcurrentQueue<string>();
        private readonly IInjectionBinder _injector;

        public ChannelTests()
        {
            _injector = Setup.Context(typeof(SlotRootRegularGame));
            // The server's log lines are queued here, and StartUp searches them for the reply that
            // ends start-up.
            _server = new GameServer.Server(_port, Path.Combine(AppContext.BaseDirectory, "Data", "channel_outcomes.txt")) { Log = _log.Enqueue };
            _server.Start();
        }

        public void Dispose()
        {
            Get<WebChannelAGameSide>().Disconnect();
            // Ten frames after Disconnect let the engine act on it before the server is stopped.
            RunUntil(() => true, 10);
            _server.Stop();
            EngineHost.Reset();
        }

        [Fact]
        public void ResendAfterWrongChecksumReplyAndAfterNAck()
        {
            StartUp();
            var channel = Get<WebChannelAGameSide>();
            var credits = new List<long>();
            channel.ClearGameMetricsEvents();
            channel.OnGameMetricsReceived += (money, replayBet, basicBet, freeSpins, data) => credits.Add(money.CreditMeter);

            // The next reply carries a wrong checksum, so the channel must ask again: the credit
            // arrives once and the server counts one resend.
            _server.BadSumNext = true;
            channel.SendGetGameMetrics(GameIds.RegularGame);
            RunUntil(() => credits.Count > 0);
            // Twenty more frames show that the resent reply is not followed by a second metrics
            // event.
            RunUntil(() => true, 20);
            Assert.Equal(new long[] { 1234 }, credits);
            Assert.Equal(1, _server.Resends);

            _server.NAckNext = true;
            channel.SendGetGameMetrics(GameIds.RegularGame);
            RunUntil(() => credits.Count > 1);
            Assert.Equal(2, _server.Resends);
        }

        private void StartUp()
        {
            Get<StartApplicationSignal>().Dispatch(new InitializationDto
            {
                WebSocketUrl = "ws://127.0.0.1:" + _port + "/game", UserUid = Guid.NewGuid(), GameId = GameIds.RegularGame,
                NumberOfLines = 5, NumberOfReels = 5, Language = LanguageEnum.en
            });
            RunUntil(() => _log.Any(line => line.Contains(" 15 -> 4D"))); // the last start-up request (CurrentGameId) answered with the recall
            RunUntil(() => true, 10);
        }

        private T Get<T>()
        {
            return (T)_injector.GetInstance(typeof(T));
        }

        private static void RunUntil(Func<bool> done, int minSteps = 0)
        {
            var end = DateTime.Now.AddSeconds(10);
            // Runs at least minSteps frames of 0.02 s, then keeps going until done holds, for at
            // most ten seconds of wall time. For example, RunUntil(() => true, 10) runs exactly
            // ten frames. The assert below fails the test on a timeout.
            for (var i = 0; (i < minSteps || !done()) && DateTime.Now < end; i++)
            {
                EngineHost.Step(0.02f);
                Thread.Sleep(5);
            }
            Assert.True(done());
        }
    }
}
