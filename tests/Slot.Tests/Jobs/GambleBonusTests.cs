using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Slot.Tests.Jobs
{
    // Gamble (red/black), scatter pick, free spins, jackpots and the recall of an open gamble, as a person plays them.
    [Collection("Engine")]
    public class GambleBonusTests
    {
        // A spin stopped early by a second tap (quick stop), up to the state the result leads to.
        static void Spin(Play play, string state)
        {
            // Output is cleared so Said matches only this spin's state line, not one from an
            // earlier spin.
            play.Output.Clear();
            play.Do("click StartButton", "click StartButton");
            play.Until(() => play.Said("Game state: </color>" + state));
        }

        [Fact]
        public void RedBlackWonThenCollected()
        {
            using (var play = new Play("RegularGame", "gamble.txt"))
            {
                Spin(play, "ShowRegularWin");
                play.Do("click DoubleUpButton");
                // The gamble opens with the 40 won and 5 attempts.
                play.Until(() => play.Text("RedBlackWinLabel") == "40" && play.Text("GambleAttemptsLabel") == "5");
                play.Until(() => play.Text("CurrentCard").StartsWith("CardsBack"));   // face down, flickering
                Assert.Contains("tappable: RedButton BlackButton CollectButton ContinueButton", play.Screen());
                play.Do("click RedButton");
                play.Until(() => play.Text("CurrentCard").StartsWith("CardTextures"));
                // the next round gambles the doubled win; Collect waits until its card is dealt (4 attempts left)
                play.Until(() => play.Text("DoubleUpWinLabel") == "80" && play.Text("GambleAttemptsLabel") == "4");
                play.Do("click CollectButton");
                play.Until(() => play.Text("CreditLabel") == "10079");
                Assert.Equal(10079, play.Server.Credit);                    // 10000 - 1 + 80: the staked 80 comes back
            }
        }

        [Fact]
        public void ScatterPickShowsTheServersMultiplier()
        {
            using (var play = new Play("RegularGame", "gamble_scatter.txt"))
            {
                Spin(play, "ShowWinWithScatter");
                // The screen offers three picks. \S+ accepts any pick name, unlike the \w+ used in
                // FeatureTests.
                play.Until(() => Regex.Matches(string.Join("\n", play.Screen()), @"\(pick (\S+)\)").Count == 3);
                var name = Regex.Match(string.Join("\n", play.Screen()), @"\(pick (\S+)\)").Groups[1].Value;   // names differ per run
                play.Do("click " + name);
                play.Until(() => play.Text(name + "/ScatterText") == "x20");   // 20 won on a total bet of 1
                Assert.Equal("20", play.Text("WinLabel"));
                // After the pick, the two others are revealed with their own multipliers.
                Assert.Equal(2, play.Screen().Count(l => l.Contains("/ScatterText: x") && !l.StartsWith(name)));
                // The server's 1E reply must be logged before StartButton collects the win.
                play.Until(() => play.ServerLog.Any(l => l.Contains(" 1E -> 01")));
                play.Do("click StartButton");
                // 10000 - 1 stake + 20 won = 10019.
                play.Until(() => play.Text("CreditLabel") == "10019");
                Assert.Equal(10019, play.Server.Credit);
            }
        }

        [Fact]
        public void FreeSpinsPayTheirTotal()
        {
            using (var play = new Play("RegularGame", "gamble_bonus.txt"))
            {
                Spin(play, "ShowBonus");
                // Two free spins. The bonus label counts 2, then 1, then disappears when the bonus
                // ends.
                play.Until(() => play.Text("FreeSpinsWon") == "2");
                play.Until(() => play.Text("StartButtonText") == "START" && play.Text("BonusLabel") == "2");
                Spin(play, "ShowWinInBonus");
                play.Until(() => play.Text("StartButtonText") == "START" && play.Text("BonusLabel") == "1");
                Spin(play, "BonusFinishedWithWin");
                play.Until(() => play.Said("Game state: </color>ShowRegularWin"));
                Assert.Equal("30", play.Text("WinLabel"));
                Assert.Null(play.Text("BonusLabel"));
                play.Until(() => play.ServerLog.Any(l => l.Contains(" 1D -> 4C")));
                play.Do("click StartButton");
                // 10000 - 1 stake + 30 from the free spins = 10029; the free spins themselves take
                // no stake.
                play.Until(() => play.Text("CreditLabel") == "10029");
            }
        }

        [Fact]
        public void JackpotValuesAndWin()
        {
            using (var play = new Play("RegularGame", "gamble_jackpot.txt"))
            {
                // the ticker counts up to each jackpot's value in turn (250.00, 50.00, 10.00), switching as it gets there
                play.Until(() => double.Parse(play.Text("JackpotLabel"), CultureInfo.InvariantCulture) > 240);
                Spin(play, "PlayingRegularGame");
                play.Until(() => play.Text("JackpotWinValue") == "50.00");
                play.Until(() => play.Text("CreditLabel") == "14999");
                Assert.Equal(14999, play.Server.Credit);
                Assert.False(play.Said("Exception"));   // the jackpot odometers had their values
            }
            // every jackpot at zero: each type is asked for once, not again and again
            using (var play = new Play("RegularGame", "jackpot_zero.txt"))
            {
                play.Do("wait 2");
                // Over 2 s, at least one 1C request per jackpot (three types), and far fewer than
                // a request every frame would give.
                Assert.InRange(play.ServerLog.Count(l => l.Contains(" 1C -> 4A")), 3, 9);
            }
        }

        [Fact]
        public void RecallResumesAnOpenRedBlackRound()
        {
            using (var play = new Play("RegularGame", "gamble_recall.txt", 0))
            {
                play.Do("send Communication JesteOnline x", "click PlayButton");
                play.Until(() => play.Text("RedBlackWinLabel") == "40");
                Assert.Contains("reels row 1: 3 3 3 1 2", play.Screen());
                Assert.Contains("tappable: RedButton BlackButton CollectButton ContinueButton", play.Screen());
                // The recall goes straight into the open gamble and never passes through CanPlay.
                Assert.False(play.Said("Game state: </color>CanPlay"));
                play.Do("click ContinueButton");
                play.Until(() => play.Said(" Gamble attempts: "));   // the round's reply reached the game
                Assert.Equal(10000, play.Server.Credit);   // the open round's 80 is gambled on, not taken from the credit again
                play.Do("click RedButton");
                play.Until(() => play.Said("Game state: </color>CanPlay"));
                // The credit stays 10000 and the game is back in CanPlay: nothing from the gambled
                // 80 was paid out.
                Assert.Equal("10000", play.Text("CreditLabel"));
                Assert.Equal(10000, play.Server.Credit);
            }
            // the player left before picking a scatter win: the game comes back to the pick
            using (var play = new Play("RegularGame", "gamble_recall_scatter.txt", 0))
            {
                play.Do("send Communication JesteOnline x", "click PlayButton", "wait 3");
                // The recall restores the scatter pick and does not pass through CanPlay first.
                Assert.True(play.Said("Game state: </color>ShowWinWithScatter"));
                Assert.False(play.Said("Game state: </color>CanPlay"));
                var name = Regex.Match(string.Join("\n", play.Screen()), @"\(pick (\S+)\)").Groups[1].Value;
                play.Do("click " + name);
                play.Until(() => play.Text(name + "/ScatterText") == "x20");
                play.Do("wait 1", "click StartButton");
                // 10000 + 20 won = 10020; no stake is taken again when the game is recalled.
                play.Until(() => play.Text("CreditLabel") == "10020");
                Assert.Equal(10020, play.Server.Credit);
            }
        }
    }
}
