/*
 * Drives the end-of-round screen. It shows the record or new-record banner, offers a rewarded-ad
 * gold bonus, a timed free gift and a prompt to unlock balls, and sends the player home or into a
 * new round. OnEnable refreshes all of this each time the screen opens. The gift countdown runs
 * through a once-per-second repeating invoke that OnDisable cancels. Gift count, last gift time,
 * daily bonus day and the rating choice persist in PlayerPrefs, and gold rewards are handed to
 * RewardCtrl before the Reward scene opens.
 */
using DG.Tweening;
using System;
using System.IO;
using VELMENEX.DevKit;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using BelviNia.Rate;

public class FinishCtrl : SceneCtrl
{
    public static FinishCtrl instance;

    public Text T_BuyBall, T_FreeGift;
    public ParticleSystem SceneEF;

    bool bo_freegold;
    public GameObject rateGo;
    public Button rateBtn;
    public Button rateCloseBtn;

    int LeftCD;

    public Image Btn_FreeGold, Btn_BuyBall, Btn_Gift;
    public GameObject Obj_FreeGold, Obj_BuyBall;
    public GameObject ObjRecord, ObjNewRecord;

    int GameNum;
    static System.Action<bool> gs;
    string[] LanguageContent = new string[3];

    /// <summary>
    /// Cooldown in seconds before the next free gift, growing with the number of gifts already
    /// claimed: 0 claimed gives 0, 1 gives 300, 2 gives 900, 7 gives 28800, and 8 or more stay at
    /// 43200.
    /// </summary>
    int GiftCD
    {
        get
        {
            switch (PlayerPrefs.GetInt("GiftNum", 0))
            {
                case 0:
                    return 0;
                case 1:
                    return 5*60;
                case 2:
                    return 15*60;
                case 3:
                    return 30*60;
                case 4:
                    return 60*60;
                case 5:
                    return 120*60;
                case 6:
                    return 240*60;
                case 7:
                    return 480*60;
                default:
                    return 720 * 60;
            }
        }
    }

    private void Awake()
    {
        instance = this;
        // Translated labels are cached once here; index 0 is the ready-gift label and index 1 the
        // ball prompt, and both are reused by later refreshes.
        LanguageContent[0] = LanguageManager.Translate("免费礼品");
        LanguageContent[1] = LanguageManager.Translate("赢得一只新球");
        LanguageContent[2] = LanguageManager.Translate("还剩{0}金币");
        // When IsQuan is set, all three buttons are placed at local x = 131 (Vector3.one.x + 130),
        // y = 1.
        if(GameManager.instance.IsQuan)
        {
            Btn_FreeGold.GetComponent<RectTransform>().localPosition = new Vector3(Vector3.one.x + 130, Vector3.one.y, Vector3.one.z);
            Btn_BuyBall.GetComponent<RectTransform>().localPosition = new Vector3(Vector3.one.x + 130, Vector3.one.y, Vector3.one.z);
            Btn_Gift.GetComponent<RectTransform>().localPosition = new Vector3(Vector3.one.x + 130, Vector3.one.y, Vector3.one.z);
        }
        // A stored "false" means the rate button was already used, so the prompt stays hidden on
        // every later Awake.
        if (PlayerPrefs.GetString("isgame") == "false") rateGo.SetActive(false);
        rateBtn.onClick.AddListener(delegate () {
            TJSDKBase.Instance.RateGame(RateApp.Channel.samsung);
            this.rateGo.SetActive(false);
            PlayerPrefs.SetString("isgame", "false");
            // WaitRateStart is only started while RateState is still 0.
            if (PlayerPrefs.GetInt("RateState") == 0)
            {
                GameAddSet.instance.WaitRateStart();

            }
           
        });
        rateCloseBtn.onClick.AddListener(delegate () {
            this.rateGo.SetActive(false);
        });
    }

    private void OnEnable()
    {
        DataCtrl.AddData("TotalGame");
        ShowAdv();
		// Fades the canvas group of scene slot 1 out over half a second; Restart kills this tween
		// before fading the group back in.
		GameManager.instance.Scenes[1].CG.DOFade(0, 0.5f);
		
		// Setting 0 hides both backboards through GameCtrl's setter, so the next StartGame picks a
		// fresh random side.
		GameCtrl.instance.CurrentDirection = 0;

        CheckGift();
        CheckBuyBall();

        // Free gold is re-enabled on every visit and is only disabled again when ads are switched
        // off or the reward is collected.
        bo_freegold = true;
        Btn_FreeGold.color = Color.white;
        Obj_FreeGold.SetActive(true);

        if (!GameManager.IsNoAD() && TJCfg.adOpen)
        {
            TJAds.ShowNormal(new TJAds.Param {});
        }

        if (GameManager.IsNoAD())
        {
            bo_freegold = false;
            Obj_FreeGold.SetActive(bo_freegold);
        }

        ObjRecord.SetActive(false);
        ObjNewRecord.SetActive(false);
        // StartRecord is the record captured when the round began, so beating it means this round
        // set a new record.
        if (GameCtrl.StartRecord < GameManager.CurrentScore)
        {
            SceneEF.Play();
            ObjNewRecord.SetActive(true);
        }
        else
        {
            ObjRecord.SetActive(true);
        }

        if (GameManager.Mode == 0)
        {
            TJGA.EventEnd("mode_Arcade");
        }
        else
        {
            TJGA.EventEnd("mode_Time");
        }
    }

    private void OnDisable()
    {
        CancelInvoke("ReduceCD");
    }

    /// <summary>
    /// Called once per second by the invoke started in CheckGift and shows hours:minutes:seconds,
    /// e.g. LeftCD 3725 shows 01:02:05. At zero the repeat is cancelled and the button returns to
    /// full white.
    /// </summary>
    void ReduceCD()
    {
        LeftCD--;
        T_FreeGift.text = (LeftCD / 3600).ToString("00") + ":" + (LeftCD % 3600 / 60).ToString("00") + ":" + (LeftCD % 60).ToString("00");
        if (LeftCD == 0)
        {
            CancelInvoke("ReduceCD");
            T_FreeGift.text = LanguageContent[0];
            Btn_Gift.color = Color.white;
        }
    }

    #region CheckBtnState
    void CheckGift()
    {
        // Remaining seconds = cooldown minus time elapsed since the last claim, with both times
        // from MyFunction.ConvertDateTimeInt. With 1 gift claimed and 100 elapsed, 300 - 100 gives
        // 200, shown as 00:03:20.
        LeftCD = GiftCD - MyFunction.ConvertDateTimeInt(System.DateTime.Now) + PlayerPrefs.GetInt("GiftTime");
        if (LeftCD <= 0)
        {
            T_FreeGift.text = LanguageContent[0];
            Btn_Gift.color = Color.white;
        }
        else
        {
            T_FreeGift.text = (LeftCD / 3600).ToString("00") + ":" + (LeftCD % 3600 / 60).ToString("00") + ":" + (LeftCD % 60).ToString("00");
            InvokeRepeating("ReduceCD", 1, 1);
            // The grey tint is only visual; FreeGift checks LeftCD itself before granting
            // anything.
            Btn_Gift.color = new Color32(100,100,100,255);
        }
    }

    public void CheckBuyBall()
    {
        // The button is hidden first. The loop walks keys Ball1 to Ball21 and breaks at the first
        // missing one, which leads to the prompt being shown; only when all 21 keys exist does it
        // return with the prompt still hidden.
        Obj_BuyBall.SetActive(false);
        for (int i = 1; i < 22; i++)
        {
            if (!PlayerPrefs.HasKey("Ball" + i))
            {
                break;
            }
            else if (i == 21 && PlayerPrefs.HasKey("Ball21"))
            {
                return;
            }
        }

        T_BuyBall.text = LanguageContent[1];
        Btn_BuyBall.color = Color.white;
        Obj_BuyBall.SetActive(true);
    }
    #endregion

    void ShowAdv()
    {

        // GameNum counts visits to this screen unless the Gift2 key exists.
        if ( PlayerPrefs.HasKey("Gift2"))
        {
            return;
        }
        GameNum++;
    }

    #region Button
    public void Home()
    {
        AudioManager.Play(14);
		GameManager.instance.ChangeTo(GameManager.SceneName.Home);
        TJGA.Event("Main_interface");
		TJAds.RemoveBanner(new TJAds.Param {} );
		GameManager.instance.adObj.SetActive(false);
    }

    public void Restart()
    {
        TJGA.Event("Replay");
        GameManager.instance.CloseScene(GameManager.SceneName.Finish);
        // Kills the fade-out started in OnEnable so it cannot override the quick fade-in.
        GameManager.instance.Scenes[1].CG.DOKill();
        GameManager.instance.Scenes[1].CG.DOFade(1, 0.2f);
        GameCtrl.instance.StartGame();

        // The game banner is only shown when ads are not disabled and the ad config allows them.
        if (GameManager.IsNoAD()) { return; }
        if(TJCfg.adOpen)
        {
            TJAds.ShowBanner(new TJAds.Param { place = TJAds.Place.game });
        }
    }

    public void Share()
    {
        // The stored screenshot is encoded to JPG and overwrites shareimg.jpg in the persistent
        // data folder before the path goes to the share call; the result callback ignores the
        // outcome.
        byte[] bytes = ShareManager.instance.screenShot.EncodeToJPG();
        string filePath = string.Format("{0}/shareimg.jpg", Application.persistentDataPath);
        File.WriteAllBytes(filePath, bytes);
        string desc = "疯狂投篮，全新的玩法，超好玩，简直有毒啊!";

        string hrefpath = TJSDKBase.Instance.sharePath;
        TJSDKBase.Instance.Share("疯狂投篮", desc, filePath, hrefpath, delegate (bool b)
        {

        }, null);
    }

    public void FreeGold()
    {
        // The bonus can be taken once per visit, because the reward callback clears bo_freegold.
        if (!bo_freegold || GameManager.IsNoAD()) { return; }
        AudioManager.Play(14);
        TJGA.Event("over_ads");
        TJGA.Event("Free_gold_coin");
        TJAds.Param param = new TJAds.Param();
        // The first callback grants the reward: 20 to 39 gold, since integer Random.Range excludes
        // the upper bound. The gold is added straight to GameManager.Gold before the Reward scene
        // opens.
        param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, delegate ()
        {
            RewardCtrl.bo_double = false;
            TJGA.Event("jl");
            RewardCtrl.RewardNum = UnityEngine.Random.Range(20, 40);
            GameManager.Gold += RewardCtrl.RewardNum;
            GameManager.instance.OpenScene(GameManager.SceneName.Reward);
            Btn_FreeGold.color = new Color32(100,100,100,255);
            bo_freegold = false;
            CheckBuyBall();
        });
        // The other two outcomes only show the no-ad notice and leave the bonus available.
        param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, delegate ()
        {
            StartCoroutine(GameManager.instance.ShowNoAd());
        });
        param.cbi.Add(VELMENEX.DevKit.EventType.没有广告, delegate ()
        {
            StartCoroutine(GameManager.instance.ShowNoAd());
        });

        TJAds.ShowReward(param);
    }

    public void FreeGift()
    {
        // Claims during the countdown are refused here, whatever the button tint.
        if (LeftCD > 0) { return; }
        TJGA.Event("over_free");
        TJGA.Event("Free_gift");
        AudioManager.Play(14);
        // The whole date is compared as a day count, so the same day of another month is another day.
        int today = (int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay);
        // The first claim of a day gives 120 to 129 gold; later claims on the same day give 60 to
        // 79.
        if (today != PlayerPrefs.GetInt("GiftDay", 0))
        {
            PlayerPrefs.SetInt("GiftDay", today);
            RewardCtrl.RewardNum = UnityEngine.Random.Range(120, 130);
        }
        else
        {
            RewardCtrl.RewardNum = UnityEngine.Random.Range(60, 80);
        }
        RewardCtrl.bo_double = true;
        GameManager.Gold += RewardCtrl.RewardNum;
        // Incrementing GiftNum lengthens the next cooldown via GiftCD, and storing GiftTime
        // restarts it, so CheckGift then computes about the full new cooldown and starts the
        // countdown.
        PlayerPrefs.SetInt("GiftNum", PlayerPrefs.GetInt("GiftNum", 0) + 1);
        PlayerPrefs.SetInt("GiftTime", MyFunction.ConvertDateTimeInt(DateTime.Now));
        GameManager.instance.OpenScene(GameManager.SceneName.Reward);
        CheckGift();
        CheckBuyBall();
    }

    public void BuyBall()
    {
        AudioManager.Play(14);
        GameManager.instance.OpenScene(GameManager.SceneName.BuyBall);
        TJGA.Event("Win_a_ball");
    }
    #endregion

}
