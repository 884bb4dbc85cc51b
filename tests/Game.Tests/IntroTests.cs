/*
 * Plays IntroScene and steps through its pages with clicks and keys, checking page positions, the
 * page label, where the scene leads and the run counter kept in Config. Page returns a page's
 * transform. A page slides in from x 19 to x 0, and each later page lies at a lower z so it covers
 * the earlier one. Input is ignored until the first page is well in and while a slide runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>IntroScene: its pages, its skip, and the fifth run's question.</summary>
    public class IntroTests : SceneTest
    {
        /// <summary>
        /// Screen positions of the intro's next, previous and skip buttons and of a yes/no dialog's
        /// two buttons, passed to Do as commands.
        /// </summary>
        const string Next = "click 458 160", Prev = "click 21 160", Skip = "click 240 269", Yes = "click 170 210", No = "click 310 210";

        Transform Page(int idx) { return Find<IntroScript>().introTextureObject[idx]; }

        [Fact]
        public void PageThroughAndOnPastTheLastPageToTheGame()
        {
            Config.firstRun = false;
            Play("IntroScene");
            Do("wait 0.5", Next, "wait 0.4");
            // Four tenths of a second after Next, the second page is fully in at z -1, above the
            // first.
            Assert.Equal(new Vector3(0, 0, -1), Page(1).position);
            Do("wait 1.2");
            // The page label appears 1.2 seconds later.
            Assert.Contains("\"Click to go to the next page 2/3\"", Screen());
            Do(Prev, "wait 0.4");
            // Prev slides the page back out to x 19.
            Assert.Equal(19, Page(1).position.x);
            Do("key space", "wait 0.4", "key space", "wait 0.4");
            Assert.Equal(new Vector3(0, 0, -2), Page(2).position);
            // Space past the last page fades the camera and, because firstRun is false, loads
            // GameScene.
            Do("key space", "wait 0.6");
            Assert.True(Logged("SendMessage FadeOut to Main Camera"));
            Assert.Equal("GameScene", session.Scene);
        }

        [Theory]
        [InlineData(Skip)]
        [InlineData("key escape")]
        public void SkipOrEscapeGoesToTheTutorialOnTheFirstRun(string command)
        {
            // Without firstRun set to false, skipping or escaping leads to TutorialScene rather
            // than GameScene.
            Play("IntroScene");
            Do("wait 0.5", command, "wait 0.6");
            Assert.True(Logged("LoadLevel TutorialScene"));
        }

        [Fact]
        public void EveryRunIsCountedAndTheFifthAsksToSkipTheIntro()
        {
            // Each Play counts a run, so one play saves a count of 1.
            Play("IntroScene");
            Config.LoadConfig();
            Assert.Equal(1, Config.introSkipCount);
            // Starting from 3, the next run counts 4 and does not ask; the run after that counts 5
            // and asks.
            Config.introSkipCount = 3;
            Play("IntroScene");
            Do("wait 0.2");
            Assert.DoesNotContain("Skip the intro", Screen());
            Play("IntroScene");
            Do("wait 0.2");
            Assert.Contains("Skip the intro from now on?", Screen());
            // No keeps the player in the intro and leaves introSkip off.
            Do(No, "wait 1");
            Assert.Equal("IntroScene", session.Scene);
            Assert.False(Config.introSkip);

            // From 4 the next run is the fifth again; Yes saves introSkip and, with firstRun
            // false, goes to GameScene.
            Config.introSkipCount = 4;
            Config.firstRun = false;
            Play("IntroScene");
            Do("wait 0.2", Yes, "wait 0.6");
            Assert.Equal("GameScene", session.Scene);
            Config.LoadConfig();
            Assert.True(Config.introSkip);

            // With introSkip saved, the menu's start goes straight to GameScene.
            Play("GameMenuScene");
            Do("wait 0.2", "click 240 297", "wait 0.6");
            Assert.Equal("GameScene", session.Scene);
        }

        [Fact]
        public void NoInputBeforeThePageIsFortyPercentIn()
        {
            Play("IntroScene");
            Do("wait 0.2");
            Assert.DoesNotContain("IntroScript Button", Screen());
            // At 0.2 seconds no button exists yet, so these inputs are ignored: page 1 stays out
            // at x 19 and no fade begins.
            Do(Next, "key space", Skip, "wait 0.5");
            Assert.Equal(19, Page(1).position.x);
            Assert.False(Logged("SendMessage FadeOut"));
        }

        [Fact]
        public void NoNewSlideWhileOneRuns()
        {
            Play("IntroScene");
            // The second space arrives while the first slide runs and is dropped, so page 1 is in
            // and page 2 is still out.
            Do("wait 0.5", "key space", "key space", "wait 0.5");
            Assert.Equal(new Vector3(0, 0, -1), Page(1).position);
            Assert.Equal(19, Page(2).position.x);
            Do("wait 1.5");
            Assert.Contains("page 2/3", Screen());
        }

        [Fact]
        public void TheIndexStaysAtTheLastPageWhileTheSceneFades()
        {
            Play("IntroScene");
            // The last two spaces come while the scene fades out; the index stays at 3 of 3 and no
            // error is logged.
            Do("wait 0.5", "key space", "wait 0.4", "key space", "wait 0.4", "key space", "key space", "wait 0.1");
            Assert.False(Logged("ERROR"));
            Assert.Contains("page 3/3", Screen());
            Do("wait 0.5");
            Assert.True(Logged("LoadLevel TutorialScene"));
        }
    }
}
