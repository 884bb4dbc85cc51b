/*
 * Drives the main menu's option pages through clicks and named commands, checking Config before
 * and after saving, the screen and the log. Open sets a device id and a best score of 500, and can
 * start a RankServer with the given device ids as accounts. It then points the web host at this
 * instance's port and opens the requested option page. Dispose stops the server when one was
 * started. Social-service tests take the signed-in user and friends from environment variables,
 * and one test answers on the port itself with an HttpListener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>MainMenuScene's options, with the game server stand-in on a free loopback port.</summary>
    public class OptionTests : SceneTest, IDisposable
    {
        /// <summary>
        /// Screen positions of the close button, a dialog's yes button and a message's OK button.
        /// </summary>
        const string Close = "click 434 45", Yes = "click 170 210", OK = "click 240 210";
        /// <summary>
        /// Each test instance gets its own free port, used both by the server and by the host
        /// mapping.
        /// </summary>
        readonly int port = FreePort();
        RankServer server;
        OptionScript option;

        void Open(int page, bool withServer = true, params string[] accounts)
        {
            Config.MACAddress = "device-1";
            Config.score.scoreArray[0] = 500;
            if (withServer)
            {
                // Each account id gets the nickname "Nick" followed by the id, which the sync test
                // reads back.
                server = new RankServer(port, accounts.ToDictionary(a => a, a => "Nick" + a));
                server.Start();
            }
            Environment.SetEnvironmentVariable("UNITY_WWW_HOSTS", "games.example=127.0.0.1:" + port);
            Play("MainMenuScene");
            option = Find<OptionScript>();
            Do("option " + page, "wait 0.1");
        }

        /// <summary>
        /// OptionTests names IDisposable again, so disposal through the interface reaches this
        /// method. The server is stopped before the base cleans up, and server stays null when Open
        /// ran without one.
        /// </summary>
        public new void Dispose()
        {
            server?.Stop();
            base.Dispose();
        }

        [Fact]
        public void SettingsChangeConfigSaveItAndTellTheNetworkChange()
        {
            Open(0, false);
            // The probe listens on the network channel so the test can count network-change
            // notices.
            Messenger.instance.Listen("network", Named("Option").AddComponent<NetworkProbe>());
            // The clicks set the volume slider near its midpoint, then toggle music, sound
            // effects, full screen and network.
            Do("down 148 130", "up 148 130", "click 255 175", "click 120 175", "click 255 222", "click 255 270", "wait 0.1");
            Config.LoadConfig();
            Assert.InRange(Config.sound.soundVolume, 0.49f, 0.51f);
            Assert.False(Config.sound.isBGM);
            Assert.False(Config.sound.isSE);
            Assert.True(Config.isFullScreen);
            Assert.True(Config.enableNetwork);
            // Exactly one network notice is expected.
            Assert.Equal(1, NetworkProbe.calls);

            // Full screen is forced on for the web button and put back in the finally block even
            // if the click throws; the button opens the web site and saves full screen as off.
            UnityEngine.Screen.fullScreen = true;
            try { Do("click 403 147"); }
            finally { UnityEngine.Screen.fullScreen = false; }
            Assert.True(Logged("OpenURL http://games.example/"));
            Config.LoadConfig();
            Assert.False(Config.isFullScreen);
            // This button moves to option page 2.
            Do("click 403 237", "wait 0.1");
            Assert.Equal(2, option.optionIdx);
            // After escape and Close the options are closed.
            Do("key escape", Close, "wait 0.1");
            Assert.False(option.enabled);
        }

        public class NetworkProbe : MonoBehaviour
        {
            /// <summary>
            /// Static so the test can read it without a reference to the probe; the constructor
            /// resets it for each new probe.
            /// </summary>
            public static int calls;
            public NetworkProbe() { calls = 0; }
            /// <summary>
            /// Each notice received adds one.
            /// </summary>
            public void _NetworkStateChange() { calls++; }
        }

        [Fact]
        public void HowToPlayPagesWrapAndTheirLabelFades()
        {
            Open(2, false);
            // Going back from the first page wraps to page 3, and going forward from page 3 wraps
            // to page 1.
            Do("click 434 137");
            Assert.Contains("tex=HowToPlay2", Screen());
            Assert.Contains("\"3 / 3\"", Screen());
            Do("click 434 257");
            Assert.Contains("tex=HowToPlay0", Screen());
            // The page label fades out after about two seconds.
            Do("wait 2.1");
            Assert.DoesNotContain("\"1 / 3\"", Screen());
            // Close on this page returns to page 0 instead of closing the options.
            Do(Close, "wait 0.1");
            Assert.True(option.enabled);
            Assert.Equal(0, option.optionIdx);
        }

        [Fact]
        public void SyncWithTheNetworkOffAsksThenRegistersAKnownDevice()
        {
            // The server knows this device, so registering succeeds and returns rank 1 with the
            // device's nickname and the best score of 500.
            Open(1, true, "device-1");
            // With the network off, sync first asks to turn it on; Yes does so and then registers.
            Do("click 331 66", "wait 0.1");
            Assert.Contains("The network is off", Screen());
            Do(Yes, "wait 0.1");
            Assert.True(Config.enableNetwork);
            Assert.Contains("Your score was registered.", Screen());
            Assert.Equal(1, Config.webScoreInfo.rank);
            Assert.Equal("Nickdevice-1", Config.webScoreInfo.nickName);
            Assert.Equal(500, Config.webScoreInfo.score);
            // The rank is saved and is shown as No.1 after OK.
            Config.LoadConfig();
            Assert.Equal(1, Config.webScoreInfo.rank);
            Do(OK);
            Assert.Contains("\"No.1\"", Screen());
            Do(Close, "wait 0.1");
            Assert.False(option.enabled);
        }

        [Fact]
        public void AnUnknownDeviceIsAskedToCreateAnAccountOnTheRankPage()
        {
            Config.enableNetwork = true;
            // No accounts are given, so the server does not know this device and the game offers
            // its rank page for creating one; the rank stays at -1.
            Open(1, true);
            Do("click 331 66", "wait 0.1");
            Assert.Contains("This device has no account", Screen());
            Do(Yes, "wait 0.1");
            Assert.True(Logged("OpenURL http://games.example/html/rank/rank.php?Gamename=RocketFly&d_num=device-1"));
            Assert.Equal(-1, Config.webScoreInfo.rank);
        }

        [Fact]
        public void AnUnreachableServerFailsTheRegistration()
        {
            Config.enableNetwork = true;
            // No server listens on the port, so registering fails with a message.
            Open(1, false);
            Do("click 331 66", "wait 0.1");
            Assert.Contains("Could not register your score.", Screen());
        }

        [Fact]
        public void TheWebButtonWithTheNetworkOffAsksThenOpensTheRankPage()
        {
            Open(1, false);
            // Yes on the network question turns the network on and opens the rank page with this
            // device's id.
            Do("click 435 270", "wait 0.1", Yes, "wait 0.1");
            Assert.True(Config.enableNetwork);
            Assert.True(Logged("OpenURL http://games.example/html/rank/rank.php?Gamename=RocketFly&d_num=device-1"));
        }

        [Fact]
        public void ShopBuysIntoTheFirstOpenSlotRefundsAndOpensSlots()
        {
            Config.carrotCount = 1000;
            Open(3, false);
            // A 300-carrot item goes into the first open slot, 3 at a time: 1000 - 300 = 700.
            Do("click 172 131", "wait 0.1");
            Assert.Equal((ShopItemType)ItemType.Missile, Config.slot[0].type);
            Assert.Equal(3, Config.slot[0].count);
            Assert.Equal(700, Config.carrotCount);
            // The displayed count runs down from above 900 to 700 over about 1.5 seconds.
            Assert.Contains("\"MY CARROTS : 9", Screen());
            Do("wait 1.5");
            Assert.Contains("\"MY CARROTS : 700\"", Screen());

            // Opening a slot is saved, and selling slot 0's item refunds the full 300, bringing
            // the total back to 1000.
            Do("click 352 197", "wait 0.1");
            Assert.True(Config.slot[1].enable);
            Do("click 352 132", "wait 0.1");
            Assert.Equal(ShopItemType.None, Config.slot[0].type);
            Assert.Equal(1000, Config.carrotCount);
            Config.LoadConfig();
            Assert.True(Config.slot[1].enable);
            Assert.Equal(1000, Config.carrotCount);
            Do(Close, "wait 0.1");
            Assert.False(option.enabled);
        }

        [Fact]
        public void ShopTakesAFourthSlotAndRefundsAGameMenuItem()
        {
            Config.carrotCount = 1000;
            foreach ((int i, ItemType type) in new[] { (0, ItemType.MachineGun), (1, ItemType.Laser), (2, ItemType.HpDouble) })
            {
                Config.slot[i].enable = true;
                Config.slot[i].type = (ShopItemType)type;
            }
            Open(3, false);
            // With slots 0 to 2 filled, slot 3 is opened and the purchase lands there; selling
            // slot 0's item refunds 700, so 1000 - 300 + 700 = 1400.
            Do("click 352 310", "wait 0.1", "click 172 131", "wait 0.5");
            Assert.Equal((ShopItemType)ItemType.Missile, Config.slot[3].type);
            Do("click 349 132", "wait 0.1");
            Assert.Equal(ShopItemType.None, Config.slot[0].type);
            Assert.Equal(1000 - 300 + 700, Config.carrotCount);
            Assert.False(Logged("ERROR"));
        }

        [Fact]
        public void ShopRefusesTooFewCarrotsATypeAlreadyInASlotAndNoOpenSlot()
        {
            Config.carrotCount = 350;
            Open(3, false);
            // With 350 carrots item 3 is refused, item 0 is bought once, and a second copy of the
            // same type is refused.
            Assert.False(option.BuyItem(3));
            Assert.True(option.BuyItem(0));
            Assert.False(option.BuyItem(0));
            // With enough carrots, item 1 still fails for lack of an open slot, and no carrots are
            // taken.
            Config.carrotCount = 1000;
            Assert.False(option.BuyItem(1));
            Assert.Equal(1000, Config.carrotCount);
        }

        [Fact]
        public void FacebookWithNobodySignedInShowsTheError()
        {
            Open(1, false);
            // Without a FACEBOOK_USER value nobody is signed in, and an error is shown.
            Do("facebook", "wait 0.1");
            Assert.True(Logged("Facebook login: nobody signed in"));
            Assert.Contains("Error: nobody signed in to Facebook", Screen());
        }

        [Fact]
        public void FacebookSignsInFirstThenPostsTheBestScore()
        {
            // The value holds an id and a display name, separated by a colon.
            Environment.SetEnvironmentVariable("FACEBOOK_USER", "me:Me");
            Open(1, false);
            // The first command only signs in; the second asks to post the best score of 500.
            Do("facebook", "wait 0.1");
            Assert.True(Logged("Facebook login: me:Me"));
            Do("facebook", "wait 0.1");
            Assert.Contains("Post your best score to Facebook?", Screen());
            Do(Yes, "wait 0.1");
            Assert.True(Logged("Facebook post: I have just scored 500 points"));
            Assert.Contains("Posting to Facebook...", Screen());
            Do("wait 1");
            Assert.Contains("Your score was posted to Facebook.", Screen());
        }

        [Fact]
        public void FriendsScoresAreFetchedSortedAndListedWithThePlayerMarked()
        {
            Environment.SetEnvironmentVariable("FACEBOOK_USER", "me:Me");
            Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", "f1:Ann,f2:Bob");
            Open(1, true);
            // Friends f1 and f2 score 900 and 100, and the player's own score is 400.
            server.Answer("/x_FBRank_insert.php", new Dictionary<string, string> { { "id", "f1" }, { "score", "900" } });
            server.Answer("/x_FBRank_insert.php", new Dictionary<string, string> { { "id", "f2" }, { "score", "100" } });
            Config.webScoreInfo.score = 400;
            Do("facebook", "friends", "wait 0.2");
            string screen = Screen();
            // Rows are sorted by score, highest first: Ann 900, Me 400, Bob 100, and the player's
            // row uses the FBRowMe texture.
            int ann = screen.IndexOf("\"Ann\""), me = screen.IndexOf("\"Me\""), bob = screen.IndexOf("\"Bob\"");
            Assert.True(ann >= 0 && ann < me && me < bob);
            Assert.Contains("Button [11,142,372,52] \" \" tex=FBRowMe", screen);
            Assert.Contains("\"900\"", screen);
        }

        [Fact]
        public void AFriendsReplyCountingMoreLinesThanItHasListsTheLinesItHas()
        {
            HttpListener fake = new HttpListener();
            fake.Prefixes.Add("http://127.0.0.1:" + port + "/");
            fake.Start();
            // A background loop answers every request: the friends path gets a reply that claims 5
            // lines but carries one, and any other path gets "1".
            Task.Run(async () =>
            {
                while (fake.IsListening)
                {
                    HttpListenerContext c;
                    // GetContextAsync throws once the listener is closed, which ends the loop.
                    try { c = await fake.GetContextAsync(); } catch (Exception) { return; }
                    byte[] body = System.Text.Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath.EndsWith("_Friends.php") ? "5<br>f1 700" : "1");
                    c.Response.OutputStream.Write(body, 0, body.Length);
                    c.Response.Close();
                }
            });
            try
            {
                Environment.SetEnvironmentVariable("FACEBOOK_USER", "me:Me");
                Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", "f1:Ann");
                Open(1, false);
                // Only the lines actually present are listed, and no error is logged.
                Do("facebook", "friends", "wait 0.2");
                string screen = Screen();
                Assert.Contains("\"Ann\"", screen);
                Assert.Contains("\"Me\"", screen);
                Assert.DoesNotContain("\"3\"", screen);
                Assert.False(Logged("ERROR"));
            }
            finally { fake.Close(); }
        }

        [Fact]
        public void TwitterScreenHidesTheOptionsAndSendsTheBestScoreAndMailOpensTheMailer()
        {
            Open(1, false);
            // The Twitter screen replaces the options with a prefilled message quoting the best
            // score.
            Do("twitter", "wait 0.1");
            Assert.DoesNotContain("OptionScript", Screen());
            Assert.Contains("I have just scored 500 points!", Screen());
            // Sending posts the message and confirms it on screen.
            Do("click 140 265", "wait 0.1");
            Assert.True(Logged("Twitter post: I have just scored 500 points!"));
            Assert.Contains("Your score was posted to Twitter.", Screen());
            // The mail command opens a mail link.
            Do("mail");
            Assert.True(Logged("OpenURL mailto:support@games.example"));
        }

        [Fact]
        public void TheDeviceIdIsKeptFromItsFirstStart()
        {
            // The device id read at the start of the test must match the saved one, so loading
            // does not generate a new id.
            string first = Config.MACAddress;
            Config.LoadConfig();
            Assert.Equal(first, Config.MACAddress);
        }
    }
}
