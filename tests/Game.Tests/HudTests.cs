/*
 * Checks GameScene's HUD by reading the sprite manager's sprites and the rendered screen while
 * life, gauges, score and rank change. Start loads the scene with the spawner off, so only the
 * test's own calls change the HUD. SpriteOf picks a sprite by its client's name, and RankDigit
 * gives the lower-left UV expected for a rank digit. Two tests run a local RankServer and point
 * the game's web host at its port through an environment variable. One test points the host at a
 * port with nothing listening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>GameScene's HUD: gauges, score and rank digits, GO banner, camera shake.</summary>
    public class HudTests : SceneTest
    {
        RocketControlScript rocket;

        void Start()
        {
            Play("GameScene");
            Find<CreateObstacle>().enabled = false;
            rocket = Find<RocketControlScript>();
        }

        /// <summary>
        /// Both Single calls fail the test unless there is exactly one sprite manager and exactly
        /// one sprite with that client name.
        /// </summary>
        Sprite SpriteOf(string client) { return Player.Scenes.SpriteManagers().Single().sprites.Single(s => s.client.name == client); }
        /// <summary>
        /// For digit 3 this gives (150/1024, 1 - 261/1024), about (0.146, 0.745); digits differ
        /// only in x, 50/1024 apart.
        /// </summary>
        static Vector2 RankDigit(int digit) { return new Vector2(digit * 50 / 1024f, 1 - 261 / 1024f); }

        [Fact]
        public void HpBarShrinksRedTowardTheNewLifeAndPulsesBelowThirty()
        {
            Start();
            Do("wait 1");
            Sprite bar = SpriteOf("HPGageBar");
            // At full life the bar is 6 units wide.
            Assert.Equal(6, bar.width);
            rocket.property.lifeCount = 50;
            Do("wait 0.1");
            // While shrinking toward a lower life the bar turns red, and its width lies between
            // the old and new sizes.
            Assert.Equal(new Color(1, 0, 0, 1), bar.color);
            Assert.InRange(bar.width, 3.01, 5.99);
            Do("wait 1");
            // At life 50 the bar settles at 6 * 50 / 100 = 3 wide with offset -1.5, which keeps
            // its left edge at -3, and its UV width is cut to 127/1024.
            Assert.Equal(3, bar.width, 2);
            Assert.Equal(-1.5f, bar.offset.x, 2);
            Assert.Equal(127 / 1024f, bar.uvDimensions.x, 4);
            rocket.property.lifeCount = 60;
            Do("wait 0.05");
            // Rising life turns the bar green.
            Assert.Equal(new Color(0.2f, 1, 0.2f, 1), bar.color);
            rocket.property.lifeCount = 20;
            Do("wait 1.5");
            // Five samples are taken 0.04 seconds apart once life is 20; the green channel changes
            // between them while red stays 1, which is the pulse.
            Color[] pulse = Enumerable.Range(0, 5).Select(i => { Do("wait 0.04"); return bar.color; }).ToArray();
            Assert.True(pulse.Select(c => c.g).Distinct().Count() > 1);
            Assert.All(pulse, c => Assert.Equal(1, c.r));
        }

        [Fact]
        public void ItemGaugeShowsItsMarkRunsDownAndHides()
        {
            Start();
            Do("wait 0.1");
            ItemGageScript gage = Find<ItemGageScript>();
            Assert.DoesNotContain("ItemGageBar", Screen());
            // Type 4 shows the Gage_Laser mark. By the 3-second point the bar has run down to
            // about 2 wide at offset 3, with its UV window moved as checked below, and 1.1 seconds
            // later the gauge is hidden and its script disabled.
            gage.SetGage(4, 3);
            Assert.Contains("GUITexture ItemMark tex=Gage_Laser", Screen());
            Do("wait 3");
            Sprite bar = SpriteOf("ItemGageBar");
            Assert.Equal(2, bar.width, 1);
            Assert.Equal(3, bar.offset.x, 1);
            Assert.Equal((327 + 245) / 1024f, bar.lowerLeftUV.x, 2);
            Assert.Equal(81 / 1024f, bar.uvDimensions.x, 2);
            Do("wait 1.1");
            Assert.DoesNotContain("ItemGage", Screen());
            Assert.False(gage.enabled);
        }

        [Fact]
        public void ScoreDigitsShowTheScoreEnlargeTheChangedAndShrinkBack()
        {
            Start();
            Do("wait 0.1");
            GameScoreScript score = Find<GameScoreScript>();
            Assert.DoesNotContain("ScoreDigit", Screen());
            Find<GameGuiScript>().BonusScoreEnable(Vector3.zero, 120);
            // Adding 120 to a zero score shows only the last three of seven digits, and the
            // leading places stay hidden.
            Assert.Equal(new[] { true, true, true, true, false, false, false }, Enumerable.Range(0, 7).Select(i => SpriteOf("ScoreDigit" + i).hidden));
            // The digits 1 and 2 of 120 sit at x 47/1024 and 94/1024, so neighbouring digit cells
            // are 47/1024 apart.
            Assert.Equal(new Vector2(47 / 1024f, 1 - 204 / 1024f), SpriteOf("ScoreDigit4").lowerLeftUV);
            Assert.Equal(new Vector2(94 / 1024f, 1 - 204 / 1024f), SpriteOf("ScoreDigit5").lowerLeftUV);
            // A digit that changes is drawn at 1.5 height and is back to 1 within 0.1 seconds.
            Assert.Equal(1.5f, score.score[4].localScale.y);
            Do("wait 0.1");
            Assert.Equal(1, score.score[4].localScale.y);
            // 120 + 10 = 130 changes only place 5, so only that digit enlarges.
            Find<GameGuiScript>().BonusScoreEnable(Vector3.zero, 10);
            Assert.Equal(1, score.score[4].localScale.y);
            Assert.Equal(1.5f, score.score[5].localScale.y);
            // A score of 0 shows just the last digit.
            score.SetScore(0);
            Assert.False(SpriteOf("ScoreDigit6").hidden);
            Assert.True(SpriteOf("ScoreDigit5").hidden);
        }

        [Fact]
        public void RankShowsItsDigitsNextScoreAndInfinityAndHidesWithTheNetwork()
        {
            Config.enableNetwork = true;
            Start();
            Do("wait 0.1");
            RankTextScript rank = Find<RankTextScript>();
            // With the network on, the Linking image cycles through frames while the rank is
            // awaited.
            Assert.Contains("GUITexture Linking tex=Linking0", Screen());
            Do("wait 0.5");
            Assert.Contains("GUITexture Linking tex=Linking1", Screen());

            // SetActivateRank shows the infinity sign until a rank number arrives.
            rank.SetActivateRank(true);
            Assert.False(SpriteOf("InfinityPlane").hidden);
            rank.SetNextRankScore(1500);
            Assert.Contains("GUIText NextRankText \"1500\"", Screen());
            Assert.DoesNotContain("Linking", Screen());
            // Rank 37 fills two digits, hides the third and the infinity sign, and briefly
            // enlarges the changed digits; going from 37 to 38 enlarges only the second.
            rank.SetRank(37);
            Assert.True(SpriteOf("InfinityPlane").hidden);
            Assert.False(SpriteOf("RankTextPlane").hidden);
            Assert.Equal(RankDigit(3), SpriteOf("RankDigit0").lowerLeftUV);
            Assert.Equal(RankDigit(7), SpriteOf("RankDigit1").lowerLeftUV);
            Assert.True(SpriteOf("RankDigit2").hidden);
            Assert.True(rank.RankCount[1].localScale.y > 1);
            Do("wait 0.1");
            Assert.Equal(1, rank.RankCount[1].localScale.y);
            rank.SetRank(38);
            Assert.Equal(1, rank.RankCount[0].localScale.y);
            Assert.True(rank.RankCount[1].localScale.y > 1);

            Config.enableNetwork = false;
            // Only constructing the message is needed for the display to react: it hides the
            // digits and the next-rank text while the network is off, and shows them again once it
            // is back on.
            new MessageNetworkStateChange();
            Assert.True(SpriteOf("RankTextPlane").hidden);
            Assert.True(SpriteOf("RankDigit0").hidden);
            Assert.DoesNotContain("NextRank", Screen());

            Config.enableNetwork = true;
            new MessageNetworkStateChange();
            Do("wait 0.05");
            Assert.False(SpriteOf("RankDigit0").hidden);
            // After _SetDisable, rank 0 shows the infinity sign instead of digits.
            rank._SetDisable();
            rank.SetRank(0);
            Assert.False(SpriteOf("InfinityPlane").hidden);
            Assert.True(SpriteOf("RankDigit0").hidden);
        }

        [Fact]
        public void TheRankFollowsTheRoundsScoreAmongTheServersBestScores()
        {
            int port = FreePort();
            // Three accounts have best scores of 500, 100 and 20, and the round's score starts
            // below all of them, giving rank 4 with 20 as the next score to pass.
            RankServer server = new RankServer(port, new Dictionary<string, string> { { "a", "Ann" }, { "b", "Bob" }, { "c", "Cy" } });
            server.Start();
            foreach ((string device, int best) in new[] { ("a", 500), ("b", 100), ("c", 20) })
                server.Answer("/html/member/info.php", new Dictionary<string, string> { { "d_num", device }, { "Score", best.ToString() } });
            // Points the game's web host at the local server's port.
            Environment.SetEnvironmentVariable("UNITY_WWW_HOSTS", "games.example=127.0.0.1:" + port);
            Config.enableNetwork = true;
            try
            {
                Start();
                Assert.Contains("GUIText NextRankText \"20\"", Screen());
                Assert.Equal(RankDigit(4), SpriteOf("RankDigit0").lowerLeftUV);
                // As the round's score passes 20 and then 100, the rank climbs to 3 and then 2,
                // and the next target becomes 100 and then 500.
                Do("wait 6.1");
                Assert.Contains("GUIText NextRankText \"100\"", Screen());
                Assert.Equal(RankDigit(3), SpriteOf("RankDigit0").lowerLeftUV);
                Do("wait 1.2");
                Assert.Contains("GUIText NextRankText \"500\"", Screen());
                Assert.Equal(RankDigit(2), SpriteOf("RankDigit0").lowerLeftUV);
            }
            finally { server.Stop(); }
        }

        [Fact]
        public void AFailedRankRequestHidesTheRank()
        {
            // Nothing is started on this port, so the rank request fails.
            Environment.SetEnvironmentVariable("UNITY_WWW_HOSTS", "games.example=127.0.0.1:" + FreePort());
            Config.enableNetwork = true;
            Start();
            Do("wait 0.1");
            // A failed request hides both the rank plane and the infinity sign.
            Assert.True(SpriteOf("RankTextPlane").hidden);
            Assert.True(SpriteOf("InfinityPlane").hidden);
        }
    }
}
