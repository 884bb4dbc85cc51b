// The scenes, built in code as the editor would have saved them: the objects, their scripts, their
// inspector values, and blank placeholder textures, clips and prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Maps each scene name to the method that builds it. Names, Known and Build all read this
        /// table. Build indexes the dictionary directly, so a name missing from it throws a
        /// KeyNotFoundException; callers check Known first, as Main and Session.Frame do.
        /// </summary>
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
        {
            { "TestScene", TestScene },
            { "GameMenuScene", GameMenuScene },
            { "IntroScene", IntroScene },
            { "MainMenuScene", MainMenuScene },
            { "GameScene", GameScene },
        };

        public static IEnumerable<string> Names { get { return builders.Keys; } }
        public static bool Known(string scene) { return builders.ContainsKey(scene); }
        public static void Build(string scene) { builders[scene](); }

        public static IEnumerable<LinkedSpriteManager> SpriteManagers()
        {
            // Finds every sprite manager in the current scene; Session.Screen reads their sprites
            // from here.
            return UnityEngine.Object.FindObjectsOfType(typeof(LinkedSpriteManager)).Cast<LinkedSpriteManager>();
        }

        // Placeholders: a blank texture, a silent clip, an object that only renders.
        static Texture2D Tex(string name) { return new Texture2D(8, 8) { name = name }; }
        /// <summary>
        /// Numbers the names from 0, so Texs("Emotion", 9) makes Emotion0 through Emotion8.
        /// </summary>
        static Texture2D[] Texs(string name, int count) { return Enumerable.Range(0, count).Select(i => Tex(name + i)).ToArray(); }
        static AudioClip Clip(string name) { return new AudioClip { name = name }; }

        /// <summary>
        /// The parent is set before the position, and setting transform.position places the object
        /// in world space, so x, y and z are world coordinates even when a parent is given.
        /// </summary>
        static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
        {
            GameObject g = new GameObject(name);
            if (parent != null) g.transform.parent = parent;
            g.transform.position = new Vector3(x, y, z);
            return g;
        }

        /// <summary>
        /// The Renderer is what makes an object show up in Session.Screen's object lines whenever
        /// that renderer is enabled.
        /// </summary>
        static GameObject Visible(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
        {
            GameObject g = Obj(name, x, y, z, parent);
            g.AddComponent<Renderer>();
            return g;
        }

        static Transform Prefab(string name)
        {
            // Every prefab made here is a bare visible object with only a name and a renderer.
            return Host.MakePrefab(Visible(name)).transform;
        }

        static T Script<T>(GameObject g, string clip = null) where T : Component, new()
        {
            // The AudioSource is added only when the object has none. A second Script call on the
            // same object therefore keeps the first source and its clip, and its own clip argument
            // is dropped.
            if (g.GetComponent(typeof(AudioSource)) == null) g.AddComponent<AudioSource>().clip = clip != null ? Clip(clip) : null;
            return g.AddComponent<T>();
        }

        static void MainCamera()
        {
            GameObject camera = Obj("Main Camera", 0, 0, -10);
            // Unity's Camera.main finds the camera by this tag.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraFadeScript>().fadeTexture = Tex("FadeBlack");
        }

        static void Popup()
        {
            Script<PopUpScript>(Obj("PopUp")).buttonClick = Clip("PopupClick");
        }

        /// <summary>Item type numbers run from 0 to 22; 21 and 22 have no name in ItemType.</summary>
        const int ItemCount = 23;
        /// <summary>
        /// For example, 21 gives "SuperMode", 22 gives "TimeMachine", and any other number gives
        /// the ItemType enum's name for that value.
        /// </summary>
        static string ItemName(int type) { return type == 21 ? "SuperMode" : type == 22 ? "TimeMachine" : ((ItemType)type).ToString(); }

        /// <summary>Item textures indexed by ItemType's number, named after it.</summary>
        static Texture2D[] ItemTextures()
        {
            // Makes 23 textures, where entry i is named after item type i, so the index equals the
            // type number.
            return Enumerable.Range(0, ItemCount).Select(i => Tex("Item_" + ItemName(i))).ToArray();
        }

        /// <summary>The high-score text with its animation, particles and sound.</summary>
        static GameObject HighScoreText(int particles)
        {
            // Placed at z -2, behind the item marks at -4 and the game-over screen at -3 as seen
            // from a camera at z -10.
            GameObject highScore = Visible("HighScoreText", 0, 3, -2);
            Host.AddClips(highScore.AddComponent<Animation>(), "HighScoreAnim");
            HighScoreTextScript text = Script<HighScoreTextScript>(highScore);
            text.particleIntervalTime = 0.3f;
            text.particles = Enumerable.Range(0, particles).Select(i => Prefab("HighScoreParticle" + i)).ToArray();
            // The two corners bound an area 10 wide, from x -5 to 5, and 4 tall, from y 1 to 5.
            text.location_TopLeft = new Vector2(-5, 5);
            text.location_BottomLight = new Vector2(5, 1);
            // The clip goes to the script's own field; the AudioSource that Script adds keeps no
            // clip.
            text.audioClip = Clip("HighScoreParticleSound");
            return highScore;
        }

        static void TestScene()
        {
            // The test objects stand at the four corners (±9, ±3), with the others nearer the
            // middle.
            Script<BoosterReadyTestScript>(Obj("BoosterReadyTest", -9, 3)).damageSparkPrefab = Prefab("BoosterReadySpark");

            GameObject highScore = HighScoreText(3);
            Script<HighScoreTestScript>(Obj("HighScoreTest")).@object = highScore.transform;

            ItemEffectTestScript items = Script<ItemEffectTestScript>(Obj("ItemEffectTest", 0, -3));
            items.itemGetEffect_NormalPrefab = Prefab("ItemGetEffect_Normal");
            items.itemGetEffect_20ComboPrefab = Prefab("ItemGetEffect_20Combo");
            items.itemTextEffectPrefab = Prefab("ItemTextEffect");

            Script<MeteorExplosionTestScript>(Obj("MeteorExplosionTest", 9, 3)).expPrefab = Prefab("MeteorExplosion");
            Script<RocketDamageSparkTestScript>(Obj("RocketDamageSparkTest", -9, -3)).damageSparkPrefab = Prefab("RocketDamageSpark");
            Script<RocketExplosionTestScript>(Obj("RocketExplosionTest", 9, -3)).expPrefab = Prefab("RocketExplosion");

            GameObject treasure = Visible("Treasure");
            treasure.tag = "Item";
            // The treasure keeps the collider's default size, and it serves only as the prefab the
            // respawn test copies.
            treasure.AddComponent<Collider>();
            treasure.AddComponent<TreasureScript>();
            Script<TreasureRespawnTestScript>(Obj("TreasureRespawnTest", 6, 0)).Treasure = Host.MakePrefab(treasure).transform;
        }

        static void GameMenuScene()
        {
            MainCamera();
            Popup();
            GameObject menu = Obj("GameMenu");
            GameMenuScript game = Script<GameMenuScript>(menu);
            game.itemBuySound = Clip("ItemBuy");
            game.buyCancelSound = Clip("BuyCancel");
            game.buttonClik = Clip("ButtonClick");
            game.buySuccess = Clip("BuySuccess");
            // The index becomes the enum value: costs 0, 500, 0 give theme 0 for free, theme 1 for
            // 500 and theme 2 for free. Characters follow the same pattern with 800.
            game.shopThemeList = new[] { 0, 500, 0 }.Select((cost, i) => new ShopThemeClass { themeType = (ShopThemeType)i, cost = cost }).ToArray();
            game.shopCharacterList = new[] { 0, 800, 0 }.Select((cost, i) => new ShopCharacterClass { characterType = (ShopCharacterType)i, cost = cost }).ToArray();
            game.shopItemList = GameMenuShop();
            game.itemTexture = ItemTextures();
            game.themeTexture = Texs("Theme", 3);
            game.characterTexture = Texs("Character", 3);
            game.fadeTextures = new[] { Tex("FadeIntro"), Tex("FadeGame") };
            game.lockTexture = Tex("Lock");
            game.carrotTexture = Tex("Carrot");
            game.itemExitTexture = Tex("ItemExit");
            game.itemSelectTexture = Tex("ItemSelect");
            game.dragHereTexture = Tex("DragHere");

            // The IAP script sits on the same object as the menu and shares its three sounds. It
            // is added directly, so it uses the AudioSource that Script already put there, and it
            // starts disabled.
            IAPScript iap = menu.AddComponent<IAPScript>();
            iap.buttonClik = game.buttonClik;
            iap.itemBuySound = game.itemBuySound;
            iap.buySuccess = game.buySuccess;
            iap.loadingTextures = Texs("Loading", 5);
            iap.enabled = false;
        }

        static ShopItemClass[] GameMenuShop()
        {
            // Twelve items; types 21 and 22 are cast from plain numbers because ItemType has no
            // names for them.
            return new[]
            {
                ShopItem(ItemType.Missile, 300, 3, "Fires missiles for 12 seconds"),
                ShopItem(ItemType.Bomb, 500, 2, "Blows up everything ahead"),
                ShopItem(ItemType.Life, 400, 3, "Gives back 30 life"),
                ShopItem(ItemType.TripleMissile, 600, 2, "Fires three missiles at once for 12 seconds, at every obstacle ahead"),
                ShopItem(ItemType.MachineGun, 700, 2, "A machine gun for 12 seconds"),
                ShopItem(ItemType.Laser, 800, 2, "A laser for 7 seconds"),
                ShopItem(ItemType.Vaccum, 900, 1, "A vaccum for 15 seconds"),
                ShopItem(ItemType.BoosterCharge, 1000, 1, "Starts the round with a full booster"),
                ShopItem(ItemType.HpDouble, 1200, 1, "Doubles your life"),
                ShopItem(ItemType.ChargeDouble, 1500, 1, "The booster charges faster"),
                ShopItem((ItemType)21, 1800, 1, "Super mode: no damage for 10 seconds"),
                ShopItem((ItemType)22, 2000, 1, "Time machine: the obstacles come as slowly as at the start"),
            };
        }

        static ShopItemClass ShopItem(ItemType type, int cost, int count, string text)
        {
            // paddingValue is where a long text's scroll starts again.
            return new ShopItemClass { type = (ShopItemType)type, cost = cost, count = count, itemText = text, paddingValue = -text.Length * 7 };
        }

        static void IntroScene()
        {
            MainCamera();
            Popup();
            IntroScript intro = Script<IntroScript>(Obj("Intro"), "IntroButton");
            // Page 0 sits at x 0, z 0; pages 1 and 2 both wait at x 19, at z -1 and -2.
            intro.introTextureObject = Enumerable.Range(0, 3).Select(i => Visible("IntroPage" + i, i == 0 ? 0 : 19, 0, -i).transform).ToArray();
            intro.dragShowTime = 3;
            intro.dragBG = Obj("DragBG", 0.5f, 0.1f).AddComponent<GUITexture>();
            intro.dragBG.texture = Tex("DragBG");
            intro.dragText = Obj("DragText", 0.5f, 0.1f).AddComponent<GUIText>();
        }

        static void MainMenuScene()
        {
            Popup();
            Script<TwitterScript>(Obj("Twitter")).buttonClick = Clip("ButtonClick");
            OptionScript option = Script<OptionScript>(Obj("Option"), "ButtonClick");
            option.buttonClickSound = Clip("ButtonClick");
            option.itemBuySound = Clip("ItemBuy");
            option.buyCancelSound = Clip("BuyCancel");
            option.howToPlay.howToPlayTextures = Texs("HowToPlay", 3);
            option.howToPlay.LabelShowTime = 2;
            option.syncTextures = Texs("Sync", 2);
            // Gives the rank a score array of one element and the shop toggles three flags, all
            // starting at 0 or false.
            option.rank.score = new int[1];
            option.ShopToggleIdx = new bool[3];
            option.shopSlotBG = Tex("ShopSlotBG");
            option.GuiStyleRank_FBBg.normal.background = Tex("FBRow");
            option.GuiStyleRank_FBBg_Me.normal.background = Tex("FBRowMe");
            option.shopItemTexture = ItemTextures();
            // One entry per type number, in order: the refund reads the entry at the slot type's number.
            // Items the game menu sells cost the same here.
            ShopItemClass[] sold = GameMenuShop();
            // Builds one entry per type number from 0 to 22. A type the game menu sells keeps its
            // price and count, so type 22 costs 2000 with count 1; any other type gets a cost of
            // 200, a count of 2 and its own name as its text.
            option.shopItemList = Enumerable.Range(0, ItemCount).Select(t =>
            {
                ShopItemClass item = sold.FirstOrDefault(s => (int)s.type == t) ?? ShopItem((ItemType)t, 200, 2, ItemName(t));
                return new ShopListClass { itemName = ItemName(t), itemText = item.itemText, cost = item.cost, count = item.count, type = item.type };
            }).ToArray();
        }
    }
}
