/*
 * Drives RegularGame through Play and checks each step three ways: the labels on screen, the
 * request ids the server answered, and the server's own credit. Each test builds a fresh Play,
 * with its own server and outcome file, and disposes it, so no credit or engine state carries over
 * from one test to the next. The "Engine" collection keeps xUnit from running these tests in
 * parallel with the other classes that share the engine. The helpers count output lines, turn the
 * server log into an ordered list of ids and compare the four bet labels in one assertion.
 */
using System.Linq;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using UnityEngine;
using Xunit;

namespace Slot.Tests.Jobs
{
    // Playing RegularGame (10 lines): enter, spin, collect, bet/lines/max bet/denomination/credit buttons and keys, auto play.
    [Collection("Engine")]
    public class PlayTests
    {
        /// <summary>
        /// Both strings include the closing colour tag exactly as the state line is printed. The
        /// first CanPlay appears at start-up, so a count of 2 means one round has returned to idle.
        /// </summary>
        const string CanPlay = "Game state: </color>CanPlay", ShowWin = "Game state: </color>ShowRegularWin";

        static int Count(Play play, string text)
        {
            // Contains also matches longer state names that begin with CanPlay, such as
            // CanPlayWithCreditInsufficientForTotalBet. The lock is taken because the engine's
            // output delegate adds lines to this same list.
            lock (play.Output) return play.Output.Count(l => l.Contains(text));
        }

        // The request ids the server answered, in order (ServerLog "#serial ID -> REPLY, credit N"); jackpot polls left out.
        static string Requests(Play play)
        {
            // The second word is kept only when the first word starts with "#", so "#3 16 -> ..."
            // contributes "16". Polls with id "1C" are dropped because they arrive at any time and
            // would break the StartsWith and EndsWith checks.
            return string.Join(" ", play.ServerLog.Select(l => l.Split(' ')).Where(w => w.Length > 1 && w[0].StartsWith("#") && w[1] != "1C").Select(w => w[1]));
        }

        static void Labels(Play play, string credit, string bet, string lines, string total)
        {
            // A label that is not on screen reads as null. Across these tests the total is always
            // the bet times the lines; for example, bet 2 on 10 lines gives 20.
            Assert.Equal(new[] { credit, bet, lines, total }, new[] { play.Text("CreditLabel"), play.Text("BetLabel"), play.Text("LineLabel"), play.Text("TotalBetLabel") });
        }

        [Fact]
        public void EnterGame()
        {
            using (var play = new Play("RegularGame", "play.txt"))
            {
                // StartsWith checks only the order of the start-up requests and leaves room for
                // any requests after them.
                Assert.StartsWith("10 11 12 13 14 15", Requests(play));
                // The poll is answered, even though Requests hides it.
                Assert.Contains(play.ServerLog, l => l.Contains(" 1C -> 4A"));
                Labels(play, "5000", "2", "1", "2");
                Assert.Equal("0", play.Text("WinLabel"));
                Assert.Equal("START", play.Text("StartButtonText"));
                Assert.Null(play.Text("Loader"));
                Assert.NotEmpty(play.Text("JackpotLabel"));
                // The reels show their starting symbols before any spin.
                Assert.Contains("reels row 1: 1 2 3 4 5", play.Screen());
                // the bets per denomination follow their count: each of the two denominations offers five bets
                Assert.Equal(new[] { 5, 5 }, play.Get<CreditAndWinModel>().BetsForDenomination[GameIds.RegularGame]);
            }
        }

        [Fact]
        public void SpinLoseQuickStopThenWin()
        {
            using (var play = new Play("RegularGame", "play.txt"))
            {
                // The second Start, half a second after the first, lands while the reels are
                // turning.
                play.Do("click StartButton", "wait 0.5", "click StartButton");
                // The test waits for the round's last id as well as the second CanPlay, so the
                // credit is read only after the server has finished the round.
                play.Until(() => Count(play, CanPlay) == 2 && Requests(play).EndsWith("16 18 19"));
                // The outcome is a loss, so the credit is 5000 minus the total bet of 2.
                Assert.Equal("4998", play.Text("CreditLabel"));
                Assert.Equal(4998, play.Server.Credit);
                play.Do("wait 0.5", "click StartButton");
                play.Until(() => play.Said(ShowWin));
                // The second spin takes 2 more, leaving 4996. The server has not yet added the
                // shown win of 8 at this point.
                Assert.Equal(4996, play.Server.Credit);
                Assert.Equal("4996", play.Text("CreditLabel"));
                Assert.Equal("8", play.Text("WinLabel"));
                Assert.Equal("COLLECT", play.Text("CollectButtonText"));
                Assert.Contains("reels row 1: 3 3 3 1 2", play.Screen());
                Assert.Equal("Line 1 Win 8", play.Text("Text"));
                Assert.True(play.Said("ExternalCall UpdateWinCounter 8"));
            }
        }

        // The server refuses a spin the client thought affordable (credit taken elsewhere): reels stop, credit refreshed.
        [Fact]
        public void ServerRefusesBet()
        {
            using (var play = new Play("RegularGame", "play.txt"))
            {
                // This post leaves the server at 1 credit while the client still shows 5000. The
                // client lets the spin go, and only the server refuses it.
                var credit = new System.Net.Http.StringContent("{\"Amount\":4999,\"CreditUpdateType\":2}");
                new System.Net.Http.HttpClient().PostAsync(Player.Scenes.CreditServiceUrl + "mobileapi/mobcredit", credit).Wait();
                play.Do("click StartButton");
                play.Until(() => play.Said("OnAllReelsStopped") && play.Text("CreditLabel") == "1");
                Assert.Equal(1, play.Server.Credit);
                // The spin request 16 is followed directly by 14 rather than by the round's 18 and
                // 19.
                Assert.Contains("16 14", Requests(play));
                Assert.True(play.Said(CanPlay));
            }
        }

        [Fact]
        public void CollectWinAndSkipCount()
        {
            using (var play = new Play("RegularGame", "play_win.txt"))
            {
                // The second click lands during the spin, and play_win.txt makes this round a win.
                play.Do("click StartButton", "click StartButton");
                play.Until(() => play.Said(ShowWin));
                // Start now collects the win. After 0.3 s the count is part way through, so the
                // credit lies between 4998 + 1 and 4998 + 7.
                play.Do("click StartButton", "wait 0.3");
                Assert.InRange(long.Parse(play.Text("CreditLabel")), 4999, 5005);
                Assert.Equal(5006, long.Parse(play.Text("CreditLabel")) + long.Parse(play.Text("WinLabel")));   // the win counts away as the credit counts it in
                play.Until(() => Count(play, CanPlay) == 2);
                Assert.Equal("5006", play.Text("CreditLabel"));
                Assert.Equal("0", play.Text("WinLabel"));
                Assert.Equal(5006, play.Server.Credit);
                // A new spin can only start once the button reads START again.
                play.Until(() => play.Text("StartButtonText") == "START");
                play.Do("click StartButton", "click StartButton");
                play.Until(() => Count(play, ShowWin) == 2);
                // Start begins the collect count and Space skips the rest of it.
                play.Do("click StartButton", "key Space");
                play.Until(() => Count(play, CanPlay) == 3 && Requests(play).EndsWith("16 18 19 16 18 19"));
                // The second round adds 8 again on a bet of 2: 5006 − 2 + 8 = 5012.
                Assert.Equal("5012", play.Text("CreditLabel"));
                Assert.Equal(5012, play.Server.Credit);
                Assert.Equal("0", play.Text("WinLabel"));
            }
        }

        [Fact]
        public void ChangeBet()
        {
            using (var play = new Play("RegularGame", "play.txt"))
            {
                // Bet changes leave the lines at 1, so the total always equals the bet.
                play.Do("click BetButton");
                Labels(play, "5000", "4", "1", "4");
                play.Do("key B");
                Labels(play, "5000", "10", "1", "10");
                play.Do("click BetButton", "click BetButton", "click BetButton", "click BetButton");
                Labels(play, "5000", "4", "1", "4");
                play.Do("click StartButton", "click StartButton");
                // A spin at bet 4 takes 4: 5000 − 4 = 4996.
                play.Until(() => play.Text("CreditLabel") == "4996");
                Assert.Equal(4996, play.Server.Credit);
            }
        }

        // A total bet above the credit greys Start out until the bet fits again.
        [Fact]
        public void BetAboveCreditGreysStart()
        {
            using (var play = new Play("RegularGame", "play_auto.txt"))
            {
                // With this outcome file's credit, the first Bet click pushes the total past the
                // credit. Start then shows only its transparent "start" text, and its normal label
                // is absent.
                play.Do("click BetButton");
                Assert.Equal("start", play.Text("StartTransparentText"));
                Assert.Null(play.Text("StartButtonText"));
                // The next Bet click brings back a bet that the credit covers.
                play.Do("click BetButton");
                Assert.Equal("START", play.Text("StartButtonText"));
            }
        }

        [Fact]
        public void ChangeLines()
        {
            using (var play = new Play("RegularGame", "play.txt"))
            {
                // Lines step 1, 3, 5, 7 through the click and the L and V keys. C drops back to 1
                // and D jumps to 10, and each total is 2 × lines.
                play.Do("click LineButton");
                Labels(play, "5000", "2", "3", "6");
                play.Do("key L");
                Labels(play, "5000", "2", "5", "10");
                play.Do("key V");
                Labels(play, "5000", "2", "7", "14");
                play.Do("key C");
                Labels(play, "5000", "2", "1", "2");
                play.Do("key D");
                Labels(play, "5000", "2", "10", "20");
                play.Do("click StartButton", "click StartButton");
                // A spin on 10 lines at bet 2 takes 20: 5000 − 20 = 4980.
                play.Until(() => play.Text("CreditLabel") == "4980");
                Assert.Equal(4980, play.Server.Credit);
            }
        }

        [Fact]
        public void MaxBet()
        {
            using (var play = new Play("RegularGame", "play.txt"))
            {
                play.Do("click MaxBetButton");
                // Max bet sets both values to their highest, 50 × 10 = 500.
                Labels(play, "5000", "50", "10", "500");
                // A Bet click past the top bet of 50 wraps round to 2, and C sets the lines back
                // to 1.
                play.Do("click BetButton", "key C");
                Labels(play, "5000", "2", "1", "2");
                play.Do("key M");
                Labels(play, "5000", "50", "10", "500");
            }
        }

        [Fact]
        public void ChangeDenomination()
        {
            using (var play = new Play("RegularGame", "play.txt"))
            {
                // The ratio label is hidden while the first denomination is selected.
                Assert.Null(play.Text("RatioLabel"));
                play.Do("click BetButton", "click DenominationButton");
                Assert.Equal("C0.005USD", play.Text("RatioLabel"));
                play.Do("click DenominationButton");
                Assert.Equal("C0.01USD", play.Text("RatioLabel"));
                Labels(play, "5000", "2", "1", "2");   // back to the server's first bet
                play.Do("click StartButton", "click StartButton");
                play.Until(() => play.Server.Credit == 4998 && play.Text("CreditLabel") == "4998");
            }
            // a first denomination below 100 shows the credit in its coins
            using (var play = new Play("RegularGame", "play_denomination.txt"))
            {
                Assert.Equal("500", play.Text("CreditLabel"));
            }
        }

        // The toggle takes taps until the first state change disables it: a tap while the game loads, once its start
        // values are set (the last start-up request sent), shows the money; the toggle, left on, switches back to credits.
        [Fact]
        public void CreditMoneySwitchWhileLoading()
        {
            using (var play = new Play("RegularGame", "play.txt", 0))
            {
                // The wrapper keeps passing every line to the previous delegate, so Play.Output
                // still fills. The wrapper stays installed until Play.Dispose restores the output
                // saved at construction.
                var output = EngineHost.Output;
                EngineHost.Output = line =>
                {
                    output(line);
                    if (line == "5. Send current game id") EngineHost.Post(() => GameObject.Find("CreditButton").SendMessage("OnClick"));
                };
                // Scene 0 starts at the first scene, so the constructor has not waited for
                // CanPlay. The test sends the online message and presses Play itself.
                play.Do("send Communication JesteOnline x", "click PlayButton");
                play.Until(() => play.Said(CanPlay));
                // The money view at C0.01 shows 5000 credits as 50.00 and a bet of 2 as 0.02.
                Labels(play, "50.00", "0.02", "1", "0.02");
                play.Do("click CreditButton");
                Labels(play, "5000", "2", "1", "2");
            }
        }

        [Fact]
        public void AutoPlay()
        {
            using (var play = new Play("RegularGame", "play.txt"))
            {
                play.Do("click ExitButton", "click AutoButton");   // the quit dialog disables Auto
                // StopText is still absent, so Auto did not start.
                Assert.Null(play.Text("StopText"));
                play.Do("click ExitNoButton", "click AutoButton");
                Assert.Equal("STOP", play.Text("StopText"));
                Assert.Null(play.Text("AutoText"));
                // The Auto click made 2.5 s into auto play switches it off, but the game still
                // reaches a third CanPlay.
                play.Do("wait 2.5", "click AutoButton");
                Assert.Equal("AUTO", play.Text("AutoText"));
                play.Until(() => Count(play, CanPlay) == 3);
                play.Do("wait 2");
                // Only one 16 follows the start-up ids 15 and 14, so exactly one spin round was
                // played. The two idle seconds added nothing after the final 1F.
                Assert.EndsWith("15 14 1F 16 18 19 1F", Requests(play));
            }
        }

        [Fact]
        public void AutoPlayStopsWhenCreditRunsOut()
        {
            using (var play = new Play("RegularGame", "play_auto.txt"))
            {
                play.Do("click AutoButton");
                // The full state name is used here because Count(CanPlay) would also match plain
                // CanPlay lines.
                play.Until(() => play.Said("Game state: </color>CanPlayWithCreditInsufficientForTotalBet"));
                play.Do("wait 2");
                Assert.EndsWith("15 14 1F 16 18 19 1F", Requests(play));
                // Auto play ran the credit down to 0, and the AUTO label shows the mode has
                // switched itself off.
                Assert.Equal("0", play.Text("CreditLabel"));
                Assert.Equal("AUTO", play.Text("AutoText"));
            }
        }
    }
}
