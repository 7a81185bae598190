/*
 * Plays each game's special feature through Play, a scripted player that clicks, waits and reads
 * the screen, with a server answering from a feature file. Picks reads the pickable symbols from
 * the screen text. DoUntilState runs commands and then waits for a given game state in the output
 * written after them. Each test asserts on label texts, reel rows, found GameObjects and the
 * server's log or credit, waiting with Until where the engine needs frames to get there.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Slot.Tests.Jobs
{
    // Each game's own feature, as a person plays it.
    [Collection("Engine")]
    public class FeatureTests
    {
        // The symbols the screen offers to pick ("12(pick Symbol1_4)").
        internal static string[] Picks(Play play)
        {
            // Collects the names from every screen line, in screen order, and gives an empty array
            // when nothing is offered.
            return play.Screen().SelectMany(l => Regex.Matches(l, @"\(pick (\w+)\)").Select(m => m.Groups[1].Value)).ToArray();
        }

        // Runs the commands, then frames until the game enters the state.
        internal static void DoUntilState(Play play, string state, params string[] commands)
        {
            int seen;
            // The output count is taken under the same lock before the commands run, so only
            // states reported after them count. A state entered earlier cannot end the wait.
            lock (play.Output) seen = play.Output.Count;
            play.Do(commands);
            play.Until(() => { lock (play.Output) return play.Output.Skip(seen).Any(l => l.EndsWith("Game state: </color>" + state)); });
        }

        [Fact]
        public void WildWestPick()
        {
            using (var play = new Play("WildWest", "feature_wildwest.txt"))
            {
                play.Do("click StartButton", "wait 0.5", "click StartButton");
                // The pick screen is ready once three symbols are offered; each later check names
                // them by their index in this list.
                play.Until(() => Picks(play).Length == 3);
                var picks = Picks(play);
                play.Do("click " + picks[0], "click " + picks[1]);
                // The two clicked symbols show their own values, and the third is revealed without
                // a click.
                Assert.Equal("5", play.Text(picks[0] + "/ScatterText"));
                Assert.Equal("10", play.Text(picks[1] + "/ScatterText"));
                play.Until(() => play.Text(picks[2] + "/ScatterText") == "7");
                // The bonus of 15 is the sum of the two picked values, 5 and 10.
                play.Until(() => play.Text("BonusLabel") == "15");
            }
        }

        [Fact]
        public void AlpinistBarrels()
        {
            using (var play = new Play("Alpinist", "feature_alpinist.txt"))
            {
                play.Do("click StartButton", "wait 0.5", "click StartButton");
                play.Until(() => Picks(play).Length == 5);
                var picks = Picks(play);
                // The first offered barrel is among the symbols on the third reel row.
                Assert.Contains("(pick " + picks[0] + ")", play.Text("reels row 3"));
                play.Do("click " + picks[0], "click " + picks[3]);
                Assert.Equal("*3", play.Text(picks[0] + "/ScatterText"));
                Assert.Equal("*5", play.Text(picks[3] + "/ScatterText"));
                play.Until(() => play.Text(picks[4] + "/ScatterText") == "*10");
                // The barrels not picked, 1 and 2, show their values too.
                Assert.Equal(new[] { "*2", "*4" }, new[] { 1, 2 }.Select(i => play.Text(picks[i] + "/ScatterText")));
                play.Until(() => play.Text("CollectButtonText") == "COLLECT");
                Assert.Equal("20", play.Text("WinLabel"));
            }
        }

        // Free games 5 and 4: the helicopter fills reel 2, then reel 3; reel 2 stays held; the bonus ends on the last result.
        [Fact]
        public void AlpinistHelicopter()
        {
            using (var play = new Play("Alpinist", "feature_helicopter.txt"))
            {
                // The first state wait covers the spin that starts the free games; each later one
                // covers one free game.
                DoUntilState(play, "CanPlay", "click StartButton", "wait 0.5", "click StartButton");
                DoUntilState(play, "CanPlay", "wait 0.5", "click StartButton", "wait 0.5", "click StartButton");
                Assert.Equal("1 10 3 4 5", play.Text("reels row 1"));
                Assert.Equal("2 10 4 5 6", play.Text("reels row 3"));
                DoUntilState(play, "CanPlay", "wait 0.5", "click StartButton", "wait 0.5", "click StartButton");
                Assert.Equal("7 10 10 9 1", play.Text("reels row 1"));
                Assert.Equal("BonusLabel: 3", play.Screen().First(l => l.StartsWith("BonusLabel")));
                DoUntilState(play, "CanPlay", "wait 0.5", "click StartButton", "wait 0.5", "click StartButton");
                Assert.Equal("4 5 6 7 8", play.Text("reels row 1"));   // after the bonus the reels show the last result
            }
        }

        [Fact]
        public void RingsMagicSpread()
        {
            using (var play = new Play("RingsMagic", "feature_rings.txt"))
            {
                DoUntilState(play, "CanPlay", "click StartButton", "wait 0.5", "click StartButton");
                // The spread starts in ShowSpreadWin; the second row's values change over frames,
                // so the test waits for them and only then checks rows 1 and 3.
                DoUntilState(play, "ShowSpreadWin", "wait 0.5", "click StartButton", "wait 0.5", "click StartButton");
                play.Until(() => play.Text("reels row 2") == "5 7 5 9 1");
                Assert.Equal("5 1 5 4 3", play.Text("reels row 1"));
                Assert.Equal("5 3 5 6 7", play.Text("reels row 3"));
                play.Until(() => play.Text("WinLabel") == "30");
            }
        }

        [Fact]
        public void HotStarsPhoenix()
        {
            using (var play = new Play("HotStars", "feature_hotstars.txt"))
            {
                DoUntilState(play, "CanPlay", "click StartButton", "wait 0.5", "click StartButton");
                Assert.Equal("The special symbol stays on the reel", play.Text("Text"));
                Assert.NotNull(GameObject.Find("Phoenix(Clone)"));
                Assert.NotNull(GameObject.Find("Masks[3]"));
                // Only the mask on the phoenix's reel is created; Masks[0] is absent.
                Assert.Null(GameObject.Find("Masks[0]"));
                play.Until(() => play.Said("OnFadeInFinished"));
                lock (play.Output) Assert.Equal(2, play.Output.TakeWhile(l => !l.Contains("OnFadeInFinished")).Count(l => l.EndsWith("Game state: </color>CanPlay")));   // both phoenixes finish one spread
            }
        }

        [Fact]
        public void FruitsAndStarsPegasus()
        {
            using (var play = new Play("FruitsAndStars", "feature_fruits.txt"))
            {
                DoUntilState(play, "CanPlay", "click StartButton", "wait 0.5", "click StartButton");
                Assert.Equal("The special symbol stays on the reel", play.Text("Text"));
                Assert.NotNull(GameObject.Find("FruitsPegasus(Clone)"));
                Assert.Equal("5", play.Text("BonusLabel"));
            }
        }

        [Fact]
        public void MagicJockerMultiplier()
        {
            using (var play = new Play("MagicJocker", "feature_jocker.txt"))
            {
                play.Do("click StartButton", "wait 0.5", "click StartButton");
                // The multiplier object appears while the win is shown and is gone once the game
                // is back in CanPlay.
                play.Until(() => GameObject.Find("Multiplier(Clone)") != null);
                Assert.Equal("30", play.Text("WinLabel"));
                DoUntilState(play, "CanPlay");
                Assert.Null(GameObject.Find("Multiplier(Clone)"));
                // The server's credit is read after the win is paid in, so the test waits for it
                // to reach 1029.
                play.Until(() => play.Server.Credit == 1029);
                Assert.Empty(Picks(play));   // the joker takes the scatter: no pick
            }
        }

        [Fact]
        public void Tripple7HotCoins()
        {
            using (var play = new Play("Tripple7Hot", "feature_777.txt"))
            {
                // The material is fetched once and read again later, so the checks follow how its
                // texture changes over the game.
                var coins = GameObject.Find("Tripple7Coins").GetComponent<Renderer>().material;
                DoUntilState(play, "ShowWinWithScatter", "click StartButton", "wait 0.5", "click StartButton");
                // One short wait lets the coins texture switch after the scatter win state is
                // entered.
                play.Do("wait 0.1");
                Assert.Equal("Textures[3]", coins.mainTexture.name);
                DoUntilState(play, "CanPlay");
                play.Do("wait 0.5", "click BetButton");
                Assert.Equal("Textures[0]", coins.mainTexture.name);
                // Two more bet changes bring the bet label to 1 and the coins texture back to
                // Textures[3].
                play.Do("click BetButton", "click BetButton");
                Assert.Equal("1", play.Text("BetLabel"));
                Assert.Equal("Textures[3]", coins.mainTexture.name);
            }
        }

        [Fact]
        public void RollinDicesRoller()
        {
            using (var play = new Play("RollinDices", "feature_dices.txt"))
            {
                DoUntilState(play, "ShowWinWithScatter", "click StartButton", "wait 0.5", "click StartButton");
                // Text gives null while the Win label is absent, so the test first waits for it to
                // appear, then for its count to reach 15.
                play.Until(() => play.Text("Win") != null);
                play.Until(() => play.Text("Win") == "15");
                DoUntilState(play, "ShowRegularWin");
                // In ShowRegularWin the roller's label is gone, and the win is shown on WinLabel
                // instead.
                Assert.Null(play.Text("Win"));
                Assert.Equal("15", play.Text("WinLabel"));
                Assert.Empty(Picks(play));   // the roller takes the scatter: no pick
            }
        }

        [Fact]
        public void PyramidMosaic()
        {
            using (var play = new Play("Pyramid", "feature_pyramid.txt"))
            {
                DoUntilState(play, "CanPlay", "click StartButton", "wait 0.5", "click StartButton");
                // After the spin, rows 1 and 3 print -1 for each of their three cells.
                Assert.Equal("-1 -1 -1", play.Text("reels row 1"));
                Assert.Equal("-1 -1 -1", play.Text("reels row 3"));
            }
        }

        // A scatter win waits for its pick, which shows the win, and is collected; a bonus with a line win goes into the
        // free games without GameEnd (0x19) to the server.
        [Fact]
        public void NevadaHotScatterPickAndBonusWithoutGameEnd()
        {
            using (var play = new Play("NevadaHot", "feature_nevada.txt"))
            {
                play.Do("click StartButton", "wait 0.5", "click StartButton");
                play.Until(() => Picks(play).Length == 3);
                play.Do("click " + Picks(play)[0]);
                // The win label and the server's 01 reply to request 1E must both be seen before
                // Start collects.
                play.Until(() => play.Text("WinLabel") == "10" && play.ServerLog.Any(l => l.Contains(" 1E -> 01")));
                DoUntilState(play, "CanPlay", "click StartButton");
                // The credit label and the server must both show 1009 after the collect.
                play.Until(() => play.Text("CreditLabel") == "1009");
                Assert.Equal(1009, play.Server.Credit);
                DoUntilState(play, "CanPlay", "wait 1", "click StartButton", "wait 0.5", "click StartButton");
                Assert.Equal("5", play.Text("BonusLabel"));
                Assert.Equal("Line 1 Win 40", play.Text("Text"));
                // Exactly one GameEnd request appears in the whole log, and it belongs to the
                // first game.
                Assert.Single(play.ServerLog, l => l.Contains(" 19 -> "));
            }
        }
    }
}
