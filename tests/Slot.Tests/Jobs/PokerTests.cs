using System.Linq;
using Xunit;

namespace Slot.Tests.Jobs
{
    [Collection("Engine")]
    public class PokerTests
    {
        [Fact]
        public void DealHoldDrawToCredit()
        {
            using (var play = new Play("Poker", "poker.txt"))
            {
                play.Do("click StartButton");
                // After the deal, card 2 comes back already held, and the bet of 1 leaves 999.
                play.Until(() => play.Screen().Contains("Card2: cardLists[1].cardTextures[1] (held)"));
                Assert.Equal("999", play.Text("CreditLabel"));
                Assert.Equal(999, play.Server.Credit);
                play.Do("wait 0.5", "click Card3");
                Assert.Contains("Card3: cardLists[2].cardTextures[5] (held)", play.Screen());
                play.Do("click StartButton");
                play.Until(() => play.Text("WinLabel") == "60");
                // Cards 0, 1 and 2 are held; 255 fills the places of the cards not held.
                Assert.True(play.Said("Cards to hold 0 1 2 255 255"));
                Assert.Contains("Card3: cardLists[2].cardTextures[1]", play.Screen());
                Assert.Equal("win type 2", play.Text("PokerWin2"));
                play.Do("click ToCreditButton");
                // 999 + 60 = 1059.
                play.Until(() => play.Text("CreditLabel") == "1059");
                Assert.Equal(1059, play.Server.Credit);
                Assert.Equal(2, play.ServerLog.Count(l => l.Contains(" 19 -> ")));   // one GameEnd for the first hand, one for the draw
            }
        }

        // Start in the first hand's win gives the win up and draws; Start after a lost draw ends the game and deals again.
        [Fact]
        public void StartInWinAndLostHands()
        {
            using (var play = new Play("Poker", "poker_start.txt"))
            {
                play.Do("click StartButton");
                // The first hand already pays 10.
                play.Until(() => play.Text("WinLabel") == "10");
                Assert.Equal("win type 1", play.Text("PokerWin1"));
                play.Do("wait 0.5", "click StartButton");
                // Start in the first hand's win gives it up and draws, and this draw loses.
                play.Until(() => play.Said("Game state: </color>SecondHandNoWin"));
                Assert.Null(play.Text("PokerWin1"));
                Assert.Equal("0", play.Text("WinLabel"));
                play.Do("wait 0.5", "click StartButton");   // Start is enabled 0.3 s after the state
                // Two bets of 1 leave 998. The new deal's win of 10 is not collected.
                play.Until(() => play.Text("WinLabel") == "10" && play.Text("CreditLabel") == "998");
                Assert.Equal(998, play.Server.Credit);
            }
        }

        // The player left before the draw; the hand comes back with its held cards and the next Start draws it.
        [Fact]
        public void RecallResumesAPokerHandBeforeTheDraw()
        {
            using (var play = new Play("Poker", "poker_recall.txt", 0))
            {
                play.Do("send Communication JesteOnline x", "click PlayButton");
                // The recalled hand comes back waiting for holds, not dealing again.
                play.Until(() => play.Said("Game state: </color>WaitingForHolds"));
                Assert.Contains("Card2: cardLists[1].cardTextures[1] (held)", play.Screen());
                play.Do("wait 0.5", "click StartButton");
                play.Until(() => play.Text("WinLabel") == "60");
                Assert.Contains("Card3: cardLists[2].cardTextures[1]", play.Screen());
                play.Do("click ToCreditButton");
                // 1000 + 60 = 1060.
                play.Until(() => play.Text("CreditLabel") == "1060");
                Assert.Equal(1060, play.Server.Credit);   // the draw took no bet
            }
        }
    }
}
