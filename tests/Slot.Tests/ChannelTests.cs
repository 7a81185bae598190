using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Assets.Scripts;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using UnityEngine;
using Xunit;

namespace Slot.Tests
{
    // The channel and TCPClient against the game-server stand-in (Data/channel_outcomes.txt) in a RegularGame context.
    [Collection("Engine")]
    public class ChannelTests : IDisposable
    {
        private readonly int _port = FreePort();
        private readonly GameServer.Server _server;
        private readonly ConcurrentQueue<string> _log = new ConcurrentQueue<string>();
        private readonly IInjectionBinder _injector;

        public ChannelTests()
        {
            EngineHost.Reset();
            _server = new GameServer.Server(_port, Path.Combine(AppContext.BaseDirectory, "Data", "channel_outcomes.txt")) { Log = _log.Enqueue };
            _server.Start();
            var root = new GameObject("Root");
            root.SetActive(false);
            var slotRoot = root.AddComponent<SlotRootRegularGame>();
            root.SetActive(true);
            _injector = ((MVCSContext)slotRoot.context).injectionBinder;
        }

        public void Dispose()
        {
            Get<WebChannelAGameSide>().Disconnect();
            RunUntil(() => true, 10);
            _server.Stop();
            EngineHost.Reset();
        }

        [Fact]
        public void StartUpEndsWithTheServersCredit()
        {
            StartUp();
            Assert.Equal(1234, _server.Credit);
            Assert.Equal(1234, Get<CreditAndWinModel>().CurrentCredit);
            Assert.Equal(new[] { 5, 10, 20 }, Get<CreditAndWinModel>().BetsPerGame[GameIds.RegularGame]);
        }

        [Fact]
        public void SpinWithOneWinningLineFillsMatrixLinesAndWin()
        {
            StartUp();
            var game = Get<GameModel>();
            var money = Get<CreditAndWinModel>();
            Get<StartPlaySignal>().Dispatch();
            RunUntil(() => game.WinningLines.Count > 0);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 1, 2, 3, 4, 5, 6 }, game.SymbolIdsMatix.Cast<int>().ToArray());
            Assert.Equal(new[] { 3 }, game.WinningLines);
            Assert.Equal(new[] { 40 }, game.WinningsPerLine);
            Assert.Equal(new[] { 0, 1, 2, -1, -1 }, game.WinningSymbolPositionsPerLine[0]);
            Assert.Equal(40, money.SumWin);
            Assert.Equal(1234 - 5, money.CurrentCredit);
            Assert.Equal(1234 - 5, _server.Credit);
        }

        [Fact]
        public void ResendAfterWrongChecksumReplyAndAfterNAck()
        {
            StartUp();
            var channel = Get<WebChannelAGameSide>();
            var credits = new List<long>();
            channel.ClearGameMetricsEvents();
            channel.OnGameMetricsReceived += (money, replayBet, basicBet, freeSpins, data) => credits.Add(money.CreditMeter);

            _server.BadSumNext = true;
            channel.SendGetGameMetrics((byte)GameIds.RegularGame);
            RunUntil(() => credits.Count > 0);
            RunUntil(() => true, 20);
            Assert.Equal(new long[] { 1234 }, credits);
            Assert.Equal(1, _server.Resends);

            _server.NAckNext = true;
            channel.SendGetGameMetrics((byte)GameIds.RegularGame);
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
            for (var i = 0; (i < minSteps || !done()) && DateTime.Now < end; i++)
            {
                EngineHost.Step(0.02f);
                Thread.Sleep(5);
            }
            Assert.True(done());
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
