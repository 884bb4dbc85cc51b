// GameScene: the rocket and everything it finds, the HUD, the item slots, a camera with CameraShake,
// and a few carrots, a chest, a big candy, two warnings, a wall and a row of carrots ahead of the rocket.
using System.Linq;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        public static readonly string[] TreasureNames =
        {
            "Missile", "BigCandy", "Bomb", "Life", "LuckyChance", "TripleMissile", "MachineGun", "Laser", "Multiply",
            "Shield", "BlackHole", "AllCarrot", "Vaccum", "Missile_2X", "TripleMissile_2X", "MachineGun_2X", "Laser_2X", "Vaccum_2X",
        };

        /// <summary>
        /// Builds a visible object with the given tag, a square collider of size by size and depth
        /// 10, a gravity-free rigidbody and script T. It returns the GameObject rather than T so
        /// that callers such as the wall can reshape the collider afterwards.
        /// </summary>
        static GameObject Mover<T>(string name, string tag, float x, float y, float size) where T : Component, new()
        {
            GameObject g = Visible(name, x, y);
            g.tag = tag;
            g.AddComponent<Collider>().size = new Vector3(size, size, 10);
            g.AddComponent<Rigidbody>().useGravity = false;
            g.AddComponent<T>();
            return g;
        }

        /// <summary>
        /// A non-generic lookup cast to T, used to reach components added elsewhere, such as the
        /// Renderer that Visible adds or the Collider that Mover adds.
        /// </summary>
        static T Get<T>(GameObject g) where T : Component
        {
            return (T)g.GetComponent(typeof(T));
        }

        /// <summary>
        /// Item marks sit at the origin with z -4, nearer the camera's z of -10 than the game-over
        /// screen at -3. Every mark shows for 1 second unless a caller passes another time, as the
        /// multiply marks do with 10.
        /// </summary>
        static T Mark<T>(string name, float showTime = 1) where T : ItemScript, new()
        {
            T mark = Visible(name, 0, 0, -4).AddComponent<T>();
            mark.showTime = showTime;
            return mark;
        }

        static Transform Character(int idx)
        {
            GameObject rabbit = Visible("Rabbit" + idx);
            Host.AddClips(rabbit.AddComponent<Animation>(), "idle", "Up", "Damage", "Speed", "Speed Idle", "Machine Gun", "Missile", "Laser");
            Transform root = Obj("RootDummy", 0, 0, 0, rabbit.transform).transform;
            // One material per rabbit is shared by its four weapon props, so changing it recolours
            // all four props of that rabbit and none of the other rabbits.
            Material material = new Material { name = "RabbitMaterial" + idx };
            foreach (string prop in new[] { "Laser", "RPG", "MachineGun", "Vaccum" })
                Get<Renderer>(Visible(prop, 0, 0, 0, root)).sharedMaterial = material;
            // Read from the inside out: RootDummy holds RabbitRootDummy, which holds
            // Rabbit_Booster, which holds BoosterDummy, and the booster flames hang from that last
            // one.
            Transform booster = Obj("BoosterDummy", 0, 0, 0, Obj("Rabbit_Booster", 0, 0, 0, Obj("RabbitRootDummy", 0, 0, 0, root).transform).transform).transform;
            // Obj sets the world position after parenting, and every parent here sits at the
            // origin, so both flames end up at x -1, behind the rabbit.
            Visible("MaxBoosterPrefab", -1, 0, 0, booster).AddComponent<FlameEffectScript>();
            Visible("NormalBoosterPrefab", -1, 0, 0, booster).AddComponent<FlameEffectScript>();
            return Host.MakePrefab(rabbit).transform;
        }

        /// <summary>
        /// Builds the game in this order: camera, HUD, game over, item slots, pause, the field
        /// ahead of the rocket, the meteor spawner, the game GUI, the missile spawner, and last the
        /// rocket, whose external links point at objects made earlier.
        /// </summary>
        static void GameScene()
        {
            GameObject camera = Obj("Main Camera", 0, 0, -10);
            camera.AddComponent<Camera>();
            CameraShake shake = camera.AddComponent<CameraShake>();
            shake.shakeTime = 0.5f;
            shake.shakeDist = 0.3f;

            // The HUD, drawn from one sprite atlas.
            LinkedSpriteManager sprites = Obj("SpriteManager").AddComponent<LinkedSpriteManager>();
            // A single 1024 by 1024 atlas is shared by every HUD script that receives this sprite
            // manager.
            sprites.material = new Material { mainTexture = new Texture2D(1024, 1024) { name = "HudAtlas" } };
            GameScoreScript score = Obj("GameScore", -4, 7).AddComponent<GameScoreScript>();
            score.spriteManager = sprites;
            score.scoreText = Obj("ScoreText", -6, 7).transform;
            // Seven digits spaced 0.85 apart from x -4: the first sits at -4 and the last at -4 +
            // 6 × 0.85 = 1.1.
            score.score = Enumerable.Range(0, 7).Select(i => Obj("ScoreDigit" + i, -4 + i * 0.85f, 7).transform).ToArray();
            HPGageScript hp = Obj("HPGage", -6, 6).AddComponent<HPGageScript>();
            hp.spriteManager = sprites;
            hp.hpGageBG = Obj("HPGageBG", -5, 6).transform;
            hp.hpGageBar = Obj("HPGageBar", -5, 6).transform;
            hp.hpGageText = Obj("HPGageText", -8, 6).transform;
            ItemGageScript itemGage = Obj("ItemGage", 0, -5).AddComponent<ItemGageScript>();
            itemGage.spriteManager = sprites;
            itemGage.itemGageBG = Obj("ItemGageBG", 0, -5).transform;
            itemGage.itemGageBar = Obj("ItemGageBar", 0, -5).transform;
            // GUITexture and GUIText positions are fractions of the screen, so 0.928, 0.078 places
            // the mark near the bottom right.
            itemGage.itemMark = Obj("ItemMark", 0.928f, 0.078f).AddComponent<GUITexture>();
            itemGage.itemMarkTextures = new[] { "Missile", "MachineGun", "TripleMissile", "Laser", "Vaccum" }.Select(n => Tex("Gage_" + n)).ToArray();
            GameObject rankObject = Obj("RankText", 5, 7);
            rankObject.AddComponent<CameraShake>().shakeTime = 0.2f;
            RankTextScript rank = rankObject.AddComponent<RankTextScript>();
            rank.spriteManager = sprites;
            rank.linkingTextures = Texs("Linking", 3);
            rank.linkingObject = Obj("Linking", 0.8f, 0.95f).AddComponent<GUITexture>();
            // Four rank digits from x 6, each 0.3 further right: 6, 6.3, 6.6 and 6.9.
            rank.RankCount = Enumerable.Range(0, 4).Select(i => Obj("RankDigit" + i, 6 + i * 0.3f, 7).transform).ToArray();
            rank.RankTextPlane = Obj("RankTextPlane", 5, 7).transform;
            rank.infinityPlane = Obj("InfinityPlane", 6, 7).transform;
            rank.nextRankObject = Obj("NextRank", 0.8f, 0.88f).AddComponent<GUITexture>();
            rank.nextRankTextObject = Obj("NextRankText", 0.85f, 0.88f).AddComponent<GUIText>();
            // The text and its shadow share one position; only the order of drawing can set them
            // apart.
            rank.nextRankTextShadowObject = Obj("NextRankTextShadow", 0.85f, 0.88f).AddComponent<GUIText>();
            GoTextScript go = Obj("GoText").AddComponent<GoTextScript>();
            go.spriteManager = sprites;
            go.textObject = Obj("GoTextPlane").transform;

            // The game uses two high-score particles; the test scene uses three.
            GameObject highScore = HighScoreText(2);
            GameObject gameOver = Visible("GameOver", 0, 0, -3);
            Get<Renderer>(gameOver).enabled = false;
            gameOver.AddComponent<GameOverScript>().highScoreText = highScore.transform;

            ItemSlotScript slots = Obj("ItemSlots").AddComponent<ItemSlotScript>();
            // Indexed by item type number from 0 to 22, not by slot.
            slots.itemTextures = ItemTextures();
            // Five slots along the bottom at x 0.1 to 0.5 in steps of 0.1, each 0.08 wide, which
            // leaves a gap of 0.02 between neighbours. Each slot's text and shadow sit at the
            // slot's own position.
            slots.slots = Enumerable.Range(0, 5).Select(i =>
            {
                GameObject slot = Obj("Slot" + i, 0.1f + i * 0.1f, 0.1f);
                slot.transform.localScale = new Vector3(0.08f, 0.12f, 1);
                return new itemSlot
                {
                    slotTexture = slot.AddComponent<GUITexture>(),
                    slotText = Obj("SlotText" + i, 0.1f + i * 0.1f, 0.1f).AddComponent<GUIText>(),
                    slotTextShadow = Obj("SlotTextShadow" + i, 0.1f + i * 0.1f, 0.1f).AddComponent<GUIText>(),
                };
            }).ToArray();
            // The pause script is in the scene from the start but disabled.
            Obj("GamePause").AddComponent<GamePauseScript>().enabled = false;

            // The field: what the rocket meets, in the order it meets it.
            Transform carrot = Host.MakePrefab(Mover<BonusScript>("Carrot", "BonusItem_Carrot", 0, 0, 1)).transform;
            // They lie along the bottom edge, where the rocket rests when nothing holds it up.
            for (int i = 0; i < 3; i++) Mover<BonusScript>("Carrot" + i, "BonusItem_Carrot", 8 + i * 1.5f, -5.18f, 1);
            // The chest is at x 15 and the big candy at x 19, both with a collider of 1.5, larger
            // than a carrot's 1.
            Mover<TreasureScript>("Chest", "Item", 15, -5.18f, 1.5f);
            GameObject bigCandy = Mover<BonusScript>("BigCandy", "BigCandy", 19, -5.18f, 1.5f);
            // The two warnings stand 0.5 apart with colliders 2 wide, so their areas overlap.
            Mover<BonusScript>("Warning0", "Warning", 23, -5.18f, 2);
            Mover<BonusScript>("Warning1", "Warning", 23.5f, -5.18f, 2);
            GameObject wall = Mover<ObstacleScript>("Wall", "Wall", 30, 0, 4);
            // The collider is replaced with one 2 wide and 30 tall, which at y 0 spans y -15 to
            // 15, the full height of the play area.
            Get<Collider>(wall).size = new Vector3(2, 30, 10);
            // With 100000 hit points the wall takes far more damage than it can receive in a
            // round.
            Get<ObstacleScript>(wall).hitPoint = 100000;
            Get<ObstacleScript>(wall).explosionPrefab = Prefab("WallExplosion");
            // Past the wall, a row long enough for a 20 combo.
            for (int i = 0; i < 22; i++) Mover<BonusScript>("RowCarrot" + i, "BonusItem_Carrot", 36 + i, -5.18f, 1);

            // Built at the origin only to become the template that CreateObstacle copies.
            GameObject meteor = Mover<ObstacleScript>("Meteor", "Obstacle", 0, 0, 1.5f);
            Get<ObstacleScript>(meteor).explosionPrefab = Prefab("MeteorExplosion");
            CreateObstacle create = Obj("CreateObstacle").AddComponent<CreateObstacle>();
            create.obstaclePrefab = Host.MakePrefab(meteor).transform;

            GameGuiScript gui = Obj("GameGUI").AddComponent<GameGuiScript>();
            gui.carrotPrefab = carrot;
            gui.bigCandy = bigCandy.transform;
            gui.boosterFull = 20;
            MissileSpawnScript missiles = Obj("MissileSpawn").AddComponent<MissileSpawnScript>();
            missiles.projectilePrefabs = new[] { "Missile", "MachineGunBullet", "TripleMissile", "LaserBeam", "VaccumShot" }.Select(Prefab).ToArray();

            // The rocket.
            GameObject rocketObject = Obj("Rocket");
            rocketObject.AddComponent<Rigidbody>().useGravity = false;
            rocketObject.AddComponent<Collider>().size = new Vector3(1.5f, 1, 10);
            // Script first gives the rocket an AudioSource with no clip, and only then the control
            // script.
            RocketControlScript rocket = Script<RocketControlScript>(rocketObject);
            rocket.charaArray = new[] { Character(0), Character(1), Character(2) };
            rocket.forceItem = ItemType.None;
            // Each treasure name gets an equal percentage of 10.
            rocket.treasureArray = TreasureNames.Select(n => new TreasureGroup { name = n, percentage = 10 }).ToArray();
            GameObject starDust = Obj("StarDust");
            // The particle emitter starts with emit turned off.
            starDust.AddComponent<ParticleEmitter>().emit = false;
            rocket.starDust_ParticleSystem = starDust.transform;
            CharaProperty p = rocket.property;
            // With 100 life, five obstacle hits of 20 take exactly 100 and four wall hits of 30
            // take 120, if each hit takes its full value.
            p.normalSpeed = 6; p.maxSpeed = 20; p.lifeCount = 100;
            p.damageValue_Wall = 30; p.damageValue_Obstacle = 20;
            // Upward and downward movement are symmetric: a power of 1000 each and a speed cap of
            // 6 either way.
            p.up_power = 1000; p.down_power = 1000; p.maxUpSpeed = 6; p.maxDownSpeed = -6;
            p.invincibleTime = 1.5f; p.shieldInvincibleTime = 1.5f; p.addSpeedStep = 0.1f; p.superModTime = 10;
            CharaSound s = rocket.sound;
            s.itemGetSound = Clip("ItemGet"); s.damageSound_Weak = Clip("DamageWeak"); s.damageSound_Medium = Clip("DamageMedium");
            s.damageSound_Strong = Clip("DamageStrong"); s.gameStartSound = Clip("GameStart"); s.wowSound = Clip("Wow");
            s.itemGetAll = Clip("ItemGetAll"); s.BigCandyTouch = Clip("BigCandyTouch");

            CharaExternal e = rocket.external;
            e.explosionPrefab = Prefab("RocketExplosion");
            e.damageSparkPrefab = Prefab("DamageSpark");
            e.speedEffectObject = Visible("SpeedEffect").AddComponent<SpeedEffectScript>().transform;
            e.gameOverObject = gameOver.transform;
            EmotionScript emotion = Visible("Emotion", -6, 7).AddComponent<EmotionScript>();
            emotion.emotionTextures = Texs("Emotion", 9);
            e.emotionObject = emotion.transform;
            e.bombObject = Mark<ItemScript>("BombMark").transform;
            e.shieldMarkObject = Mark<ItemScript>("ShieldMark").transform;
            // The shield is a child of the rocket with its own 3 by 3 collider, larger than the
            // rocket's 1.5 by 1, so the shield reaches objects before the rocket does.
            ItemScript shield = Visible("Shield", 0, 0, 0, rocketObject.transform).AddComponent<ItemScript>();
            shield.gameObject.AddComponent<Collider>().size = new Vector3(3, 3, 10);
            e.shieldObject = shield.transform;
            e.missileObject = Mark<ItemScript>("MissileMark").transform;
            e.tripleMissileMarkObject = Mark<ItemScript>("TripleMissileMark").transform;
            e.machineGunMarkObject = Mark<ItemScript>("MachineGunMark").transform;
            e.laserMarkObject = Mark<ItemScript>("LaserMark").transform;
            e.heartObject = Mark<ItemScript>("HeartMark").transform;
            e.allCarrotMarkObject = Mark<ItemScript>("AllCarrotMark").transform;
            e.bigCandyMarkObject = Mark<ItemScript>("BigCandyMark").transform;
            e.blackHoleMarkObject = Mark<ItemScript>("BlackHoleMark").transform;
            e.luckyChanceMarkObject = Mark<LuckyChanceItemScript>("LuckyChanceMark").transform;
            // The multiply marks show for 10 seconds; every other mark uses the default of 1.
            e.multiply2MarkObject = Mark<MultiplyItemScript>("Multiply2Mark", 10).transform;
            e.multiply3MarkObject = Mark<MultiplyItemScript>("Multiply3Mark", 10).transform;
            e.vaccumMarkObject = Mark<ItemScript>("VaccumMark").transform;
            e.multiplyWeaponMarkObject = Mark<MultiplyWeaponItemScript>("MultiplyWeaponMark").transform;
            e.goText = go.transform;
            e.itemGetEffect_Normal = Prefab("ItemGetEffect_Normal");
            e.itemGetEffect_20Combo = Prefab("ItemGetEffect_20Combo");
            e.treasureGetEffect = Prefab("TreasureGetEffect");
            e.bigCandyGetEffect = Prefab("BigCandyGetEffect");
            GameObject blackHole = Visible("BlackHole");
            blackHole.AddComponent<BlackHoleScript>();
            // The black hole is built, given its script, and passed on only as a prefab for the
            // rocket to spawn.
            e.blackHolePrefab = Host.MakePrefab(blackHole).transform;
            e.rpgDropPrefab = Prefab("RPGDrop");
            e.machineGunDropPrefab = Prefab("MachineGunDrop");
            e.laserDropPrefab = Prefab("LaserDrop");
            e.vaccumDropPrefab = Prefab("VaccumDrop");
            e.superModObject = Mark<ItemScript>("SuperModMark").transform;
            e.timeMachineObject = Mark<ItemScript>("TimeMachineMark").transform;
            e.boosterChargeObject = Mark<ItemScript>("BoosterChargeMark").transform;
            e.hpDoubleObject = Mark<ItemScript>("HpDoubleMark").transform;
            e.chargeDoubleObject = Mark<ItemScript>("ChargeDoubleMark").transform;
            // These four marks use ItemMarkMoveObject instead of a plain ItemScript.
            e.hpLightningMarkObject = Mark<ItemMarkMoveObject>("HpLightningMark").transform;
            e.boosterLightningMarkObject = Mark<ItemMarkMoveObject>("BoosterLightningMark").transform;
            e.hpDoubleMarkObject = Mark<ItemMarkMoveObject>("HpDoubleMoveMark").transform;
            e.boosterDoubleMarkObject = Mark<ItemMarkMoveObject>("BoosterDoubleMoveMark").transform;

            // A child of the rocket at x 1 with a 3 by 2 collider, so it extends ahead of the
            // rocket's own collider.
            GameObject booster = Obj("BoosterCollider", 1, 0, 0, rocketObject.transform);
            booster.AddComponent<Collider>().size = new Vector3(3, 2, 10);
            booster.AddComponent<BoosterColliderScript>();
        }
    }
}
