using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>TestScene's previews, and the engine rules that the later jobs rest on.</summary>
    public class EngineTests : SceneTest
    {
        [Theory]
        [InlineData("Instantiate BoosterReadySpark", 1.0)]
        [InlineData("Instantiate RocketDamageSpark", 1.0)]
        [InlineData("Instantiate MeteorExplosion", 1.5)]
        [InlineData("Instantiate RocketExplosion", 1.5)]
        [InlineData("Instantiate ItemTextEffect", 3.0)]
        public void PreviewSpawnsAtItsInterval(string spawn, double interval)
        {
            Play("TestScene");
            Do("wait 6");
            float[] times = Times(spawn);
            Assert.Equal((int)(6 / (interval + 0.02)), times.Length);
            Assert.InRange(times[0], interval, interval + 0.05);
            Assert.All(times.Zip(times.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, interval, interval + 0.05));
        }

        [Fact]
        public void TreasureRespawnsAndIsEnabledATenthOfASecondLater()
        {
            Play("TestScene");
            Do("wait 6");
            float spawned = Assert.Single(Times("Instantiate Treasure"));
            float enabled = Assert.Single(Times("SendMessage SetEnable(True) to Treasure(Clone)"));
            Assert.InRange(enabled - spawned, 0.095, 0.13);
            Assert.True(Find<TreasureScript>().renderer.enabled);
        }

        [Fact]
        public void HighScoreEffectAnimatesThenSpawnsEveryParticleWithItsSound()
        {
            Play("TestScene");
            Do("wait 6");
            float start = Assert.Single(Times("anim HighScoreAnim"));
            Assert.InRange(start, 4.0, 4.1);
            float[] particles = Times("Instantiate HighScoreParticle");
            Assert.Equal(4, particles.Length);
            Assert.InRange(particles[0] - start, 0.5, 0.6);
            Assert.Equal(particles, Times("sound HighScoreParticleSound"));
            Assert.True(Logged("Instantiate HighScoreParticle2"));
        }

        [Fact]
        public void MessageReachesLiveListenersWithAndWithoutItsArgument()
        {
            Play("GameMenuScene");
            Do("wait 0.2");
            IAPScript iap = Find<IAPScript>();
            GameMenuScript menu = Find<GameMenuScript>();
            new MessageOpenIAP();
            Assert.True(iap.enabled);
            Do("wait 0.1");
            Config.carrotCount = 70;
            new MessageUpdateCarrot(1);
            Do("wait 0.1");
            Assert.Equal(70, menu.myCarrotCount);

            Object.Destroy(menu.gameObject);
            Do("wait 0.1");
            iap.enabled = false;
            new MessageOpenIAP();
            Assert.False(iap.enabled);
        }

        [Fact]
        public void SavedConfigIsReadBackTheSame()
        {
            Config.carrotCount = 1234;
            Config.themeSlot[2] = true;
            Config.introSkipCount = 4;
            Config.sound.soundVolume = 0.25f;
            Config.score.scoreArray[0] = 900;
            Config.webScoreInfo.nickName = "rabbit";
            Config.SaveConfig();
            Config.slot[1].enable = true;
            Config.slot[1].type = ShopItemType.HpDouble;
            Config.slot[1].count = 3;
            Config.SaveItemSlot(1);
            string device = Config.MACAddress;

            Config.carrotCount = 0;
            Config.slot[1] = new Config.ItemSlotClass();
            Config.LoadConfig();
            Assert.Equal(1234, Config.carrotCount);
            Assert.Equal(new[] { true, false, true }, Config.themeSlot);
            Assert.Equal(4, Config.introSkipCount);
            Assert.Equal(0.25f, Config.sound.soundVolume);
            Assert.Equal(900, Config.score.scoreArray[0]);
            Assert.Equal("rabbit", Config.webScoreInfo.nickName);
            Assert.Equal(device, Config.MACAddress);
            Assert.True(Config.slot[1].enable);
            Assert.Equal(ShopItemType.HpDouble, Config.slot[1].type);
            Assert.Equal(3, Config.slot[1].count);
        }

        [Fact]
        public void WaitForSecondsStandsStillWhileTimeScaleIsZero()
        {
            Play("GameMenuScene");
            Do("wait 0.2");
            Behaviour popup = Find<PopUpScript>();
            new MessageSlotActive();
            Time.timeScale = 0;
            Do("wait 1");
            Assert.False(popup.enabled);
            Time.timeScale = 1;
            Do("wait 0.3");
            Assert.True(popup.enabled);
        }
    }
}
