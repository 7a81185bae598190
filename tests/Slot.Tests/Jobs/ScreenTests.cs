/*
 * Covers the screens around the reels and the connection: help pages, settings and sound, server
 * loss and reconnect, keep-alive timing, credit refreshes, test keys, host counters and the menu
 * button. Unlike PlayTests, many steps advance the engine with Fast. Fast calls EngineHost.Step
 * one frame time at a time with a 4 ms sleep, so seconds of game timers pass quickly. FastUntil
 * runs Fast for at most 15 s of real time and then hands over to Play.Until, which asserts the
 * condition and prints the timeout report. The other helpers count server answers by id and output
 * lines by their ending, and test whether a named object is active.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Buttons;
using Assets.Scripts.Enums;
using Player;
using UnityEngine;
using Xunit;

namespace Slot.Tests.Jobs
{
    // Help, settings, sound, connection loss, keep alive, credit refresh, test hooks, host counters, menu button.
    [Collection("Engine")]
    public class ScreenTests
    {
        // Game time runs faster than real time (the game's timers count frame time); a few ms a frame leave the server time to answer.
        private static void Fast(float seconds)
        {
            // The loop runs ceil(seconds / FrameTime) steps. Each step advances game time by one
            // frame time, and the sleep lets the in-process server's answers arrive between
            // frames.
            for (var i = 0; i < seconds / Session.FrameTime; i++) { EngineHost.Step(Session.FrameTime); Thread.Sleep(4); }
        }

        private static void FastUntil(Play play, Func<bool> done)
        {
            // This loop only speeds the wait up. The following Until gives up to 30 s more and
            // fails with the full report.
            for (var end = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < end; ) Fast(0.1f);
            play.Until(done);
        }

        private static int Requests(Play play, string id)
        {
            // The spaces on both sides keep one id from matching inside another id or inside a
            // credit number.
            return play.ServerLog.Count(l => l.Contains(" " + id + " -> "));
        }

        private static int Said(Play play, string line)
        {
            // EndsWith, unlike PlayTests' Contains, does not count
            // CanPlayWithCreditInsufficientForTotalBet as CanPlay.
            lock (play.Output) return play.Output.Count(l => l.EndsWith(line));
        }

        private static int CanPlays(Play play)
        {
            return Said(play, "Game state: </color>CanPlay");
        }

        private static bool Active(string name)
        {
            // GameObject.Find returns only active objects, so this reports whether the object is
            // shown, not whether it exists.
            return GameObject.Find(name) != null;
        }

        [Fact]
        public void HelpPagesShowPaysForTheBet()
        {
            using (var play = new Play("RegularGame", "screen.txt"))
            {
                // the paytable follows the bet when the game is back in CanPlay (after a spin)
                play.Do("click BetButton", "click StartButton");
                // The second CanPlay is the game's return from the spin.
                FastUntil(play, () => CanPlays(play) == 2);
                play.Do("click HelpButton");
                // Each page change is given 1.2 s of game time to finish before its labels are
                // read. The help page replaces the game screen, so CreditLabel is absent.
                Fast(1.2f);
                Assert.Equal("80", play.Text("Pays0"));
                Assert.Null(play.Text("CreditLabel"));
                play.Do("key I");
                Fast(1.2f);
                Assert.Equal("10", play.Text("Pays7"));
                Assert.Null(play.Text("Pays0"));
                play.Do("key I");
                Fast(1.2f);
                Assert.Equal("9998", play.Text("CreditLabel"));
                Assert.Null(play.Text("Pays7"));
            }
        }

        [Fact]
        public void SettingsPanelSwitchesSoundAndOpensStorePages()
        {
            using (var play = new Play("RegularGame", "screen.txt"))
            {
                play.Do("click SettingsButton");
                Assert.Equal("Version: 1.0", play.Text("Version"));
                play.Do("click SliderSounds", "wait 0.5");
                // The volume starts at 0 here, as the next test shows, so the slider has switched
                // the sound on.
                Assert.Equal(1f, AudioListener.volume);
                Assert.True(GameObject.Find("SliderSabiranjePravi").transform.Find("On").gameObject.activeSelf);
                play.Do("click RateButton", "click ShareButton", "click PrivacyButton", "click xButton");
                // Each store button reaches the output as an "android:" line rather than opening
                // anything.
                Assert.True(play.Said("android: Rate") && play.Said("android: Share") && play.Said("android: PrivacyPolicy"));
                Assert.Null(play.Text("Version"));
            }
        }

        [Fact]
        public void SoundKeyAndButtonToggleTheVolume()
        {
            using (var play = new Play("RegularGame", "screen.txt"))
            {
                Assert.Equal(0f, AudioListener.volume);
                play.Do("key S");
                Assert.Equal(1f, AudioListener.volume);
                Assert.True(Active("SoundLevel3") && !Active("SoundLevel0"));
                play.Do("click SoundButton");
                Assert.Equal(0f, AudioListener.volume);
                Assert.True(Active("SoundLevel0") && !Active("SoundLevel3"));
                // Toggling the sound writes no "Sounds" key to PlayerPrefs.
                Assert.False(PlayerPrefs.HasKey("Sounds"));
            }
        }

        [Fact]
        public void ServerLostPopupReconnectAndRetry()
        {
            using (var play = new Play("RegularGame", "screen.txt"))
            {
                Fast(3);   // past the first seconds, in which a lost connection silently reloads the first scene
                play.Server.Kill();   // no close frame: BestHTTP reports only OnError
                play.Until(() => play.Text("Message") == "The connection to the server was lost.");
                Assert.Equal("Info", play.Text("Header"));
                // The new server takes the old port, so the client's URL stays valid. Its log goes
                // into the same ServerLog, and it is stopped in finally so a failed assertion does
                // not leave it listening.
                var restarted = new GameServer.Server(new Uri(Scenes.WebSocketUrl).Port, Path.Combine(AppContext.BaseDirectory, "Data", "screen_restart.txt")) { Log = play.ServerLog.Enqueue };
                restarted.Start();
                try
                {
                    Fast(6);
                    // Two "connected" lines mean the first connection and the automatic reconnect.
                    play.Until(() => Said(play, "connected") == 2);   // the channel reconnects by itself
                    Assert.Equal("Reconnecting to the server...", play.Text("Message"));
                    play.Do("click RetryButton");   // registers again over the new connection
                    play.Until(() => play.Text("CreditLabel") == "5000" && play.Text("Message") == null);
                    play.Do("send Communication NijeOnline x");
                    Assert.Equal("Reconnecting to the server...", play.Text("Message"));
                    play.Do("click ReconnectButton");
                    // Reconnect goes back to the first scene: PlayButton is shown and the game
                    // core is gone.
                    Assert.True(Active("PlayButton") && !Active("_GameCore"));
                }
                finally { restarted.Stop(); }
            }
        }

        [Fact]
        public void KeepAliveEvery14Seconds()
        {
            using (var play = new Play("RegularGame", "screen.txt"))
            {
                // Both counts are taken first, because the start-up already produced a 14 and a
                // ProveriNet line.
                int metrics = Requests(play, "14"), checks = Said(play, "android: ProveriNet ");
                Fast(10);   // the last one went at about 1 s
                Assert.Equal(metrics, Requests(play, "14"));
                Fast(3);
                // Ten seconds later no 14 has gone out. After three more seconds, within the
                // Until, exactly one follows, together with exactly one more ProveriNet line.
                play.Until(() => Requests(play, "14") == metrics + 1);
                Assert.Equal(checks + 1, Said(play, "android: ProveriNet "));
            }
        }

        [Fact]
        public async Task KeyRAndBoughtCoinsRefreshTheCredit()
        {
            using (var play = new Play("RegularGame", "screen.txt"))
            using (var http = new HttpClient())
            {
                // The server's credit rises by 250, but the label stays at 10000 until R asks for
                // a refresh.
                var body = new StringContent("{\"Amount\":250,\"CreditUpdateType\":1,\"CommandGuid\":\"x\"}", Encoding.UTF8, "application/json");
                (await http.PostAsync(Scenes.CreditServiceUrl + "mobileapi/mobcredit", body)).EnsureSuccessStatusCode();   // coins added elsewhere
                play.Do("wait 0.5");
                Assert.Equal("10000", play.Text("CreditLabel"));
                play.Do("key R");
                play.Until(() => play.Text("CreditLabel") == "10250");
                // BoughtCoins adds 500 on both sides: 10250 + 500 = 10750.
                GameObject.Find("_GameCore").SendMessage("BoughtCoins", 500);
                play.Until(() => play.Text("CreditLabel") == "10750");
                Assert.Equal(10750, play.Server.Credit);
            }
        }

        [Fact]
        public void TestKeysSendForcedOutcomesTestContextRegistersItsPlayersAndPlays()
        {
            using (var play = new Play("RegularGame", "screen.txt"))
            {
                // Each of the eight keys sends one request 20, and every answer begins with 01.
                play.Do("key G", "key Y", "key U", "key O", "key P", "key K", "key J", "key F");
                play.Until(() => Requests(play, "20") == 8);
                Assert.Equal(8, play.ServerLog.Count(l => l.Contains(" 20 -> 01")));
            }
            // SlotRootTest: each of its 50 players registers on its own thread and selects the game, its bets and metrics
            using (var play = new Play("Test", "screen.txt", 0))
            {
                play.Do("send Communication JesteOnline x", "click PlayButton");
                play.Until(() => Requests(play, "15") == 50);
                // Every registration request was answered once per player, 50 times each.
                foreach (var id in new[] { "10", "11", "12", "13" }) Assert.Equal(50, Requests(play, id));
                Assert.True(CanPlays(play) >= 50);
                Assert.Equal("10000", play.Text("CreditLabel"));
                // This context offers one denomination with five bets.
                Assert.Equal(new[] { 5 }, play.Get<CreditAndWinModel>().BetsForDenomination[GameIds.RegularGame]);
                play.Do("wait 1", "click StartButton");
                // The label may be absent, so null is read as an empty string.
                play.Until(() => (play.Text("GUI Text") ?? "").Contains("Approved f received"));
                // The click sends a single spin request, not one per player.
                Assert.Equal(1, Requests(play, "16"));
                play.Do("key G");
                play.Until(() => Requests(play, "20") == 1);
            }
        }

        [Fact]
        public void HostCountersAndErrorLog()
        {
            using (var play = new Play("RegularGame", "screen.txt"))
            {
                play.Do("click StartButton");
                FastUntil(play, () => CanPlays(play) == 2);
                // One spin moves the host's bet counter to 1.
                Assert.True(play.Said("ExternalCall UpdateBetCounter 1"));
                Fast(1);
                play.Do("click StartButton");
                FastUntil(play, () => play.Said("ExternalCall UpdateWinCounter 40"));
                // UnityLogger hands errors to the host page
                const string log = "ExternalCall log -WebSocket closed! Code: 1001 Message: server stopped";
                Assert.False(play.Said(log));
                // Unlike Kill in the reconnect test, Stop closes the socket with code 1001, and
                // the logged message carries that code.
                play.Server.Stop();
                play.Until(() => play.Said(log));
            }
        }

        [Fact]
        public void MenuButtonOpensTheGameItNames()
        {
            using (var play = new Play("RegularGame", "play_win.txt"))
            {
                // the Player's button names its own game; pointed at Poker as a lobby's button would be
                GameObject.Find("MenuButton").GetComponent<MenuButtonUI>().LevelToLoad = "Game_17_Poker";
                play.Do("click StartButton", "click StartButton");
                FastUntil(play, () => play.Said("Game state: </color>ShowRegularWin"));
                play.Do("click MenuButton");   // the shown win of 8 is collected and the game disconnects before the scene loads
                play.Until(() => play.Screen().Contains("Card1: face down"));
                // The loaded scene is the one named by LevelToLoad.
                Assert.Equal("Game_17_Poker", EngineHost.SceneName);
                Assert.True(play.Said("Disconnect"));
                // The collected win reaches the Poker game's credit: 5000 − 2 + 8 = 5006.
                play.Until(() => CanPlays(play) == 3 && play.Text("CreditLabel") == "5006");
            }
        }
    }
}
