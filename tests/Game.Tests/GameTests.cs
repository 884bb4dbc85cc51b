/*
 * Drives GameScene with scripted input and clock steps, then checks what the round leaves behind:
 * the rocket's position and flags, the GUI counters, the saved config, log entries and the
 * rendered screen. Each test calls Start to load the scene and cache the rocket and GUI. Most then
 * call Control to wait until the rabbit can be steered. Obstacles are placed with Meteor and items
 * are applied directly with SetItem. The spawner stays off unless Start(true) is asked for, so
 * random obstacles stay out of the way. Config values set before Start shape that round, and
 * LoadConfig after the action reads back what the game saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>GameScene: a round from its start to its end, its pickups, items, slots and booster.</summary>
    public class GameTests : SceneTest
    {
        /// <summary>
        /// Cached by Start, so a test that leaves and re-enters GameScene must fetch it again, as
        /// the round-restart test does.
        /// </summary>
        RocketControlScript rocket;
        GameGuiScript gui;

        /// <summary>
        /// Disabling the CreateObstacle component keeps spawned obstacles out. Only the
        /// time-machine test passes true, because it needs the spawner's level to climb.
        /// </summary>
        void Start(bool obstacles = false)
        {
            Play("GameScene");
            rocket = Find<RocketControlScript>();
            gui = Find<GameGuiScript>();
            Find<CreateObstacle>().enabled = obstacles;
        }

        /// <summary>
        /// The first test sees no control at 0.5 seconds and control at 3.3, so this wait covers
        /// the slide-in.
        /// </summary>
        void Control()
        {
            Do("wait 3.3");
            Assert.True(rocket.property.canControl);
        }

        /// <summary>
        /// Places one obstacle from the spawner's prefab at (x, y, 0), even while the spawner is
        /// disabled, and returns its ObstacleScript so a test can check bEnable afterwards.
        /// </summary>
        ObstacleScript Meteor(float x, float y)
        {
            Transform t = (Transform)Object.Instantiate(Find<CreateObstacle>().obstaclePrefab, new Vector3(x, y, 0), Quaternion.identity);
            return (ObstacleScript)t.GetComponent(typeof(ObstacleScript));
        }

        /// <summary>
        /// First throws when no treasure group has the name, so a misspelt name fails the test
        /// rather than reading 0.
        /// </summary>
        int Weight(string name) { return rocket.treasureArray.First(t => t.name == name).percentage; }

        [Fact]
        public void TheChosenCharacterSlidesInThenControlAndGoStart()
        {
            // Set before Start so the scene picks up the index; index 2 shows up in the log as
            // "Instantiate Rabbit2".
            GameGlobal.curCharacterIdx = 2;
            Start();
            Assert.True(Logged("Instantiate Rabbit2"));
            Do("wait 0.5");
            // Half a second in, the rabbit is still entering: x is near -18 at y 5.5, and it
            // cannot be steered yet.
            Assert.InRange(rocket.transform.position.x, -18.1, -17.9);
            Assert.Equal(5.5f, rocket.transform.position.y);
            Assert.False(rocket.property.canControl);
            Do("wait 2.8");
            Assert.True(rocket.property.canControl);
            // By 3.3 seconds the slide-in has ended at x -6.96 and control is on.
            Assert.Equal(-6.96f, rocket.transform.position.x);
            // Single fails if the GO message was sent more than once, and its timestamp must fall
            // between 3.2 and 3.3 seconds, next to the moment control begins.
            Assert.InRange(Times("SendMessage Set to GoText").Single(), 3.2, 3.3);
            Assert.Contains("Sprite GoTextPlane", Screen());
            // The GO banner is gone 1.6 seconds later.
            Do("wait 1.6");
            Assert.DoesNotContain("Sprite GoTextPlane", Screen());
        }

        [Fact]
        public void HoldingLiftsLettingGoFallsAndTheEdgesHold()
        {
            Start();
            Control();
            // Two seconds of holding space drive the rocket to the top edge, where y stays at
            // 7.17.
            Do("hold space", "wait 2");
            Assert.Equal(7.17f, rocket.transform.position.y);
            Do("release space", "wait 0.5");
            // After release the fall reaches exactly maxDownSpeed, so the downward velocity is
            // clamped rather than growing.
            Assert.True(rocket.transform.position.y < 7);
            Assert.Equal(rocket.property.maxDownSpeed, rocket.rigidbody.velocity.y);
            // A pointer press on the screen lifts like the space key, and the climb is clamped at
            // maxUpSpeed.
            Do("down 240 160", "wait 0.6");
            Assert.Equal(rocket.property.maxUpSpeed, rocket.rigidbody.velocity.y);
            Do("up 240 160", "wait 3");
            // Three seconds of falling after the pointer lifts leave the rocket resting on the
            // bottom edge at y -5.18.
            Assert.Equal(-5.18f, rocket.transform.position.y);
            // The z key also lifts the rocket off that bottom edge.
            Do("hold z", "wait 0.5", "release z");
            Assert.True(rocket.transform.position.y > -5);
        }

        [Fact]
        public void SpeedCreepsUpToFourteenWithSpeedEffectsAboveHalfTheMaximum()
        {
            Start();
            // Starting at 9.9 with a step of 1 lets the speed reach 14 within the five-second
            // wait.
            rocket.property.normalSpeed = 9.9f;
            rocket.property.addSpeedStep = 1;
            // boosterFull is raised to 1000 so the gauge is not expected to fill, leaving only the
            // normal climb to change the speed.
            gui.boosterFull = 1000;
            Control();
            // The speed effect is off when control begins and on half a second later.
            Assert.False(Find<SpeedEffectScript>().renderer.enabled);
            Do("wait 0.5");
            Assert.True(Find<SpeedEffectScript>().renderer.enabled);
            Do("wait 5");
            // 14 is where the climb has settled by the end of the wait.
            Assert.Equal(14f, GameGlobal.speed);
        }

        [Fact]
        public void CarrotsCountScoreAndRaiseThePitchBigCandyScoresWarningsShowTheEmotion()
        {
            Start();
            Control();
            // The first 2.8 seconds of steered flight pass three carrots in a row, giving both a
            // carrot count and a combo of 3.
            Do("wait 2.8");
            Assert.Equal(3, gui.getCarrotCount);
            Assert.Equal(3, gui.comboCount);
            // The engine pitch rises with the combo and sits at 1.15 at combo 3.
            Assert.InRange(rocket.audio.pitch, 1.149, 1.151);
            // Screen lists each sprite with its UV, so the digit shown in score place 5 is checked
            // through its texture coordinates.
            Assert.Contains("Sprite ScoreDigit5 uv=(0.14, 0.8)", Screen());
            Do("wait 1.2");
            // Further along the path a big candy is touched, which plays its sound and changes the
            // digit in place 4.
            Assert.True(Logged("sound BigCandyTouch"));
            Assert.Contains("Sprite ScoreDigit4 uv=(0.05, 0.8)", Screen());
            Do("wait 0.7");
            // 0.7 seconds later the Wow sound plays and the emotion sprite is visible with texture
            // Emotion6.
            Assert.True(Logged("sound Wow"));
            Assert.Equal("Emotion6", Find<EmotionScript>().renderer.material.mainTexture.name);
            Assert.True(Find<EmotionScript>().renderer.enabled);
        }

        [Fact]
        public void AHitCostsLifeShakesBlinksAndTheNextWaitsForTheBlink()
        {
            Start();
            Control();
            Do("wait 2");
            // Before any hit the camera rests at (0, 0, -10), and the shake moves it away from
            // there.
            Assert.Contains("Camera Main Camera at (0, 0, -10)", Screen());
            // y -5.18 is where the unheld rocket rests, so both meteors lie on its path, the
            // second a unit behind the first.
            Meteor(-5.5f, -5.18f);
            Meteor(-4.5f, -5.18f);
            Do("wait 0.1");
            // Only the first meteor counts: 100 - 20 = 80.
            Assert.Equal(80, rocket.property.lifeCount);
            Assert.DoesNotContain("Camera Main Camera at (0, 0, -10)", Screen());
            // The damaged flag and the tinted rabbit material mark the blink, during which further
            // hits are ignored.
            Assert.True(rocket.property.damaged);
            Assert.NotEqual(Color.white, rocket.chara.rabbitMaterial.color);
            Do("wait 0.3");
            // The second meteor arrives during the blink and leaves life at 80.
            Assert.Equal(80, rocket.property.lifeCount);
            Do("wait 1.5");
            // About 1.9 seconds after the hit the blink has ended and the camera is back at rest.
            Assert.False(rocket.property.damaged);
            Assert.Contains("Camera Main Camera at (0, 0, -10)", Screen());
        }

        [Fact]
        public void AtNoLifeTheRocketExplodesTheRoundIsStoredAndTheNextStartsAfresh()
        {
            // introSkip lets the menu's start click go straight to GameScene later in this test.
            Config.introSkip = true;
            // A previous best of 20 in first place and 5 saved carrots are the baseline for
            // checking what the round adds.
            Config.score.scoreArray[0] = 20;
            Config.carrotCount = 5;
            Start();
            Control();
            Do("wait 2.8");
            // A life of 10 is below one meteor's cost of 20, so this hit ends the round.
            rocket.property.lifeCount = 10;
            Meteor(-5.5f, -5.18f);
            Do("wait 0.1");
            // Unity's bool conversion of a destroyed object is false, so this checks that the
            // rocket was destroyed.
            Assert.False(rocket);
            Assert.True(Logged("Instantiate RocketExplosion"));
            Assert.True(Logged("SendMessage StartEffect(True) to GameOver"));
            Assert.True(Logged("anim HighScoreAnim"));
            Assert.True(Find<GameOverScript>().renderer.enabled);
            // LoadConfig reads what was saved at game over, not the values held in memory.
            Config.LoadConfig();
            // The round's 30 points become lastScore and are inserted above the old 20, pushing
            // the table down: {20, 0, 0, 0, 0} becomes {30, 20, 0, 0, 0}.
            Assert.Equal(30, Config.score.lastScore);
            Assert.Equal(new[] { 30, 20, 0, 0, 0 }, Config.score.scoreArray);
            // The three carrots picked up are added to the saved 5.
            Assert.Equal(8, Config.carrotCount);
            Do("wait 3.1");
            // After 3.1 seconds of the game-over display the game returns to the menu.
            Assert.Equal("GameMenuScene", session.Scene);

            // Starting again from the menu loads GameScene directly, because introSkip is set.
            Do("wait 0.2", "click 240 297", "wait 0.6");
            Assert.Equal("GameScene", session.Scene);
            // Speed is reset for the new round.
            Assert.Equal(0, GameGlobal.speed);
            // The previous round's objects went with the old scene, so the cached references are
            // refreshed before Control.
            rocket = Find<RocketControlScript>();
            gui = Find<GameGuiScript>();
            Control();
            Do("wait 2.8");
            // The new round counts carrots from zero again and meets the same three.
            Assert.Equal(3, gui.getCarrotCount);
        }

        [Fact]
        public void ARowOfPickupsMakesA20ComboAndFillsTheBooster()
        {
            Start();
            Control();
            // Ten seconds of unsteered flight run through a full row of pickups, ending in a 20
            // combo.
            Do("wait 10");
            Assert.True(Logged("sound ItemGetAll"));
            Assert.True(Logged("Instantiate ItemGetEffect_20Combo"));
            // The combo fills the booster, which pushes speed above normalSpeed.
            Assert.True(rocket.GetBoosterState());
            Assert.True(GameGlobal.speed > rocket.property.normalSpeed);
        }

        [Fact]
        public void ForceItemMakesEveryChestGiveThatItem()
        {
            Start();
            // forceItem replaces the chest's draw with Life, so the first chest met restores life.
            rocket.forceItem = ItemType.Life;
            rocket.property.lifeCount = 50;
            Control();
            Do("wait 3.5");
            // A Life item adds 30: 50 + 30 = 80.
            Assert.Equal(80, rocket.property.lifeCount);
            // The HeartMark item's itemEnable shows that Life is the item taken.
            Assert.True(Find<ItemScript>() && ((ItemScript)Named("HeartMark").GetComponent(typeof(ItemScript))).itemEnable);
        }

        [Fact]
        public void TheDrawFollowsTheWeights()
        {
            Start();
            // With every weight zero except Bomb, any draw proportional to the weights picks Bomb,
            // whatever random value is used.
            foreach (TreasureGroup group in rocket.treasureArray) group.percentage = group.name == "Bomb" ? 3 : 0;
            ObstacleScript meteor = Meteor(10, 5);
            // Called directly, without Control or any chest, so the draw is the only step that
            // decides the item.
            rocket.GetItemProcess(Vector3.zero);
            // The bomb clears the meteor placed far ahead, which shows the drawn item was Bomb.
            Assert.False(meteor.bEnable);
            Assert.True(Logged("Instantiate MeteorExplosion"));
        }

        [Fact]
        public void WeaponsFireAtObstaclesForTheirTimeThenDropAndRestoreTheWeight()
        {
            Start();
            Control();
            ObstacleScript meteor = Meteor(10, 5);
            // While a weapon is active its weight drops from 10 to 1, and when the weapon ends the
            // weight is put back to 10.
            rocket.SetItem(6);
            Assert.Equal(1, Weight("MachineGun"));
            // Within a second the machine gun has fired at the meteor ahead and shown the item
            // gauge.
            Do("wait 1");
            Assert.False(meteor.bEnable);
            Assert.True(Logged("Instantiate MachineGunBullet"));
            Assert.Contains("Sprite ItemGageBar", Screen());
            // After its full time the gun is dropped as MachineGunDrop, its weight is restored and
            // the gauge is hidden.
            Do("wait 11.1");
            Assert.True(Logged("Instantiate MachineGunDrop"));
            Assert.Equal(10, Weight("MachineGun"));
            Assert.DoesNotContain("Sprite ItemGageBar", Screen());

            // The laser item shows the MultiplyWeaponMark and follows the same lower-then-restore
            // rule over about 15 seconds.
            rocket.SetItem(16);
            Assert.True(((ItemScript)Named("MultiplyWeaponMark").GetComponent(typeof(ItemScript))).itemEnable);
            Assert.Equal(1, Weight("Laser_2X"));
            Do("wait 15.1");
            Assert.True(Logged("Instantiate LaserDrop"));
            Assert.Equal(10, Weight("Laser_2X"));
        }

        [Fact]
        public void BombLifeShieldAllCarrotAndBlackHole()
        {
            Start();
            Control();
            ObstacleScript first = Meteor(10, 5);
            // The bomb clears the meteor, and Times confirms only the one meteor placed here was
            // ever instantiated.
            rocket.SetItem(2);
            Assert.False(first.bEnable);
            Assert.True(Logged("Instantiate WallExplosion"));
            Assert.Single(Times("Instantiate Meteor at"));

            // Life is capped at 100: 90 + 30 = 120 is clamped to 100.
            rocket.property.lifeCount = 90;
            rocket.SetItem(3);
            Assert.Equal(100, rocket.property.lifeCount);

            // While the shield is active its weight is 1.
            rocket.SetItem(9);
            Assert.Equal(1, Weight("Shield"));
            // This meteor sits at the rocket's current height just ahead of it, so it reaches the
            // rocket within 0.1 seconds.
            ObstacleScript blocked = Meteor(-4.5f, rocket.transform.position.y);
            Do("wait 0.1");
            // The shield absorbs the hit: the meteor is disabled, life stays 100, the weight
            // returns to 10 and invincible is left set.
            Assert.False(blocked.bEnable);
            Assert.Equal(100, rocket.property.lifeCount);
            Assert.Equal(10, Weight("Shield"));
            Assert.True(rocket.property.invincible);

            ObstacleScript changed = Meteor(10, 3);
            // The carrot item turns the meteor into a carrot at the same x of 10, and the meteor
            // object itself is destroyed.
            rocket.SetItem(11);
            Do("wait 0.1");
            Assert.False(changed);
            Assert.True(Logged("Instantiate Carrot at (10"));

            rocket.SetItem(10);
            Assert.True(Logged("Instantiate BlackHole"));
            Assert.Equal(1, Weight("BlackHole"));
            // About ten seconds after the black hole appears, its object is gone and its weight is
            // restored.
            Do("wait 10.1");
            Assert.Null(Find<BlackHoleScript>());
            Assert.Equal(10, Weight("BlackHole"));
        }

        [Fact]
        public void MultiplyDoublesOrTriplesTheScoreForItsTimeThenGoesBackToOne()
        {
            Start();
            Control();
            rocket.SetItem(8);
            // The multiplier comes out as either 2 or 3, so the test accepts both.
            Assert.Contains(GameGlobal.scoreMultiply, new[] { 2f, 3f });
            Assert.Equal(1, Weight("Multiply"));
            // After about ten seconds the multiplier is back to 1 and the weight back to 10.
            Do("wait 10.1");
            Assert.Equal(1f, GameGlobal.scoreMultiply);
            Assert.Equal(10, Weight("Multiply"));
        }

        [Fact]
        public void DamageIsSkippedWhileDamagedInvincibleOrInABoughtSuperMode()
        {
            // The raw slot type 21 is set before Start so the round loads it into slot 0, which
            // key 1 uses later.
            Config.slot[0].type = (ShopItemType)21;
            Config.slot[0].count = 1;
            Start();
            Control();
            Collider meteor = (Collider)Meteor(10, 5).GetComponent(typeof(Collider));
            Collider wall = (Collider)Named("Wall").GetComponent(typeof(Collider));
            // Each of the three HitChracter calls is made with one skip condition in force:
            // damaged, then invincible, then the slot item used with key 1.
            rocket.property.damaged = true;
            rocket.HitChracter(meteor, false);
            rocket.property.damaged = false;
            rocket.property.invincible = true;
            rocket.HitChracter(meteor, false);
            rocket.property.invincible = false;
            Do("key 1");
            rocket.HitChracter(meteor, false);
            // None of the three hits cost life.
            Assert.Equal(100, rocket.property.lifeCount);
            Do("wait 0.1");
            // The used slot item makes the rabbit translucent.
            Assert.True(rocket.chara.rabbitMaterial.color.a < 1);
            // After ten seconds superMod is off, so the wall hit passed true costs 30: 100 - 30 =
            // 70.
            Do("wait 10");
            Assert.False(rocket.property.superMod);
            rocket.HitChracter(wall, true);
            Assert.Equal(70, rocket.property.lifeCount);
        }

        [Fact]
        public void SlotsAreUsedByClickOrKeyCountDownEmptyAndSave()
        {
            // Slot types share their numbering with ItemType, so an ItemType is cast to fill a
            // slot.
            Config.slot[0].type = (ShopItemType)ItemType.Life;
            Config.slot[0].count = 2;
            // Only slot 1 is enabled here; slot 0 is used without that flag.
            Config.slot[1].enable = true;
            Config.slot[1].type = (ShopItemType)ItemType.Bomb;
            Config.slot[1].count = 1;
            Start();
            Control();
            Assert.Contains("GUITexture Slot0 tex=Item_Life", Screen());
            rocket.property.lifeCount = 10;
            // Clicking the first slot's icon uses one Life: 10 + 30 = 40, and the count drops from
            // 2 to 1.
            Do("click 48 288");
            Assert.Equal(40, rocket.property.lifeCount);
            Assert.Equal(1, Config.slot[0].count);
            // Key 1 uses the last Life, bringing life to 70, and key 2 uses the Bomb, which leaves
            // both slots empty.
            Do("key 1", "key 2");
            Assert.Equal(70, rocket.property.lifeCount);
            // Empty slots are saved as None and their icons leave the screen.
            Config.LoadConfig();
            Assert.Equal(ShopItemType.None, Config.slot[0].type);
            Assert.Equal(ShopItemType.None, Config.slot[1].type);
            Assert.DoesNotContain("GUITexture Slot", Screen());
        }

        [Fact]
        public void NothingIsUsedWhilePausedOrDead()
        {
            Config.slot[0].type = (ShopItemType)ItemType.Life;
            Config.slot[0].count = 2;
            Start();
            Control();
            rocket.property.lifeCount = 10;
            // Enabling GamePauseScript pauses the round, and the key is ignored.
            Find<GamePauseScript>().enabled = true;
            Do("key 1");
            Assert.Equal(10, rocket.property.lifeCount);
            Find<GamePauseScript>().enabled = false;
            Do("key 1");
            Assert.Equal(40, rocket.property.lifeCount);
            // At zero life a key press leaves the slot count at 1, so no item is spent on a dead
            // rocket.
            rocket.property.lifeCount = 0;
            Do("key 1");
            Assert.Equal(1, Config.slot[0].count);
        }

        [Fact]
        public void LastingItemsAreUsedAtTheStartAndTheirMarksShareTheRow()
        {
            // These three slot items are used as soon as the round starts, without any key.
            Config.slot[0].type = ShopItemType.BoosterCharge;
            Config.slot[0].count = 1;
            Config.slot[1].enable = true;
            Config.slot[1].type = ShopItemType.HpDouble;
            Config.slot[1].count = 3;
            Config.slot[2].enable = true;
            Config.slot[2].type = ShopItemType.ChargeDouble;
            Config.slot[2].count = 1;
            Start();
            Do("wait 1.3");
            // By 1.3 seconds all three are applied: HpDouble doubles life to 200 and ChargeDouble
            // sets the charge value to 1.5.
            Assert.Equal(3, rocket.maintainItemCount);
            Assert.Equal(200, rocket.property.lifeCount);
            Assert.Equal(1.5f, gui.gageChargeValue);
            // The marks share one row, 3 units apart and centred on x 0: -3, 0 and 3.
            Assert.Equal(new Vector3(-3, 4, -4), Named("BoosterChargeMark").transform.position);
            Assert.Equal(new Vector3(0, 4, -4), Named("HpDoubleMark").transform.position);
            Assert.Equal(new Vector3(3, 4, -4), Named("ChargeDoubleMark").transform.position);
            Assert.DoesNotContain("GUITexture Slot", Screen());
            // All three slots are saved empty, because using them consumes them.
            Config.LoadConfig();
            Assert.All(Config.slot.Take(3), s => Assert.Equal(ShopItemType.None, s.type));
            Assert.False(rocket.GetBoosterState());
            // The BoosterCharge boost starts between 1.3 and 4.8 seconds and ends within three
            // more, bringing the speed back to normalSpeed.
            Do("wait 3.5");
            Assert.True(rocket.GetBoosterState());
            Assert.True(GameGlobal.speed > rocket.property.normalSpeed);
            Do("wait 3");
            Assert.False(rocket.GetBoosterState());
            Assert.Equal(rocket.property.normalSpeed, GameGlobal.speed);
        }

        [Fact]
        public void AFullGaugeBoostsBreaksObstaclesThenEnds()
        {
            Start();
            Control();
            // SetItem(0) gives a weapon, which the boost drops as RPGDrop.
            rocket.SetItem(0);
            // The gauge is set one short of full, so the GetItem call below fills it and starts
            // the boost.
            GameGlobal.boosterGage = gui.boosterFull - 1;
            // A meteor right on the rocket's path shows that the boost breaks obstacles without
            // costing life.
            ObstacleScript meteor = Meteor(-4, rocket.transform.position.y);
            gui.GetItem();
            Assert.True(rocket.GetBoosterState());
            Assert.True(Logged("Instantiate RPGDrop"));
            Assert.True(Logged("anim Speed"));
            Assert.DoesNotContain("Sprite ItemGageBar", Screen());
            Do("wait 0.3");
            Assert.False(meteor.bEnable);
            Assert.Equal(100, rocket.property.lifeCount);
            // The max flame particles show during the boost, and the normal flames return
            // afterwards.
            Assert.True(rocket.max_flamesParticle.renderer.enabled);
            Do("wait 3");
            Assert.False(rocket.GetBoosterState());
            Assert.True(rocket.normal_flamesParticle.renderer.enabled);
            Assert.False(rocket.max_flamesParticle.renderer.enabled);
        }

        [Fact]
        public void ABoughtTimeMachinePutsTheObstacleLevelBack()
        {
            Config.slot[0].type = (ShopItemType)22;
            Config.slot[0].count = 1;
            // The spawner is enabled here because the level only advances while it runs.
            Start(true);
            Do("wait 25");
            // After 25 seconds the spawner is at level 3.
            Assert.Equal(3, Find<CreateObstacle>().level);
            // Using the slot of raw type 22 puts the level back to 1.
            Do("key 1");
            Do("wait 0.1");
            Assert.Equal(1, Find<CreateObstacle>().level);
        }
    }
}
