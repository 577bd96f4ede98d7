/*
 * Shop screen with tabbed pages. Awake builds one entry per ball and background sprite, OnEnable
 * opens the tab in TargetToggle and refreshes the pack buttons and the free-coin offer, and Tag
 * switches pages. Gold and packs are bought through TJIap.Purchase, and their rewards are applied
 * only in the 发放奖励 callback: gold added, balls and gifts saved to PlayerPrefs, and ads removed for
 * the larger buys. The static bo_buy flag gates each purchase; once cleared, it reopens after one
 * second through the instance set in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopCtrl : SceneCtrl
{
    public Sprite[] BallBtnSp;
    public UIScrollRect UISR;
    public GameObject[] Page, BtnGift, noAdGo;
    public Toggle[] UIToggle;
    public Text SceneTip, Gift2Content;
    public Transform PrefShopBall, BallContent, PrefShopScene, SceneContent;

    /// <summary>
    /// Tab to open on the next OnEnable. OnDisable resets it to -1, so a caller must set it before
    /// each opening, and the free-coin offer appears on opening only when it is 0.
    /// </summary>
    public static int TargetToggle = -1;

    /// <summary>
    /// Set in Awake and used by the static bo_buy setter to schedule RecoverBuy, so a shop must
    /// have awoken before any code clears the flag, including MatchFinish.Buy.
    /// </summary>
    public static ShopCtrl instance;

    public static Action<int> CheckBallSkin;

    public GameObject freeGo;
    public Text adCountText;

    /// <summary>
    /// Backing field for bo_buy; it starts open.
    /// </summary>
    public static bool _bo_buy = true;

    public int ChooseID
    {
        get
        {
            return UISR.ChoosePage;
        }
    }

    private void Awake()
    {
        instance = this;
        // One shop entry per ball sprite and one per background sprite, cloned from the prefabs
        // under their contents in index order.
        for (int i = 0; i < GameManager.instance.BallSp.Length; i++)
        {
            Transform go = Instantiate(PrefShopBall, Vector3.zero, Quaternion.identity);
            go.parent = BallContent;
            go.gameObject.SetActive(true);
        }
        for (int i = 0; i < GameManager.instance.BGsp.Length; i++)
        {
            Transform go = Instantiate(PrefShopScene, Vector3.zero, Quaternion.identity);
            go.parent = SceneContent;
            go.gameObject.SetActive(true);
        }

        // Alternate layout when IsQuan is set. The tabs spread along x at -230, -75, 75 and 230
        // around Vector3.one and rise by 530, and each page drops by 30; tab 0 lands at (-229,
        // 531, 1). Page is indexed with the toggle index, so it needs at least as many entries as
        // UIToggle.
        if (GameManager.instance.IsQuan)
        {
            for (int i = 0; i < UIToggle.Length; i++)
            {
                int num;
                switch (i)
                {
                    case 0:
                        num = -230;
                        break;
                    case 1:
                        num = -75;
                        break;
                    case 2:
                        num = 75;
                        break;
                    case 3:
                        num = 230;
                        break;
                    default:
                        // A fifth or later toggle gets offset 0 and sits at the centre x.
                        num = 0;
                        break;
                }
                UIToggle[i].gameObject.GetComponent<RectTransform>().localPosition = new Vector3(Vector3.one.x + num, Vector3.one.y + 530, Vector3.one.z);
                Page[i].gameObject.GetComponent<RectTransform>().localPosition = new Vector3(Vector3.one.x, Vector3.one.y - 30, Vector3.one.z);
            }

            freeGo.GetComponent<RectTransform>().localPosition = new Vector3(Vector3.one.x+40, Vector3.one.y -25 , Vector3.one.z);

            // The child must keep this exact name: Find returns null otherwise, and reading
            // gameObject from null throws.
            GameObject reward2 = transform.Find("RewardGold (1)").gameObject;
            reward2.GetComponent<RectTransform>().localPosition = new Vector3(Vector3.one.x + 130, Vector3.one.y + 600, Vector3.one.z);

        }
    }

    private void OnEnable()
    {
        // A negative value does not switch the tab, so -1 leaves whichever tab was on.
        if (TargetToggle >= 0)
        {
            UIToggle[TargetToggle].isOn = true;
        }
        HomeCtrl.CheckScene();
        // Gift buttons 0 to 2 hide once their "Gift" key is saved, which the BuyPackage callback
        // does.
        for (int i = 0; i < 3; i++)
        {
            if (PlayerPrefs.HasKey("Gift" + i))
            {
                BtnGift[i].SetActive(false);
            }
            else
            {
                BtnGift[i].SetActive(true);
            }
        }

        // The pack 2 text key depends on TJCfg.adOpen.
        if (TJCfg.adOpen)
        {
            Gift2Content.text = LanguageManager.Translate("解锁全部篮球皮肤+2000金币+去除广告");
        }
        else
        {
            Gift2Content.text = LanguageManager.Translate("解锁全部篮球皮肤+2000金币");
        }

        // The free-coin offer shows on opening only when tab 0 was requested and fewer than five
        // ads have been watched; the counter appends ADTimes and "/5", so three watched ads read
        // 3/5.
        if (GameManager.ADTimes < 5 && TargetToggle == 0)
        {
            freeGo.SetActive(true);
            adCountText.text = "观看视频并下载 +20金币" + GameManager.ADTimes + "/5";
        }
        else
        {
            freeGo.SetActive(false);
        }


        // Removed ads hide the offer whatever the checks above decided.
        if (GameManager.IsNoAD())
        {
            freeGo.SetActive(false);
        }

        // Every noAdGo object is hidden on each opening.
        CloseNoAd();
    }

    private void OnDisable()
    {
        TargetToggle = -1;
    }

    private void Update()
    {
        // While page 3 is shown, SceneTip gives the unlock requirement from GameDataManager.Title
        // for the page UISR shows, and it is empty once that background's "Scene" key exists.
        if (Page[3].activeSelf)
        {
            if (PlayerPrefs.HasKey("Scene" + ChooseID))
            {
                SceneTip.text = string.Empty;
            }
            else
            {
                SceneTip.text = string.Format(LanguageManager.Translate("达到{0}等级解锁"), GameDataManager.Title[ChooseID]);

            }

        }
    }

    public void Tag(int _id)
    {

        // Hidden first, so tapping the tab that is already open leaves the offer hidden, because
        // the rest runs only when the page changes.
        freeGo.SetActive(false);

        // Each tab from 0 to 3 sends two analytics events; another id sends none.
        switch (_id)
        {
            case (0):
                TJGA.Event("interface_coin");
                TJGA.Event("Gold");
                break;
            case (1):
                TJGA.Event("interface_basketball");
                TJGA.Event("Basketball");
                break;
            case (2):
                TJGA.Event("interface_packs");
                TJGA.Event("Package");
                break;
            case (3):
                TJGA.Event("interface_background");
                TJGA.Event("background");
                break;

        }

        if (!Page[_id].activeSelf)
        {
            // Switching away from page 3 while an unlocked background is chosen makes it the
            // current one, the same rule Home applies.
            if (Page[3].activeSelf && PlayerPrefs.HasKey("Scene" + ChooseID))
            {
                GameManager.instance.CurrentSceneID = ChooseID;
            }
            AudioManager.Play(14, false);
            ShowPage(_id);
            // The same offer rule as OnEnable, without the TargetToggle check.
            if (_id == 0)
            {
                if (GameManager.ADTimes < 5)
                {
                    freeGo.SetActive(true);
                }
                else
                {
                    freeGo.SetActive(false);
                }
            }
            else
            {
                freeGo.SetActive(false);
            }

            if (GameManager.IsNoAD())
            {
                freeGo.SetActive(false);
            }

        }
    }

    private void ShowPage(int _id)
    {
        // Hides every page first, so only Page[_id] stays active.
        foreach (var go in Page)
        {
            go.SetActive(false);
        }
        Page[_id].SetActive(true);
    }

    private void CloseNoAd()
    {
        for (int i = 0; i < noAdGo.Length; i++)
        {
            noAdGo[i].SetActive(false);
        }
    }

    public void Home()
    {
        AudioManager.Play(14, false);
        if (Page[3].activeSelf && PlayerPrefs.HasKey("Scene" + ChooseID))
        {
            GameManager.instance.CurrentSceneID = ChooseID;
        }
        GameManager.instance.ChangeTo(GameManager.SceneName.Home);
    }

    public static bool bo_buy
    {
        get
        {
            return _bo_buy;
        }
        set
        {
            if (!value)
            {
                instance.Invoke("RecoverBuy", 1f);
            }
            _bo_buy = value;
        }
    }

    private void RecoverBuy()
    {
        // Runs after the one-second delay and sets the flag only if it is still false, so a flag
        // already reopened is left as it is.
        if (!bo_buy)
        {
            bo_buy = true;
        }
    }

    public void BuyGold(int _money)
    {
        AudioManager.Play(14, false);
        if (bo_buy)
        {
            bo_buy = false;
            int _gold = 0;
            switch (_money)
            {
                case (3):
                    _gold = 500;
                    TJGA.Event("buy_coin1");
                    TJGA.Event("3_yuan");
                    break;
                case (6):
                    _gold = 1000;
                    TJGA.Event("buy_coin2");
                    TJGA.Event("6_yuan");
                    break;
                case (8):
                    _gold = 1500;
                    TJGA.Event("buy_coin3");
                    TJGA.Event("8_yuan");
                    break;
                case (16):
                    _gold = 3200;
                    TJGA.Event("buy_coin4");
                    TJGA.Event("16_yuan");
                    break;
            }
            var param = new TJIap.Param();
            // The product id and name are a fixed prefix plus the gold amount, so price 6 gives
            // the prefix followed by 1000.
            param.product.id = "金币购买" + _gold;
            param.product.name = "金币购买" + _gold;
            param.product.price = _money;

            param.cbi[VELMENEX.DevKit.EventType.发放奖励] = () =>
            {
                GameManager.Gold += _gold;
                //购买金币之后跳转到获得界面
                Reward2Ctrl.GoldNum = _gold;

                TJGA.Event(_money.ToString());
                switch (_money)
                {
                    case (3):

                        Umeng.GA.Bonus("金币3元", _gold, 1, Umeng.GA.BonusSource.Source2);

                        break;
                    case (6):

                        Umeng.GA.Bonus("金币6元", _gold, 1, Umeng.GA.BonusSource.Source3);

                        break;
                    case (8):

                        Umeng.GA.Bonus("金币8元", _gold, 1, Umeng.GA.BonusSource.Source4);

                        break;
                    case (16):

                        Umeng.GA.Bonus("金币16元", _gold, 1, Umeng.GA.BonusSource.Source5);

                        break;
                }


                // Opened after GoldNum is set, because Reward2Ctrl reads it in OnEnable.
                GameManager.instance.OpenScene(GameManager.SceneName.Reward2);
                // Every price above 3 also removes ads, so only the 500-gold buy keeps them.
                if (_money > 3)
                {
                    TJSDKBase.Instance.SetAwakeTime(999);
                    GameManager.RemoveAD();
                    TJAds.RemoveBanner(new TJAds.Param());
                    TJSDKBase.Instance.RemoveAd();
                }
            };
            param.cbi[VELMENEX.DevKit.EventType.不发奖励] = () =>
            {
            };
            TJIap.Purchase(param);
            // Reopens the gate right after Purchase returns; the pending RecoverBuy then finds the
            // flag already true and does nothing.
            bo_buy = true;
        }
    }

    public void BuyPackage(int _id)
    {
        AudioManager.Play(14, false);
        if (bo_buy)
        {
            bo_buy = false;
            // Packs cost 6, 8 and 32.
            int _price = 0;
            // Ids 0, 1 and 2 set the price; any other id keeps price 0, and its callback only
            // saves that "Gift" key and indexes BtnGift with it.
            switch (_id)
            {
                case (0):
                    _price = 6;
                    TJGA.Event("buy_pack1");
                    TJGA.Event("New_gift_bag");
                    break;
                case (1):
                    _price = 8;
                    TJGA.Event("buy_pack2");
                    TJGA.Event("Event_sponsorship");
                    break;
                case (2):
                    _price = 32;
                    TJGA.Event("buy_pack3");
                    TJGA.Event("Super_value_bag");
                    break;
            }
            var param = new TJIap.Param();
            param.product.id = "礼包购买" + _id;
            param.product.name = "礼包购买" + _id;
            param.product.price = _price;

            param.cbi[VELMENEX.DevKit.EventType.发放奖励] = () =>
            {
                switch (_id)
                {
                    case (0):
                        //首充，送特定皮肤，赠送300金币
                        PlayerPrefs.SetInt("Ball38", 0);
                        GameManager.Gold += 300;
                        //购买金币之后跳转到获得界面
                        Reward2Ctrl.BallID = 38;
                        Reward2Ctrl.GoldNum = 300;

                        TJGA.Event("XR");

                        Umeng.GA.Bonus("新人礼包", 300, 1, Umeng.GA.BonusSource.Source6);

                        // BallID and GoldNum are both set above, so Reward2 shows ball 38 and 300
                        // gold together.
                        GameManager.instance.OpenScene(GameManager.SceneName.Reward2);

                        break;
                    case (1):
                        // Pack 1 only saves its gift key here; the shared lines after the switch
                        // save it again and hide its button.
                        PlayerPrefs.SetInt("Gift1", 0);

                        TJGA.Event("SS");
                        break;
                    case (2):
                        // Unlocks balls 0 to 38, 39 keys in all, without checking which are
                        // already owned.
                        for (int i = 0; i < 39; i++)
                        {
                            PlayerPrefs.SetInt("Ball" + i, 0);
                        }
                        GameManager.Gold += 2000;
                        //购买金币之后跳转到获得界面
                        Reward2Ctrl.GoldNum = 2000;

                        GameManager.instance.OpenScene(GameManager.SceneName.Reward2);
                        TJGA.Event("CZ");

                        Umeng.GA.Bonus("超值大礼包", 2000, 1, Umeng.GA.BonusSource.Source7);

                        // Pack 2 also saves Gift0 and hides button 0, so that button stays hidden
                        // on later openings too.
                        PlayerPrefs.SetInt("Gift0", 0);
                        BtnGift[0].SetActive(false);
                        TJSDKBase.Instance.SetAwakeTime(999);
                        GameManager.RemoveAD();
                        TJAds.RemoveBanner(new TJAds.Param());
                        TJAds.RemoveBanner(new TJAds.Param());
                        TJSDKBase.Instance.RemoveAd();
                        break;
                }
                // Runs for every id: the bought pack's key is saved and its button hidden, and
                // OnEnable keeps it hidden afterwards.
                PlayerPrefs.SetInt("Gift" + _id, 0);
                BtnGift[_id].SetActive(false);
            };
            param.cbi[VELMENEX.DevKit.EventType.不发奖励] = () =>
            {
            };
            TJIap.Purchase(param);
            bo_buy = true;
        }
    }

    public void FreeCoin()
    {
        // Capped at five rewarded ads, counted in GameManager.ADTimes. A granted ad adds 20 gold,
        // saves the count under "ADTimes" and updates the counter, so going from 4 to 5 also hides
        // the offer.
        if (GameManager.ADTimes >= 5)
        {
            return;
        }

        TJAds.Param param = new TJAds.Param();
        param.cbi[VELMENEX.DevKit.EventType.发放奖励] = () =>
        {
            TJGA.Event("jl");
            GameManager.ADTimes++;
            PlayerPrefs.SetInt("ADTimes", GameManager.ADTimes);
            GameManager.Gold += 20;

            adCountText.text = "观看视频并下载 +20金币" + GameManager.ADTimes + "/5";
            if (GameManager.ADTimes >= 5)
            {
                freeGo.SetActive(false);
            }
        };
        // A declined or missing ad runs the ShowNoAd coroutine and leaves ADTimes unchanged.
        param.cbi[VELMENEX.DevKit.EventType.不发奖励] = () =>
        {
            StartCoroutine(GameManager.instance.ShowNoAd());
        };
        param.cbi[VELMENEX.DevKit.EventType.没有广告] = () =>
        {
            StartCoroutine(GameManager.instance.ShowNoAd());
        };
        TJAds.ShowReward(param);
    }
}
