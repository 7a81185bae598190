/*
 * Drives the first scene and the mobile features through Play with the mobile.txt server script. A
 * third argument of 0 starts a test at the first scene, where PlayButton must be tapped. "send
 * Communication" commands deliver the platform's messages to the game, and output lines starting
 * with "android: " are the game's calls out to the platform. Checks rest on the tappable list,
 * label texts, the server's credit and its request log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Slot.Tests.Jobs
{
    // The first scene and the mobile side: InitMobile, the shops, coins through the credit service, exit, the reminder.
    [Collection("Engine")]
    public class MobileTests
    {
        /// <summary>
        /// Gives "" rather than null when no tappable line is shown, so Contains and DoesNotContain
        /// still work.
        /// </summary>
        static string Taps(Play play) { return play.Screen().FirstOrDefault(l => l.StartsWith("tappable: ")) ?? ""; }

        [Fact]
        public void InitializeThenPlayLoadsTheGame()
        {
            using (var play = new Play("RegularGame", "mobile.txt", 0))
            {
                // The first scene asks the platform about the connection as soon as it starts.
                Assert.True(play.Said("android: ProveriNet"));
                play.Do("send Communication NijeOnline x");
                Assert.Equal("No internet connection", play.Text("NoInternet"));
                play.Do("click PlayButton");    // not registered yet: stays
                Assert.Contains("PlayButton", Taps(play));
                play.Do("send Communication JesteOnline x", "click PlayButton");
                play.Until(() => play.Said("Game state: </color>CanPlay"));
                play.Until(() => play.Text("CreditLabel") == "10000");
                // The server log must show request 10 answered with 40.
                Assert.Contains(play.ServerLog, l => l.Contains(" 10 -> 40"));
            }
        }

        [Fact]
        public void ShopOffersFreeCoinsAndOnlyTheStoreCompletesAPurchase()
        {
            using (var play = new Play("RegularGame", "mobile.txt", 0))
            {
                play.Do("send Communication JesteOnline x", "click PlayButton");
                play.Until(() => play.Said("Game state: </color>CanPlay"));
                play.Do("wait 1", "click ShopButton");
                // Opening the shop asks the platform whether a video ad is available.
                Assert.True(play.Said("android: ProveriVideoReklame"));
                Assert.Contains("BuyBtnFree1", Taps(play));
                Assert.DoesNotContain("BuyBtnPaid", Taps(play));   // ArrangeDialog hides the paid packs
                play.Do("click xButton");
                Assert.DoesNotContain("xButton", Taps(play));

                // the store's answer, as only a test may give it: 300 coins, then the game restarts through the first scene
                EngineHost.Post(() => Communication.kom.BoughtCoins("inapp4"));
                // 10300 is the starting 10000 plus the 300 bought coins; the wait also requires
                // the first scene's PlayButton to be back.
                play.Until(() => play.Server.Credit == 10300 && Taps(play).Contains("PlayButton"));
                play.Do("send Communication JesteOnline x");   // online again: straight back into the game
                play.Until(() => play.Text("CreditLabel") == "10300");
            }
            // the pre-shop: Start with a credit short of the total bet (2 after a lost spin of 2) opens the shop, no spin
            using (var play = new Play("RegularGame", "play_auto.txt"))
            {
                play.Do("click StartButton", "click StartButton");
                // Two CanPlay lines: one after start-up and one after the lost spin.
                play.Until(() => play.Output.Count(l => l.Contains("Game state: </color>CanPlay")) == 2);
                play.Do("wait 0.5", "click StartButton");
                Assert.Contains("BuyBtnFree1", Taps(play));
                // A single request 16 in the log shows that the second Start sent no spin.
                Assert.Single(play.ServerLog, l => l.Contains(" 16 -> "));
            }
        }

        [Fact]
        public void VideoAdRewardIsPaidInThroughTheCreditService()
        {
            using (var play = new Play("RegularGame", "mobile.txt"))
            {
                play.Do("click ShopButton", "click BuyBtnFree1");
                // With no ad reported yet, the free button only says that none is available.
                Assert.True(play.Said("NEMA VIDEO OGLASA"));     // no ad available yet
                // ProverioVideoReklame with "ima" marks an ad as available, so the same button now
                // starts it.
                play.Do("send Communication ProverioVideoReklame ima", "click BuyBtnFree1", "wait 0.2");
                Assert.True(play.Said("android: VideoReklame"));
                Assert.NotNull(GameObject.Find("VideoAdBackground"));
                Assert.DoesNotContain("BuyBtnFree1", Taps(play));   // the shop closed for the ad
                play.Do("send Communication VideoAdWatched x");
                play.Until(() => play.Text("CreditLabel") == "10100");
                Assert.Null(GameObject.Find("VideoAdBackground"));
                var log = play.ServerLog.ToList();
                // Finds the pay-in of the 100 ad coins; the 14 -> 43 exchange must come after it
                // in the log.
                var payIn = log.FindIndex(l => l.Contains("\"Amount\":100,\"CreditUpdateType\":1"));
                Assert.True(payIn >= 0);
                Assert.Contains(log.Skip(payIn), l => l.Contains(" 14 -> 43"));
            }
        }

        [Fact]
        public void FollowOnFacebookPaysFiftyCoinsOnce()
        {
            using (var play = new Play("RegularGame", "mobile.txt"))
            {
                play.Do("click ShopButton");
                Assert.DoesNotContain("BuyBtnFree2_0", Taps(play));  // the app is not installed
                // InstaliranFace with "ima" and the end of the check make the follow button
                // appear.
                play.Do("send Communication InstaliranFace ima", "send Communication KrajProvereInstaliranih x", "click BuyBtnFree2_0");
                Assert.True(play.Said("android: FacebookLike"));
                play.Do("pause", "resume");   // back without a like: nothing
                play.Do("send Communication FacebookLiked x", "pause", "resume");
                play.Until(() => play.Text("CreditLabel") == "10050");
                // Exactly one credit line in the server log: the second pause and resume did not
                // pay again.
                Assert.Single(play.ServerLog, l => l.StartsWith("credit "));
                play.Do("click ShopButton");
                // Once paid, the follow offer is no longer shown in the shop.
                Assert.DoesNotContain("BuyBtnFree2_0", Taps(play));
            }
        }

        [Fact]
        public void ExitAsksThenReturnsToTheFirstScene()
        {
            using (var play = new Play("RegularGame", "mobile.txt"))
            {
                play.Do("key Escape");
                Assert.Contains("ExitNoButton", Taps(play));
                play.Do("click ExitNoButton", "wait 0.5", "click StartButton");   // cancelled: the game goes on
                play.Do("wait 0.3", "click ExitButton");   // Exit is off while the reels spin
                // The tap during the spin opened no exit question.
                Assert.DoesNotContain("ExitNoButton", Taps(play));
                // The wait needs the third CanPlay and a credit of 9999, the starting 10000 less
                // the one-credit bet.
                play.Until(() => play.Output.Count(l => l.Contains("Game state: </color>CanPlay")) == 3 && play.Text("CreditLabel") == "9999");
                play.Do("click ExitButton", "click ExitYesButton");
                play.Until(() => Taps(play).Contains("PlayButton"));
                // Confirming the exit disconnects from the server before the first scene comes
                // back.
                Assert.True(play.Said("Disconnect"));
                play.Do("send Communication JesteOnline x", "click PlayButton");
                play.Until(() => play.Text("CreditLabel") == "9999");
            }
        }

        [Fact]
        public void FirstSceneShopAndSettings()
        {
            using (var play = new Play("RegularGame", "mobile.txt", 0))
            {
                play.Do("send Communication JesteOnline x");
                Assert.Equal("50.00", play.Text("BonusAmountText"));   // the daily reward, collectable on the first visit
                var creditService = MobileSettings._MobileConnectionData.CreditServiceUrl;
                MobileSettings._MobileConnectionData.CreditServiceUrl = "http://127.0.0.1:1/";   // unreachable for a moment
                play.Do("click CollectActiveButton");
                // The failed credit update still starts the bonus countdown, which is why the
                // collect button is gone afterwards.
                play.Until(() => play.Said("Credit update failed") && play.Text("timeOfTheBonus") == "03:59:59");   // and counting
                MobileSettings._MobileConnectionData.CreditServiceUrl = creditService;
                Assert.DoesNotContain("CollectActiveButton", Taps(play));
                play.Do("click ShopButton", "send Communication ProverioVideoReklame ima");
                Assert.DoesNotContain("BuyBtnPaid", Taps(play));
                play.Do("click BuyBtnFree1", "wait 0.2");
                Assert.True(play.Said("android: VideoReklame"));
                Assert.DoesNotContain("BuyBtnFree1", Taps(play));   // the shop closed for the ad
                play.Do("send Communication VideoAdWatched x");
                play.Until(() => play.Server.Credit == 15100);   // the reward goes with the ad's coins

                play.Do("click SettingsButton");
                Assert.Equal("Version: 1.0", play.Text("Version"));
                // The support ID shown is the UserGuid stored in PlayerPrefs.
                Assert.Equal("Support ID : " + PlayerPrefs.GetString("UserGuid"), play.Text("SupportId"));
                play.Do("click RateButton");
                Assert.True(play.Said("android: Rate"));
                play.Do("click xButton");
                // Closing the settings removes their buttons from the tappable list.
                Assert.DoesNotContain("RateButton", Taps(play));
                play.Do("click PlayButton");
                play.Until(() => play.Text("CreditLabel") == "15100");
            }
        }

        [Fact]
        public void ReminderIsScheduledOnPauseOnlyWhenNotificationsAreOn()
        {
            using (var play = new Play("RegularGame", "mobile.txt", 0))
            {
                play.Do("pause");
                // Notifications are off at first, so pausing schedules no reminder.
                Assert.False(play.Said("android: ZakaziNotifikaciju"));
                // The slider turns notifications on; the half-second wait comes before the second
                // pause.
                play.Do("click SettingsButton", "click SliderNotifications", "wait 0.5", "pause");
                Assert.True(InitMobile.notificationOn);
                var line = play.Output.Last(l => l.StartsWith("android: ZakaziNotifikaciju"));
                // The third space-separated field of the last scheduling call is the delay in
                // seconds; the range allows up to two seconds less than four hours.
                Assert.InRange(int.Parse(line.Split(' ')[2]), 4 * 3600 - 2, 4 * 3600);   // the default: four hours
                play.Do("resume");
                // Resuming asks the platform to delete all scheduled notifications.
                Assert.True(play.Said("android: BrisiSveNotifikacije"));
            }
        }
    }
}
