using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Player;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace Slot.Tests.Jobs
{
    // One game as a person plays it: the game-server stand-in in process with an outcome file from Data/, the Player's
    // scenes and frame loop, the typed commands, what the screen shows and what left the program.
    public sealed class Play : IDisposable
    {
        public readonly GameServer.Server Server;
        public readonly Session Session;
        /// <summary>
        /// The server logs through its Log callback, which is kept in a concurrent queue. Output is
        /// a plain list guarded by locking on itself.
        /// </summary>
        public readonly ConcurrentQueue<string> ServerLog = new ConcurrentQueue<string>();
        public readonly List<string> Output = new List<string>();
        private readonly Action<string> _output;

        public Play(string game, string outcomeFile, int scene = 1)
        {
            // A new port for each game, so one test's server never answers another's client.
            var port = Setup.FreePort();
            Server = new GameServer.Server(port, Path.Combine(AppContext.BaseDirectory, "Data", outcomeFile)) { Log = ServerLog.Enqueue };
            Server.Start();
            Scenes.WebSocketUrl = "ws://127.0.0.1:" + port + "/";
            // The websocket and the credit service point to the same in-process server.
            Scenes.CreditServiceUrl = "http://127.0.0.1:" + port + "/";
            // The previous output sink is kept so Dispose can restore it. Tests that wrap
            // EngineHost.Output end with their Play.
            _output = EngineHost.Output;
            EngineHost.Output = line => { lock (Output) Output.Add(line); };
            // what a new process starts with: the first scene has not run, the camera is at the reels
            MobileSettings._MobileConnectionData = new MobileSettings.MobileConnectionData();
            MobileSettings._MobileSpecificSettings = new MobileSettings.MobileSpecificSettings();
            // These statics outlive a Play in the same process, so each game starts with them
            // cleared.
            InitMobile.clickedPlay = InitMobile.registratedOnce = false;
            Communication.cameraInPlace = true;
            Session = new Session(game);
            Session.Start(scene);
            // Scene 1 is ready only once the game can play. Scene 0 leaves the first scene to the
            // test.
            if (scene == 1) Until(() => Said("Game state: </color>CanPlay"));
            Session.Run(1f);
        }

        // A typed command, as on the Player's standard input.
        public Play Do(params string[] commands)
        {
            foreach (var command in commands) Session.Execute(command);
            return this;
        }

        // Runs frames until the condition holds (at most 30 s of real time).
        public void Until(Func<bool> done)
        {
            var end = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < end) Session.Run(0.1f);
            // done() is checked once more so a last-moment success passes. On failure the message
            // gives the screen, the server log and the tail of the output without the jackpot
            // ticker lines.
            Assert.True(done(), "timed out; screen:\n" + string.Join("\n", Screen()) + "\nserver:\n" + string.Join("\n", ServerLog) + "\nlast output:\n" + string.Join("\n", Output.Where(l => !l.StartsWith("jackpotText")).Skip(Math.Max(0, Output.Count - 200))));
        }

        public bool Said(string text)
        {
            lock (Output) return Output.Any(l => l.Contains(text));
        }

        public List<string> Screen()
        {
            return Show.Lines();
        }

        // The text a label shows, as `show` prints it ("CreditLabel: 9999" -> "9999").
        public string Text(string name)
        {
            var line = Screen().FirstOrDefault(l => l.StartsWith(name + ": "));
            // The "+ 2" skips ": ". A label that is not shown gives null, which tests use to
            // assert that it is hidden.
            return line == null ? null : line.Substring(name.Length + 2);
        }

        // What the game's context holds (a model, a signal).
        public T Get<T>()
        {
            // This works only while SlotRoot is in the scene; in the first scene the lookup finds
            // nothing.
            return (T)((MVCSContext)GameObject.Find("SlotRoot").GetComponent<ContextView>().context).injectionBinder.GetInstance(typeof(T));
        }

        public void Dispose()
        {
            // The engine is reset before its output sink is restored, so nothing from this game
            // reaches the next sink.
            EngineHost.Reset();
            EngineHost.Output = _output;
            Server.Stop();
        }
    }
}
