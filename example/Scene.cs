/*
 * Builds every object in code under a few roots: the camera, the canvas, the world, the SDK object
 * and the game manager. Each root is created inactive by Root. The Build* helpers then hang
 * children and components under those roots and fill in the scripts' fields and button listeners.
 * Only at the end of Build are the roots switched on, one after another. The static Canvas field
 * is the link to Program, whose Find and Dump walk down from it. BuildDemo is the other path: it
 * builds a smaller scene and points Canvas at its own root.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the game's Unity scene holds: the camera, the play field, the SDK object,
/// the background and the canvas with its 18 screens, each script's fields set and each handler
/// wired to a button. Sprites and clips are blank placeholders.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Set by Build or BuildDemo, and null until one of them runs. Screen&lt;T&gt; parents under
    /// it, so Build assigns it before the first Screen call.
    /// </summary>
    public static Transform Canvas;

    static Sprite Blank(string name)
    {
        // Each call makes its own 4x4 texture and uses all of it, with the pivot at the centre, so
        // no two placeholders share a texture.
        Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// Names run from name0 to name(count-1); for example, Blanks("Fan", 3) gives Fan0, Fan1 and
    /// Fan2. The count sets the length of the array the receiving script gets.
    /// </summary>
    static Sprite[] Blanks(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = Blank(name + i);
        }
        return sprites;
    }

    /// <summary>
    /// A root that stays inactive while it is built, so its scripts wake once their fields are set.
    /// </summary>
    static Transform Root(string name)
    {
        GameObject go = new GameObject(name);
        // It is switched off before anything is added, so components added beneath it don't run
        // Awake or OnEnable until the root is activated.
        go.SetActive(false);
        return go.transform;
    }

    /// <summary>
    /// With worldPositionStays false, the new node keeps an identity local transform under its
    /// parent. A node made inactive here stays asleep even after its root is switched on.
    /// </summary>
    static GameObject Node(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return Node(parent, name, active).AddComponent<T>();
    }

    /// <summary>
    /// The position is set after parenting, so x and y are relative to the parent; Basket depends
    /// on this to place the rim relative to the stand.
    /// </summary>
    static Transform At(Transform parent, string name, float x, float y)
    {
        Transform t = Node(parent, name).transform;
        t.localPosition = new Vector3(x, y, 0);
        return t;
    }

    /// <summary>
    /// A text; a caption is translated by a LanguageCtrl.
    /// </summary>
    static Text Label(Transform parent, string name, string text = "", bool caption = false)
    {
        Text label = Add<Text>(parent, name);
        label.text = text;
        // The LanguageCtrl is added after the text is set, so it finds the source text already on
        // the label.
        if (caption)
        {
            label.gameObject.AddComponent<LanguageCtrl>();
        }
        return label;
    }

    /// <summary>
    /// The text starts empty; the UIData added beside it fills it according to the style.
    /// </summary>
    static Text Data(Transform parent, string name, GameDataManager.DataStyle style)
    {
        Text label = Add<Text>(parent, name);
        label.gameObject.AddComponent<UIData>().ShowData = style;
        return label;
    }

    static Button Btn(Transform parent, string name, UnityAction onClick, string caption = null, bool active = true)
    {
        // The Image gives the button a graphic. A caption becomes a child named Text, so its path
        // is the button's path followed by /Text.
        Button button = Node(parent, name, active).AddComponent<Button>();
        button.gameObject.AddComponent<Image>();
        button.onClick.AddListener(onClick);
        if (caption != null)
        {
            Label(button.transform, "Text", caption, true);
        }
        return button;
    }

    static Image Img(Transform parent, string name, bool active = true)
    {
        return Add<Image>(parent, name, active);
    }

    static Animation Anim(GameObject go)
    {
        Animation anim = go.AddComponent<Animation>();
        // Every Animation gets an empty clip of its own, so the clip field is never null.
        anim.clip = new AnimationClip();
        return anim;
    }

    static InputField Input(Transform parent, string name, UnityAction<string> onEndEdit)
    {
        InputField field = Add<InputField>(parent, name);
        field.onEndEdit.AddListener(onEndEdit);
        return field;
    }

    /// <summary>
    /// Screens start inactive, and they are children of Canvas in the order of these calls. The
    /// CanvasGroup's alpha and the SceneCtrl component are what Program.Dump checks to decide
    /// whether a child is shown and whether it is a screen or an overlay.
    /// </summary>
    static T Screen<T>(string name) where T : SceneCtrl
    {
        GameObject go = Node(Canvas, name, false);
        go.AddComponent<CanvasGroup>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Builds the game's scene and wakes it; the first frame's Start opens the home screen.
    /// </summary>
    public static void Build()
    {
        // One material is shared by the ball, each board and each rim collider, and it is also
        // handed to the GM panel, so they all hold the same instance.
        PhysicMaterial pm = new PhysicMaterial();

        // Camera, with the anchor at the top-right corner of the screen: 100 pixels a unit.
        Transform camera = Root("Main Camera");
        camera.position = new Vector3(0, 0, -10);
        Transform anchorR = Node(camera, "AnchorR").transform;
        // At 100 pixels a unit, half the screen is width/200 by height/200 units. For a 720x1560
        // screen that puts the anchor at (3.6, 7.8).
        anchorR.position = new Vector3(UnityEngine.Screen.width / 200f, UnityEngine.Screen.height / 200f, 0);
        camera.gameObject.AddComponent<CameraCtrl>().AnchorR = anchorR;

        Canvas = Root("Canvas");
        SetCanvas setCanvas = Canvas.gameObject.AddComponent<SetCanvas>();
        setCanvas.URAnchor = anchorR;
        setCanvas.MainCanvas = Canvas;

        // Background and spectators.
        Transform world = Root("World");
        SpriteRenderer background = Add<SpriteRenderer>(world, "Background");
        for (int i = 0; i < 3; i++)
        {
            // The fans stand at x = -2, 0 and 2, at y = -5.5. Each fan's renderer sits on a Sprite
            // child under the positioned node, and each fan gets its own three placeholder
            // sprites.
            SpriteRenderer fan = Add<SpriteRenderer>(At(world, "Fan" + i, i * 2 - 2, -5.5f), "Sprite");
            fan.gameObject.AddComponent<BGCharacter>().SPState = Blanks("Fan", 3);
        }
        Add<SpriteRenderer>(world, "Car").gameObject.AddComponent<BGCar>();

        // The SDK object: the UC channel's payment and the provider modules.
        Transform sdk = Root(VELMENEX.DevKit.TJDK.Name);
        sdk.gameObject.AddComponent<VELMENEX.SDK.UCGameSaSdk.Manager>();
        sdk.gameObject.AddComponent<AdsProvider>();
        sdk.gameObject.AddComponent<GsaProvider>();

        Transform managerRoot = Root("GameManager");
        GameManager gm = managerRoot.gameObject.AddComponent<GameManager>();
        AudioManager audio = managerRoot.gameObject.AddComponent<AudioManager>();
        managerRoot.gameObject.AddComponent<ShareManager>();
        managerRoot.gameObject.AddComponent<GameAddSet>();
        // Each clip is 22050 samples at 44100 Hz, which is half a second, mono. No data is set on
        // them.
        audio.AudioCp = new AudioClip[20];
        for (int i = 0; i < audio.AudioCp.Length; i++)
        {
            audio.AudioCp[i] = AudioClip.Create("Clip" + i, 22050, 1, 44100, false);
        }
        // The manager receives 39 ball sprites and 5 background sprites.
        gm.BallSp = Blanks("Ball", 39);
        gm.BGsp = Blanks("BG", 5);
        gm.Background = background;

        HomeCtrl home = Screen<HomeCtrl>("Home");
        GameCtrl game = Screen<GameCtrl>("Game");
        PauseCtrl pause = Screen<PauseCtrl>("Pause");
        FinishCtrl finish = Screen<FinishCtrl>("Finish");
        ResurrectionCtrl resurrection = Screen<ResurrectionCtrl>("Resurrection");
        RewardCtrl reward = Screen<RewardCtrl>("Reward");
        Reward2Ctrl reward2 = Screen<Reward2Ctrl>("Reward2");
        BuyBallCtrl buyBall = Screen<BuyBallCtrl>("BuyBall");
        ShopCtrl shop = Screen<ShopCtrl>("Shop");
        BallSkinCtrl ballSkin = Screen<BallSkinCtrl>("BallSkin");
        SceneSkinCtrl sceneSkin = Screen<SceneSkinCtrl>("SceneSkin");
        AchievementCtrl achievement = Screen<AchievementCtrl>("Achievement");
        MatchCtrl match = Screen<MatchCtrl>("Match");
        MatchFinish matchFinish = Screen<MatchFinish>("MatchFinish");
        DataCtrl data = Screen<DataCtrl>("Data");
        GiftPackageCtrl redeem = Screen<GiftPackageCtrl>("Redeen");
        TeachCtrl teach = Screen<TeachCtrl>("Teach");
        GMCtrl gmPanel = Screen<GMCtrl>("GM");
        // The order of this array must follow GameManager.SceneName, because the Help and GM
        // buttons index it with (int)GameManager.SceneName.Teach and .GM.
        gm.Scenes = new SceneCtrl[] { home, game, pause, finish, resurrection, reward, reward2, buyBall, shop, ballSkin, sceneSkin, achievement, match, matchFinish, data, redeem, teach, gmPanel };

        // The no-ad tip and the promo are active children of Canvas without a SceneCtrl, so Dump
        // lists them as overlays. They come after the 18 screens in sibling order.
        gm.NoAdTip = Label(Canvas, "NoAd", "暂无广告，请稍后再试", true).gameObject;
        BuildPromo(gm);
        // Each builder only adds nodes, sets fields and wires listeners; all of this happens while
        // every root is still inactive.
        BuildHome(home, gm, audio, achievement);
        BuildGame(game, gm, camera, pm);
        BuildRounds(pause, finish, resurrection, reward, reward2, buyBall);
        BuildShop(shop);
        BuildPickers(ballSkin, sceneSkin);
        BuildAchievement(achievement);
        BuildMatch(match, matchFinish);
        BuildOthers(data, redeem, teach, gmPanel, pm);

        // Each SetActive wakes that root's active scripts at once, in this order: camera, SDK,
        // manager, world and then canvas. The screens were made inactive, so they stay asleep
        // until they are opened.
        camera.gameObject.SetActive(true);
        sdk.gameObject.SetActive(true);
        managerRoot.gameObject.SetActive(true);
        world.gameObject.SetActive(true);
        Canvas.gameObject.SetActive(true);
        // The shop wakes at load, so ShopCtrl.instance exists before any purchase uses it.
        shop.gameObject.SetActive(true);
        // Switching it off again keeps the shop out of Dump, which skips children that are not
        // activeSelf.
        shop.gameObject.SetActive(false);
    }

    static void BuildPromo(GameManager gm)
    {
        TjminiCon promo = Add<TjminiCon>(Canvas, "Promo");
        gm.adObj = promo.gameObject;
        Transform t = promo.transform;
        promo.tjminiIcon = Img(t, "Icon");
        // The promo buttons are wired to empty delegates, so a tap here calls nothing from this
        // file.
        promo.tjminiButton = Btn(promo.tjminiIcon.transform, "Open", delegate { });
        promo.closeIcon = Btn(promo.tjminiIcon.transform, "Close", delegate { });
        promo.insterImage = Img(t, "Insert");
        promo.insterBtn = Btn(promo.insterImage.transform, "Open", delegate { });
        promo.insterClose = Btn(promo.insterImage.transform, "Close", delegate { });
        // This image starts inactive, so the button under it is neither walked nor tappable by
        // path until something activates it.
        promo.weixinImage = Img(t, "WeChat", false);
        promo.weixinButton = Btn(promo.weixinImage.transform, "Open", delegate { });
    }

    static void BuildHome(HomeCtrl home, GameManager gm, AudioManager audio, AchievementCtrl achievement)
    {
        Transform t = home.transform;
        Btn(t, "Play", home.EnterGame, "开始游戏");
        // Btn_Mode holds the button's Image, not the Button. The mode text is a Data child named
        // Text.
        home.Btn_Mode = Btn(t, "Mode", home.ChangeMode).GetComponent<Image>();
        Data(home.Btn_Mode.transform, "Text", GameDataManager.DataStyle.Mode);
        Button tournament = Btn(t, "Match", home.Mode, "比赛");
        // Lock and Tips are children of the tournament button, so they are shown only while that
        // button is.
        home.Lock = Img(tournament.transform, "Lock").gameObject;
        home.Tips = Label(tournament.transform, "Tips", "成就达到野球场高手后解锁", true).gameObject;
        Anim(home.Tips);
        // The achievement button's path is Home/Anchor/AnchorML/Achievement.
        Transform anchor = Node(t, "Anchor").transform;
        Button title = Btn(Node(anchor, "AnchorML").transform, "Achievement", home.Achievement);
        Data(title.transform, "Title", GameDataManager.DataStyle.AchieveTitle);
        // The red tip sits on the Home screen, but it is stored in the achievement screen's field.
        achievement.RedTip = Img(title.transform, "RedTip").gameObject;
        Data(Node(anchor, "AnchorMR").transform, "Text", GameDataManager.DataStyle.Gold);
        Data(t, "Record", GameDataManager.DataStyle.Record);
        Btn(t, "Shop", home.Shop, "商店");
        // The Off image under the Sound button goes to AudioManager; the one under ShakePhone goes
        // to GameManager.
        audio.forbidenImg = Img(Btn(t, "Sound", home.SoundSwitch).transform, "Off").gameObject;
        gm.ShakeOff = Img(Btn(t, "ShakePhone", home.ShakePhone).transform, "Off").gameObject;
        Btn(t, "Data", home.OpenData, "统计");
        Btn(t, "Balls", home.BallSkin, "篮球皮肤");
        Btn(t, "Backgrounds", home.SceneSkin, "场景");
        home.BtnGift = new GameObject[] { Btn(t, "Gift", home.Gift, "礼包").gameObject };
        home.giftPackGo = Btn(t, "Redeem", home.GiftPackageClick, "兑换码").gameObject;
        home.noAd = Btn(t, "RemoveAd", home.RemoveAd, "去除广告").gameObject;
        // Both lambdas look up gm.Scenes when clicked, not at build time, so they depend on the
        // order set above.
        Btn(t, "Help", delegate { gm.Scenes[(int)GameManager.SceneName.Teach].OpenScene(); }, "教程");
        Btn(t, "GM", delegate { gm.Scenes[(int)GameManager.SceneName.GM].OpenScene(); });
    }

    static void BuildGame(GameCtrl game, GameManager gm, Transform camera, PhysicMaterial pm)
    {
        Transform t = game.transform;
        game.MainCamera = camera;
        Btn(t, "Pause", game.Pause);
        game.Mode1Time = Node(t, "Time1");
        Anim(game.Mode1Time);
        // TimeImg is the Bar under Time1. Dump appends its fill when fillAmount is below 1.
        game.TimeImg = Img(game.Mode1Time.transform, "Bar");
        game.Mode2Time = Node(t, "Time2");
        game.Ttime = Label(game.Mode2Time.transform, "Text");
        game.ScoreObj = Data(t, "Score", GameDataManager.DataStyle.Score).gameObject;
        game.MatchObj = Node(t, "Match");
        // MatchText[0] is Goal and MatchText[1] is Progress.
        game.MatchText = new Text[] { Label(game.MatchObj.transform, "Goal"), Label(game.MatchObj.transform, "Progress") };
        game.SpecialTip = Label(t, "Tip");
        game.TipRate = Label(game.SpecialTip.transform, "Rate");
        game.TAddTime = Label(t, "AddTime", "+1秒");
        game.TSkill = Label(t, "Skill");
        game.BlackImg = Img(t, "Black");
        game.NewRecord = Add<ParticleSystem>(t, "NewRecord");

        // The play field, in world units: the ball at the bottom, a basket on each side.
        Transform field = Node(t, "Field").transform;
        // The play field hangs under the Game screen. The ball starts at local (0, -4.5), and it
        // is kinematic, so forces and collisions don't move it.
        Transform ball = At(field, "Ball", 0, -4.5f);
        gm.Ball = ball.gameObject.AddComponent<SpriteRenderer>();
        ball.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        SphereCollider ballCollider = ball.gameObject.AddComponent<SphereCollider>();
        ballCollider.radius = 0.3f;
        ballCollider.sharedMaterial = pm;
        BallCtrl ballCtrl = ball.gameObject.AddComponent<BallCtrl>();
        game.BallObj = ball.gameObject;
        // The gold effect starts inactive. SR2 is the renderer on its Coin child, not the one on
        // the effect itself.
        Transform goldEF = Node(field, "GoldEF", false).transform;
        goldEF.gameObject.AddComponent<SpriteRenderer>();
        goldEF.gameObject.AddComponent<GoldEF>().SR2 = Add<SpriteRenderer>(goldEF, "Coin");
        ballCtrl.GoldEF = goldEF.gameObject;
        // Left is side -1 and Right is side 1; Backboard[0] is Left.
        game.Backboard = new Backboard[] { Basket(field, "Left", -1, pm), Basket(field, "Right", 1, pm) };
    }

    /// <summary>
    /// A basket on side -1 (left) or 1 (right): the board at the edge, the rim's front end towards
    /// the middle and the goal trigger between them, under the rim.
    /// </summary>
    static Backboard Basket(Transform field, string name, int side, PhysicMaterial pm)
    {
        // Each basket starts inactive, so it is neither shown nor colliding until something
        // switches it on.
        Transform t = Node(field, name, false).transform;
        Backboard basket = t.gameObject.AddComponent<Backboard>();
        t.gameObject.AddComponent<RotationCtrl>();
        // On the right (side 1), the board is at x 3.3, y 2.2. The stand is at x 3.2, y 1.5, and
        // the rim end is 1 unit inward at x 2.2. The left basket mirrors these x values.
        Transform board = At(t, "Board", 3.3f * side, 2.2f);
        BoxCollider boardCollider = board.gameObject.AddComponent<BoxCollider>();
        // The box is 0.2 wide and 1.6 tall, so on the right it spans x 3.2 to 3.4.
        boardCollider.size = new Vector3(0.2f, 1.6f, 1);
        boardCollider.sharedMaterial = pm;
        Transform stand = At(t, "Stand", 3.2f * side, 1.5f);
        Transform rimEnd = At(stand, "Rim", -1 * side, 0);
        SphereCollider rimCollider = rimEnd.gameObject.AddComponent<SphereCollider>();
        rimCollider.radius = 0.08f;
        rimCollider.sharedMaterial = pm;
        Rim rim = rimEnd.gameObject.AddComponent<Rim>();
        // LorR is the sign of the rim end's offset from the stand: -1 on the right basket and 1 on
        // the left.
        rim.LorR = -side;
        rim.point = stand;
        rim.backboard = board;
        // At x 2.7 the goal sits midway between the rim end (2.2) and the stand (3.2), 0.25 below
        // them. Its 0.6 width spans x 2.4 to 3.0 on the right.
        basket.Goal = At(t, "Goal", 2.7f * side, 1.25f);
        BoxCollider goal = basket.Goal.gameObject.AddComponent<BoxCollider>();
        goal.size = new Vector3(0.6f, 0.2f, 1);
        // As a trigger, the goal reports the ball's passing without stopping it.
        goal.isTrigger = true;
        return basket;
    }

    static void BuildRounds(PauseCtrl pause, FinishCtrl finish, ResurrectionCtrl resurrection, RewardCtrl reward, Reward2Ctrl reward2, BuyBallCtrl buyBall)
    {
        Btn(pause.transform, "Continue", pause.Continue, "继续");
        Btn(pause.transform, "Home", pause.Home, "主页");

        Transform t = finish.transform;
        Data(t, "Score", GameDataManager.DataStyle.Score);
        Data(t, "Gold", GameDataManager.DataStyle.RewardGold);
        finish.ObjRecord = Data(t, "Record", GameDataManager.DataStyle.Record).gameObject;
        finish.ObjNewRecord = Label(t, "NewRecord", "新纪录！", true).gameObject;
        // The particle system shares the GameObject with the new-record label, so they appear and
        // hide together.
        finish.SceneEF = finish.ObjNewRecord.AddComponent<ParticleSystem>();
        Btn(t, "Home", finish.Home, "主页");
        Btn(t, "Restart", finish.Restart, "再来一局");
        Btn(t, "Share", finish.Share, "分享");
        // Btn_FreeGold and Obj_FreeGold are the same button, held once as its Image and once as
        // its GameObject.
        finish.Btn_FreeGold = Btn(t, "FreeGold", finish.FreeGold, "免费金币").GetComponent<Image>();
        finish.Obj_FreeGold = finish.Btn_FreeGold.gameObject;
        finish.Btn_BuyBall = Btn(t, "BuyBall", finish.BuyBall).GetComponent<Image>();
        finish.Obj_BuyBall = finish.Btn_BuyBall.gameObject;
        finish.T_BuyBall = Label(finish.Btn_BuyBall.transform, "Text");
        finish.Btn_Gift = Btn(t, "Gift", finish.FreeGift).GetComponent<Image>();
        finish.T_FreeGift = Label(finish.Btn_Gift.transform, "Text");
        finish.rateGo = Node(t, "Rate");
        Label(finish.rateGo.transform, "Text", "喜欢这个游戏吗？给我们评分吧！", true);
        // The rate buttons have empty delegates here.
        finish.rateBtn = Btn(finish.rateGo.transform, "Yes", delegate { }, "评分");
        finish.rateCloseBtn = Btn(finish.rateGo.transform, "Close", delegate { });

        Label(resurrection.transform, "Text", "观看视频继续游戏？", true);
        Btn(resurrection.transform, "Yes", resurrection.Yes, "继续");
        Btn(resurrection.transform, "No", resurrection.No, "放弃");

        t = reward.transform;
        reward.ShowNum = Label(t, "Num");
        reward.RewardObj = Node(t, "Gold");
        Anim(reward.RewardObj);
        // Six coin images sit under the explosion. The light is a sibling of the coins, under the
        // Gold node.
        GoldExplode explode = Add<GoldExplode>(reward.RewardObj.transform, "Coins");
        for (int i = 0; i < 6; i++)
        {
            Img(explode.transform, "Coin" + i);
        }
        explode.light = Node(reward.RewardObj.transform, "Light").transform;
        reward.Btn_Double = Btn(t, "Double", reward.Double, "双倍领取").gameObject;
        Btn(t, "Close", reward.Close, "领取");

        t = reward2.transform;
        // Reward[0] is the ball offer and Reward[1] is the gold; both start hidden.
        reward2.Reward = new GameObject[] { Node(t, "Ball", false), Node(t, "Gold", false) };
        reward2.BallImg = Img(reward2.Reward[0].transform, "Image");
        reward2.GoldText = Label(reward2.Reward[1].transform, "Text");
        Btn(t, "Close", reward2.Close, "领取");

        t = buyBall.transform;
        buyBall.BtnSp = Blanks("BuyBtn", 2);
        // The Box and Buttons/Buy both call buyBall.Buy.
        buyBall.BoxObj = Btn(t, "Box", buyBall.Buy).gameObject;
        Anim(buyBall.BoxObj);
        buyBall.light = Node(t, "Light").transform;
        buyBall.Ballimg = Img(t, "Ball");
        buyBall.TBallName = Label(t, "Name");
        buyBall.SceneEF = buyBall.light.gameObject.AddComponent<ParticleSystem>();
        Transform buttons = Node(t, "Buttons").transform;
        // BtnCG is the CanvasGroup over the Buy, Back and Free buttons together.
        buyBall.BtnCG = buttons.gameObject.AddComponent<CanvasGroup>();
        buyBall.BtnBuy = Btn(buttons, "Buy", buyBall.Buy, "开启").GetComponent<Image>();
        buyBall.BtnGold = Label(buyBall.BtnBuy.transform, "Gold", "200").gameObject;
        Btn(buttons, "Back", buyBall.Back, "返回");
        buyBall.freeGridGo = Btn(buttons, "Free", buyBall.FreeCoin, "免费金币").gameObject;
    }

    static void BuildShop(ShopCtrl shop)
    {
        Transform t = shop.transform;
        shop.BallBtnSp = Blanks("BallBtn", 4);
        Btn(t, "Home", shop.Home, "主页");
        Data(t, "RewardGold (1)", GameDataManager.DataStyle.Gold);
        Transform tabs = Node(t, "Tabs").transform;
        ToggleGroup group = tabs.gameObject.AddComponent<ToggleGroup>();
        string[] tabNames = { "Coins", "Balls", "Packs", "Backgrounds" };
        // Toggles and pages share an index: UIToggle[i] selects Page[i].
        shop.UIToggle = new Toggle[4];
        shop.Page = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // A for loop shares one variable across its iterations, so id copies i; without the
            // copy, every listener would see 4.
            int id = i;
            shop.UIToggle[i] = Add<Toggle>(tabs, tabNames[i]);
            // isOn is set before the listener is added, so building calls no Tag. Only tab 0
            // starts on, and only Page0 starts active. Program's tap sets isOn to true, which
            // fires the listener and calls Tag with that tab's id.
            shop.UIToggle[i].isOn = i == 0;
            shop.UIToggle[i].group = group;
            shop.UIToggle[i].onValueChanged.AddListener(on => { if (on) shop.Tag(id); });
            shop.Page[i] = Node(t, "Page" + i, i == 0);
        }

        Transform page = shop.Page[0].transform;
        foreach (int money in new int[] { 3, 6, 8, 16 })
        {
            int price = money;
            // Each button's name carries the amount it passes; for example, Gold8 calls
            // BuyGold(8).
            Btn(page, "Gold" + money, delegate { shop.BuyGold(price); });
        }
        shop.noAdGo = new GameObject[] { Label(page, "NoAdTag", "去除广告", true).gameObject };
        // The Free button sits on the shop itself, not on a page, so it shows whichever tab is
        // selected.
        shop.freeGo = Btn(t, "Free", shop.FreeCoin).gameObject;
        shop.adCountText = Label(shop.freeGo.transform, "Text");

        // Ball page: the show area and the tiles made from a prefab.
        page = shop.Page[1].transform;
        ShopBallSkin show = Add<ShopBallSkin>(page, "Show");
        // Only the show area sets boShow; the tiles keep the default.
        show.boShow = true;
        show.BallImg = Img(show.transform, "Ball");
        show.Shadow = Node(show.transform, "Shadow").transform;
        show.LockImg = Img(show.transform, "Lock");
        show.NameText = Label(show.transform, "Name");
        show.SkillText = Label(show.transform, "Skill");
        show.NumText = Label(show.transform, "Num");
        show.TipText = Label(show.transform, "Tip");
        show.BtnBuy = Btn(show.transform, "Buy", show.Buy, "购买").gameObject;
        show.priceText = Label(show.BtnBuy.transform, "Price", "6元");
        // The ball tiles are placed under Content.
        shop.BallContent = Node(page, "Content").transform;
        // The prefabs hang under an inactive node, which Dump skips and Find can still reach.
        Transform prefabs = Node(t, "Prefabs", false).transform;
        // Tile prefabs are inactive, as the game's are: a tile wakes once parented, so its sibling
        // index is its id.
        ShopBallSkin tile = Add<ShopBallSkin>(prefabs, "BallTile", false);
        tile.BallImg = Img(tile.transform, "Ball");
        tile.LockImg = Img(tile.transform, "Lock");
        Button choose = Btn(tile.transform, "Button", tile.Choose);
        tile.BtnImg = choose.GetComponent<Image>();
        tile.BtnText = Label(choose.transform, "Text");
        shop.PrefShopBall = tile.transform;

        page = shop.Page[2].transform;
        shop.BtnGift = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            int id = i;
            // id copies i for the same reason as the tab listeners: Pack2 calls BuyPackage(2).
            shop.BtnGift[i] = Btn(page, "Pack" + i, delegate { shop.BuyPackage(id); }).gameObject;
        }
        shop.Gift2Content = Label(shop.BtnGift[2].transform, "Text");

        page = shop.Page[3].transform;
        // The out parameter writes shop.SceneContent directly.
        shop.UISR = Scroll(page, out shop.SceneContent);
        shop.SceneTip = Label(page, "Tip");
        shop.PrefShopScene = SceneTile(prefabs);
    }

    /// <summary>
    /// A horizontal page carousel: a ScrollRect whose content is spaced a page apart.
    /// </summary>
    static UIScrollRect Scroll(Transform parent, out Transform content)
    {
        GameObject go = Node(parent, "Scroll");
        ScrollRect scrollRect = go.AddComponent<ScrollRect>();
        HorizontalLayoutGroup layout = Add<HorizontalLayoutGroup>(go.transform, "Content");
        layout.spacing = 500;
        content = layout.transform;
        // Both the ScrollRect and the UIScrollRect get the same Content transform.
        scrollRect.content = (RectTransform)content;
        UIScrollRect uisr = go.AddComponent<UIScrollRect>();
        uisr.Content = (RectTransform)content;
        return uisr;
    }

    static Transform SceneTile(Transform parent)
    {
        // The tile starts inactive. Its own Image is SceneImg, and Lock is a child. The same
        // builder makes the shop's scene prefab and the scene picker's.
        SceneSkin tile = Add<SceneSkin>(parent, "SceneTile", false);
        tile.SceneImg = tile.gameObject.AddComponent<Image>();
        tile.Lock = Img(tile.transform, "Lock");
        return tile.transform;
    }

    static void BuildPickers(BallSkinCtrl ballSkin, SceneSkinCtrl sceneSkin)
    {
        Transform t = ballSkin.transform;
        ballSkin.ShowImg = Blanks("ChooseBtn", 2);
        Btn(t, "Home", ballSkin.Home, "主页");
        ballSkin.UISR = Scroll(t, out ballSkin.Content);
        // ContentChild is an Image named Page under an inactive Prefabs node of the ball picker.
        ballSkin.ContentChild = Img(Node(t, "Prefabs", false).transform, "Page").transform;
        ballSkin.TBallName = Label(t, "Name");
        ballSkin.TBallNum = Label(t, "Num");
        ballSkin.LockImg = Img(t, "Lock");
        ballSkin.Btn_choose = Btn(t, "Choose", ballSkin.Choose).GetComponent<Image>();
        ballSkin.TChoose = Label(ballSkin.Btn_choose.transform, "Text");

        t = sceneSkin.transform;
        sceneSkin.ShowImg = Blanks("ChooseBtn", 2);
        Btn(t, "Home", sceneSkin.Home, "主页");
        sceneSkin.UISR = Scroll(t, out sceneSkin.Content);
        sceneSkin.ContentChild = SceneTile(Node(t, "Prefabs", false).transform);
        sceneSkin.TSceneName = Label(t, "Name");
        sceneSkin.TSceneTip = Label(t, "Tip");
        sceneSkin.Btn_choose = Btn(t, "Choose", sceneSkin.Choose).GetComponent<Image>();
        sceneSkin.TChoose = Label(sceneSkin.Btn_choose.transform, "Text");
    }

    static void BuildAchievement(AchievementCtrl achievement)
    {
        Transform t = achievement.transform;
        achievement.BtnSp = Blanks("State", 2);
        Btn(t, "Home", achievement.Home, "主页");
        achievement.TipText = Label(t, "Tip");
        achievement.Content = new Text[8];
        achievement.Btn = new Image[8];
        achievement.BtnText = new Text[8];
        // The arrays run in parallel: Content[i], Btn[i] and BtnText[i] all belong to Goal{i}.
        for (int i = 0; i < 8; i++)
        {
            Transform goal = Node(t, "Goal" + i).transform;
            achievement.Content[i] = Label(goal, "Text");
            achievement.Btn[i] = Img(goal, "State");
            achievement.BtnText[i] = Label(achievement.Btn[i].transform, "Text");
        }
        // LvUpBtn holds a CanvasGroup added to the button, not the button.
        achievement.LvUpBtn = Btn(t, "LvUp", achievement.LvUp, "升级").gameObject.AddComponent<CanvasGroup>();
        Btn(t, "Gift", achievement.GiftPackage, "礼包");
    }

    static void BuildMatch(MatchCtrl match, MatchFinish matchFinish)
    {
        Transform t = match.transform;
        Btn(t, "Home", match.Home, "主页");
        Data(t, "Gold", GameDataManager.DataStyle.Gold);
        match.MatchTitle = Label(t, "Title");
        // ArrowImg[0] is the left arrow and ArrowImg[1] is the right.
        match.ArrowImg = new Image[] { Btn(t, "Left", match.ArrowL).GetComponent<Image>(), Btn(t, "Right", match.ArrowR).GetComponent<Image>() };
        Transform levels = Node(t, "Levels").transform;
        match.LvGroup = new Transform[8];
        for (int i = 0; i < 8; i++)
        {
            match.LvGroup[i] = Node(levels, "Lv" + i).transform;
        }
        match.Lv = Img(t, "Current").transform;
        match.Save = Img(t, "Saved").transform;
        // Btn[0] is Save and Btn[1] is Start; BtnText labels Start.
        match.Btn = new CanvasGroup[]
        {
            Btn(t, "Save", match.SaveLv, "保存").gameObject.AddComponent<CanvasGroup>(),
            Btn(t, "Start", match.StartMatch).gameObject.AddComponent<CanvasGroup>()
        };
        match.BtnText = Label(match.Btn[1].transform, "Text");
        match.RedTip = Img(Btn(t, "Reward", match.GetReward, "奖励").transform, "RedTip").gameObject;
        Btn(t, "Help", match.OpenMatchTip, "帮助");

        // The three boards start inactive, so Dump and path taps pass them over until one is
        // activated.
        match.TipBoardCG = Add<CanvasGroup>(t, "TicketBoard", false);
        Transform board = match.TipBoardCG.transform;
        match.Tips = new Text[] { Label(board, "Text"), Label(board, "Warning") };
        Btn(board, "Confirm", match.Confirm, "确认");
        Btn(board, "Close", match.CloseTipBoard);
        Btn(board, "Pass", match.BuyPackage, "免门票");

        match.TipSaveCG = Add<CanvasGroup>(t, "SaveBoard", false);
        board = match.TipSaveCG.transform;
        match.SaveTips = Label(board, "Text");
        Btn(board, "Gold", match.SaveConfirmGold, "20金币");
        match.BtnSaveAdv = Btn(board, "Video", match.SaveConfirmAdv, "观看视频").gameObject;
        Btn(board, "Close", match.CloseSaveBoard);

        match.TipMatchCG = Add<CanvasGroup>(t, "HelpBoard", false);
        Label(match.TipMatchCG.transform, "Text", "完成每一关的目标即可过关，失败会退回上一关，但不会低于保存的关卡。", true);
        Btn(match.TipMatchCG.transform, "Close", match.CloseMatchTip);

        t = matchFinish.transform;
        matchFinish.FailSp = Blank("Fail");
        matchFinish.Title = Label(t, "Title");
        matchFinish.TitleImg = Img(t, "TitleImg");
        matchFinish.BallShopObj = Node(t, "Offer");
        Transform offer = matchFinish.BallShopObj.transform;
        matchFinish.BallImg = Img(offer, "Ball");
        matchFinish.SkillText = Label(offer, "Skill");
        matchFinish.Tip = Label(offer, "Tip");
        Btn(offer, "Buy", matchFinish.Buy, "购买");
        Btn(t, "Back", matchFinish.Back, "返回");
    }

    static void BuildOthers(DataCtrl data, GiftPackageCtrl redeem, TeachCtrl teach, GMCtrl gmPanel, PhysicMaterial pm)
    {
        Btn(data.transform, "Home", data.Home, "主页");
        // DataText[i] is the label named names[i], so the array keeps this order.
        string[] names = { "Games", "Goals", "Swish", "Bank", "HighArc", "Buzzer", "BestCombo", "Rank" };
        data.DataText = new Text[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            data.DataText[i] = Label(data.transform, names[i]);
        }

        Transform t = redeem.transform;
        redeem.promptText = Label(t, "Prompt");
        // The field's own end-edit does nothing; typing only sets the text, and OK then calls
        // CheckPassword.
        redeem.inputField = Input(t, "Input", delegate { });
        Btn(t, "OK", redeem.CheckPassword, "兑换");
        Btn(t, "Home", redeem.Home, "主页");
        // The Info panel starts hidden, and its OK button calls IncentOk.
        redeem.incentPanel = Node(t, "Info", false);
        redeem.infiText = Label(redeem.incentPanel.transform, "Text");
        Btn(redeem.incentPanel.transform, "OK", redeem.IncentOk, "确认");

        Label(teach.transform, "Text", "滑动篮球投篮，进球越多分数越高。", true);
        Btn(teach.transform, "Sure", teach.Sure, "开始游戏");

        t = gmPanel.transform;
        gmPanel.PM = pm;
        // Typing into a GM input runs its handler; for example, "type GM/Mass 2" sets Mass to "2"
        // and calls InputMass.
        gmPanel.InputBtn = new InputField[] { Input(t, "Mass", gmPanel.InputMass), Input(t, "ForceX", gmPanel.InputForceX), Input(t, "ForceY", gmPanel.InputForceY), Input(t, "Bounce", gmPanel.InputBounce) };
        Btn(t, "Close", gmPanel.CloseScene);
    }

    /// <summary>
    /// The SDK demo scene: Demo draws its buttons with GUILayout, iOSDemo and RateTest are wired
    /// to canvas buttons.
    /// </summary>
    public static void BuildDemo()
    {
        Transform root = Root("Demo");
        root.gameObject.AddComponent<Demo>();
        // Canvas now points at the demo's own root, so Program's Find and Dump walk the demo.
        Canvas = Root("Canvas");
        iOSDemo ios = Node(Canvas, "iOSDemo").AddComponent<iOSDemo>();
        ios.iconPromoImage = Img(ios.transform, "Promo", false);
        foreach (string name in new string[] { "ShowBanner", "HideBanner", "ShowVideo", "ShowRewardVideo", "ShowInterstitial", "LoginQQ", "LoginWEIXIN", "LoginSINA", "Logout", "ShowSharePanel", "DirectShare", "AddLocalNotification", "RemoveLocalNotification", "RateApp", "PayGoods", "RestorePay", "ConnectGameCenter", "ShowLeadBoard", "ShowMessage", "ShowNativeShare", "ShowFeedBack", "ShowMoreGame", "ShowWebView", "ShowPromo", "ClickPromo" })
        {
            // Each name binds to the same-named method on the iOSDemo instance. If no
            // parameterless void method has that name, CreateDelegate throws and the build stops.
            Btn(ios.transform, name, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), ios, name));
        }
        RateTest rate = Node(Canvas, "RateTest").AddComponent<RateTest>();
        rate.dropDownItem = Add<Dropdown>(rate.transform, "Dropdown");
        // The dropdown's caption is a Label child of the dropdown.
        rate.dropDownItem.captionText = Label(rate.dropDownItem.transform, "Label");
        Btn(rate.transform, "Button", rate.ButtonClick);
        // The Demo root wakes before the canvas.
        root.gameObject.SetActive(true);
        Canvas.gameObject.SetActive(true);
    }
}
