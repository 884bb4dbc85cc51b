/*
 * Runs TestScene for six seconds and uses the logged times to check three things. Each effect
 * preview spawns at its own interval. The respawned treasure is shown again by a SetEnable message
 * 0.095 to 0.13 s after it appears. The high-score animation starts near 4 s, its first particle
 * comes 0.5 to 0.6 s later, and each of its four particles plays a sound at the same moment.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>TestScene's seven effect previews.</summary>
    public class EngineTests : SceneTest
    {
        [Fact]
        public void EachPreviewSpawnsAtItsInterval()
        {
            Play("TestScene");
            Do("wait 5.04");
            // The respawned treasure is hidden here, so that only its SetEnable shows it again.
            Renderer treasure = Find<TreasureScript>().renderer;
            treasure.enabled = false;
            Do("wait 0.96");
            foreach ((string spawn, double interval) in new[] { ("BoosterReadySpark", 1.0), ("RocketDamageSpark", 1.0), ("MeteorExplosion", 1.5), ("RocketExplosion", 1.5), ("ItemTextEffect", 3.0) })
            {
                float[] times = Times("Instantiate " + spawn);
                // The 0.02 stands for the lateness each gap may add, so a spawn due right at 6 s
                // is not counted: an interval of 1.5 gives (int)(6 / 1.52) = 3, an interval of 1.0
                // gives 5 and an interval of 3.0 gives 1.
                Assert.Equal((int)(6 / (interval + 0.02)), times.Length);
                Assert.InRange(times[0], interval, interval + 0.05);
                Assert.All(times.Zip(times.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, interval, interval + 0.05));
            }

            float spawned = Assert.Single(Times("Instantiate Treasure"));
            float enabled = Assert.Single(Times("SendMessage SetEnable(True) to Treasure(Clone)"));
            Assert.InRange(enabled - spawned, 0.095, 0.13);
            Assert.True(treasure.enabled);

            float start = Assert.Single(Times("anim HighScoreAnim"));
            Assert.InRange(start, 4.0, 4.1);
            float[] particles = Times("Instantiate HighScoreParticle");
            Assert.Equal(4, particles.Length);
            Assert.InRange(particles[0] - start, 0.5, 0.6);
            Assert.Equal(particles, Times("sound HighScoreParticleSound"));
            Assert.True(Logged("Instantiate HighScoreParticle2"));
        }
    }
}
