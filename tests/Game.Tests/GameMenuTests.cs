/*
 * Drives GameMenuScene with scripted clicks, drags, key presses and waits, then checks the carrot
 * count, the unlocked themes, characters and item slots in Config, the text and textures the GUI
 * draws, and the sounds and scene loads in the log. Open sets the carrot count before starting the
 * scene, so the menu begins with it, and finds the menu script again each time it is called.
 * Purchases are also checked after Config.LoadConfig, to show they were stored and not only held
 * in memory. The carrot shop test turns on paid answers only inside a try/finally, so later
 * purchases get unpaid answers again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>GameMenuScene, clicked as a user would (GUI coordinates on the 480 x 320 screen).</summary>
    public class GameMenuTests : SceneTest
    {
        /// <summary>
        /// Fixed points on the GUI: the arrows and lock buttons of the theme and character pickers,
        /// the dialog's Yes and No, Start, Back and the shop's page arrows.
        /// </summary>
        const string ThemeRight = "click 457 109", ThemeLeft = "click 353 109", ThemeLock = "click 406 107";
        const string CharacterRight = "click 457 224", CharacterLeft = "click 350 224", CharacterLock = "click 407 219";
        const string Yes = "click 170 210", No = "click 310 210", Start = "click 240 297", Back = "click 447 25";
        const string PageLeft = "click 23 162", PageRight = "click 303 162";

        GameMenuScript menu;

        /// <summary>
        /// The carrot count is set before Play so the scene starts with it, and 0.2 s pass before
        /// the test acts.
        /// </summary>
        void Open(int carrots)
        {
            Config.carrotCount = carrots;
            Play("GameMenuScene");
            Do("wait 0.2");
            menu = Find<GameMenuScript>();
        }

        /// <summary>
        /// Presses shop item number item at x = 74 + 60 × item, y 148, moves to item slot number
        /// slot at x = 38 + 61 × slot, y 98, holds 0.3 s and releases there; Drag(3, 1) goes from
        /// (254, 148) to (99, 98).
        /// </summary>
        void Drag(int item, int slot)
        {
            Do("down " + (74 + item * 60) + " 148", "move " + (38 + slot * 61) + " 98", "wait 0.3", "up " + (38 + slot * 61) + " 98");
        }

        [Fact]
        public void UnlockThemeTakesItsCostAndSavesIt()
        {
            Open(600);
            Do(ThemeRight);
            Assert.Contains("Label [384,142,50,30] \"500\"", Screen());
            Do(ThemeLock, "wait 0.1");
            Assert.Contains("Unlock this theme? Price: 500", Screen());
            Do(Yes, "wait 0.1");
            // The second theme costs 500, so 600 carrots leave 600 − 500 = 100, and its lock
            // button is no longer drawn.
            Assert.Equal(100, Config.carrotCount);
            Assert.True(Config.themeSlot[1]);
            Assert.DoesNotContain("Button [375,85,62,45] tex=Lock", Screen());
            // Reloading the config shows the unlock and the new count were stored.
            Config.LoadConfig();
            Assert.True(Config.themeSlot[1]);
            Assert.Equal(100, Config.carrotCount);
        }

        [Fact]
        public void TooFewCarrotsAsksToOpenTheCarrotShop()
        {
            Open(100);
            // 100 carrots are below the theme's price of 500, so Yes is refused with BuyCancel and
            // a second dialog offers the carrot shop, whose Yes enables IAPScript.
            Do(ThemeRight, ThemeLock, Yes, "wait 0.3");
            Assert.True(Logged("sound BuyCancel"));
            Assert.False(Config.themeSlot[1]);
            Assert.Contains("Not enough carrots", Screen());
            Do(Yes, "wait 0.1");
            Assert.True(Find<IAPScript>().enabled);
            Assert.Contains("100 Carrot : $0.99", Screen());
        }

        [Fact]
        public void UnlockCharacterForFreeAndForCarrots()
        {
            Open(900);
            // CharacterLeft wraps from the first character to the third, which is free, so 900
            // carrots stay 900; one more left reaches the second, which costs 800, leaving 100.
            Do(CharacterLeft);
            Assert.Contains("\"FREE\"", Screen());
            Do(CharacterLock, "wait 0.1");
            Assert.Contains("Unlock this character? Price: FREE", Screen());
            Do(Yes, "wait 0.1");
            Assert.True(Config.characterSlot[2]);
            Assert.Equal(900, Config.carrotCount);
            Do(CharacterLeft, CharacterLock, Yes, "wait 0.1");
            Assert.True(Config.characterSlot[1]);
            Assert.Equal(100, Config.carrotCount);
        }

        [Fact]
        public void OpenALockedSlotFor3900Carrots()
        {
            Open(4000);
            // click 98 98 hits the locked second item slot (x = 38 + 61 = 99); opening it takes
            // 4000 − 3900 = 100.
            Do("click 98 98", "wait 0.1");
            Assert.Contains("Open this item slot for 3900 carrots?", Screen());
            Do(Yes, "wait 0.1");
            Assert.True(Config.slot[1].enable);
            Assert.Equal(100, Config.carrotCount);
        }

        [Fact]
        public void DragAShopItemOntoAnOpenSlotThenRefundIt()
        {
            Open(1000);
            // Shop item 0 dropped on slot 0 buys three missiles for 300 carrots, 1000 → 700, and
            // the count is saved at once.
            Drag(0, 0);
            Assert.Equal((ShopItemType)ItemType.Missile, Config.slot[0].type);
            Assert.Equal(3, Config.slot[0].count);
            Assert.Equal(700, Config.carrotCount);
            Do("wait 0.1");
            Assert.Contains("Label [18,78,41,41] tex=Item_Missile", Screen());
            Config.LoadConfig();
            Assert.Equal(700, Config.carrotCount);

            // Clicking the filled slot takes the missiles back and refunds the whole 300.
            Do("click 54 79", "wait 0.1");
            Assert.Equal(ShopItemType.None, Config.slot[0].type);
            Assert.Equal(1000, Config.carrotCount);
        }

        [Fact]
        public void ShopPagesWrapAndALongTextScrolls()
        {
            Open(0);
            // The shop has three pages that wrap: the third PageRight returns to the first page
            // (Missile at x 54), and PageLeft from there shows the last page (HpDouble at the same
            // place).
            Do(PageRight);
            Assert.Contains("tex=Item_Vaccum", Screen());
            Do(PageRight);
            Assert.Contains("[233,128,41,41] tex=Item_TimeMachine", Screen());
            Do(PageRight);
            Assert.Contains("[54,128,41,41] tex=Item_Missile", Screen());
            Do(PageLeft);
            Assert.Contains("[54,128,41,41] tex=Item_HpDouble", Screen());

            // Two more PageLefts reach the first page, and 253 148 selects its fourth item; after
            // 0.5 s its long text is top-left anchored and its left padding has run down from 315
            // by about 40 per second, to between 291 and 299.
            Do(PageLeft, PageLeft, "click 253 148", "wait 0.5");
            GUIStyle text = menu.GuiStyleItemText;
            Assert.Contains("Fires three missiles", Screen());
            Assert.Equal(TextAnchor.UpperLeft, text.alignment);
            Assert.InRange(text.padding.left, 315 - 0.6 * 40, 315 - 0.4 * 40);
        }

        [Fact]
        public void ArrowsWrapThroughThemesAndCharacters()
        {
            // There are three themes and three characters, and both pickers wrap: left from theme
            // 0 gives theme 2 and right gives 0 again; three lefts from character 0 come back to
            // 0.
            Open(0);
            Do(ThemeLeft);
            Assert.Contains("tex=Theme2", Screen());
            Do(ThemeRight);
            Assert.Contains("tex=Theme0", Screen());
            Do(CharacterLeft, CharacterLeft, CharacterLeft);
            Assert.Contains("tex=Character0", Screen());
            Do(CharacterRight);
            Assert.Contains("tex=Character1", Screen());
        }

        [Fact]
        public void StartWithALockedThemeOrCharacterAsksNothingOfTheScene()
        {
            Open(0);
            // Theme 1 and character 1 are locked here, so Start shows only a notice; 240 210
            // closes it, and after 1 s the scene is still the menu.
            Do(ThemeRight, Start, "wait 0.1");
            Assert.Contains("This theme is locked.", Screen());
            Do("click 240 210", ThemeLeft, CharacterRight, Start, "wait 0.1");
            Assert.Contains("This character is locked.", Screen());
            Do("click 240 210", "wait 1");
            Assert.Equal("GameMenuScene", session.Scene);
        }

        /// <summary>
        /// Start picks the scene: with theme 0, IntroScene unless introSkip is set, else GameScene;
        /// with theme 2, TutorialScene on a first run, else GameScene. The fade is FadeIntro before
        /// IntroScene and TutorialScene and FadeGame before GameScene.
        /// </summary>
        [Theory]
        [InlineData(0, false, true, "IntroScene", "FadeIntro")]
        [InlineData(0, true, true, "GameScene", "FadeGame")]
        [InlineData(2, false, true, "TutorialScene", "FadeIntro")]
        [InlineData(2, false, false, "GameScene", "FadeGame")]
        public void StartFadesAndChoosesTheScene(int theme, bool introSkip, bool firstRun, string scene, string fade)
        {
            Config.themeSlot[2] = true;
            Config.introSkip = introSkip;
            Config.firstRun = firstRun;
            Open(0);
            if (theme == 2) Do(ThemeLeft);
            Do(CharacterRight);
            // Character 1 is unlocked only after the arrow has selected it, and Start still goes
            // ahead, so the lock is checked when Start is pressed.
            Config.characterSlot[1] = true;
            Do(Start, "wait 0.2");
            // 0.2 s after Start the fade covers the whole 480 x 320 screen, and GameGlobal already
            // holds the chosen theme and character.
            Assert.Contains("CameraFadeScript Label [0,0,480,320] tex=FadeBlack", Screen());
            Assert.Equal(theme, GameGlobal.curThemaIdx);
            Assert.Equal(1, GameGlobal.curCharacterIdx);
            // The tutorial case stops at 0.35 s to see its fade texture drawn; the other cases
            // wait 0.4 s more for the load.
            if (scene != "TutorialScene") Do("wait 0.4");
            else
            {
                Do("wait 0.35");
                Assert.Contains("tex=" + fade, Screen());
            }
            Assert.True(Logged("LoadLevel " + scene));
            // The first SetTexture message sent names the fade chosen for that scene.
            Assert.Contains(fade, log.Select(l => l.line).First(l => l.StartsWith("SendMessage SetTexture")));
        }

        [Fact]
        public void BackOrEscapeFadesToTheMainMenu()
        {
            Open(0);
            // Back and Escape each fade within 0.6 s and load MainMenuScene, so the log holds
            // exactly two such loads.
            Do(Back, "wait 0.6");
            Assert.Equal("MainMenuScene", session.Scene);
            Open(0);
            Do("key escape", "wait 0.6");
            Assert.Equal("MainMenuScene", session.Scene);
            Assert.Equal(2, Times("LoadLevel MainMenuScene").Length);
        }

        [Fact]
        public void CarrotShopAnswersUnpaidUnlessPaidAndCountsUpTheCarrots()
        {
            Open(50);
            // Creating a MessageOpenIAP opens the carrot shop; with the unpaid answer, the
            // purchase at 86 192 shows Loading after 0.5 s, clears it by 1.1 s and leaves the 50
            // carrots untouched.
            new MessageOpenIAP();
            Do("wait 0.1", "click 86 192", "wait 0.5");
            Assert.Contains("tex=Loading", Screen());
            Do("wait 0.6");
            Assert.DoesNotContain("tex=Loading", Screen());
            Assert.Equal(50, Config.carrotCount);

            IAPBinding.AnswerPaidForTest(true);
            // The paid answer is turned off in finally, so a failed step here does not leave later
            // purchases paid.
            try { Do("click 86 192", "wait 1.1"); }
            finally { IAPBinding.AnswerPaidForTest(false); }
            // This product adds 250 carrots, 50 + 250 = 300, stored at once while the shop's label
            // still counts up: after one more second it shows a number starting with 1, and after
            // two it shows 300.
            Assert.Equal(300, Config.carrotCount);
            Do("wait 1");
            Assert.Contains("IAPScript Label [230,85,280,25] \"1", Screen());
            Do("wait 1");
            Assert.Contains("IAPScript Label [230,85,280,25] \"300\"", Screen());
            Assert.True(Logged("sound BuySuccess"));
            Config.LoadConfig();
            Assert.Equal(300, Config.carrotCount);
            // 436 44 closes the shop, and the menu's own label shows the new total.
            Do("click 436 44");
            Assert.False(Find<IAPScript>().enabled);
            Assert.Contains("GameMenuScript Label [35,243,280,25] \"300\"", Screen());
        }

        [Fact]
        public void OneTypePerSlotAndNoBuyWithoutCarrots()
        {
            Config.slot[1].enable = true;
            Open(700);
            Drag(0, 0);
            // With 700 carrots the missile goes into slot 0 for 300, leaving 400; the same item
            // dropped on slot 1 is refused with no charge.
            Drag(0, 1);
            Assert.Equal(ShopItemType.None, Config.slot[1].type);
            Assert.Equal(400, Config.carrotCount);
            // Item 3 costs more than the 400 left, so BuyCancel plays and the shortage notice
            // appears.
            Drag(3, 1);
            Assert.Equal(ShopItemType.None, Config.slot[1].type);
            Assert.True(Logged("sound BuyCancel"));
            Do("wait 0.1");
            Assert.Contains("Not enough carrots", Screen());
        }
    }
}
