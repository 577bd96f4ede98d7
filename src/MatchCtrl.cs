/*
 * Runs a match-selection screen for seven competitions, indexed 0 to 6, each with its own level
 * progress and saved level in PlayerPrefs. Changing CurrentMatch with the arrow buttons refreshes
 * the arrows, the title and Check, which places the level and save markers and enables or dims the
 * save and start buttons. Starting a match may first charge a daily ticket in gold; it then sets
 * the static MatchTarget and GT and switches to the game scene. Finished matches offer a one-time
 * reward, and progress can be saved for gold or a rewarded ad.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MatchCtrl : SceneCtrl
{
    /// <summary>
    /// Cast directly from the level index in StartMatch and Confirm, so level 0 uses the first
    /// member and level 6 the last; member order must follow level order.
    /// </summary>
    public enum GameType
    {
        游戏得分,
        总投中数,
        最高连中,
        擦板球,
        空心球,
        高弧度球,
        压哨球
    }

    public static MatchCtrl instance;
    public static int MatchTarget;
    public static GameType GT;

    public Text MatchTitle;
    public Image[] ArrowImg;
    public CanvasGroup[] Btn;
    public Transform Lv;
    public Transform Save;
    public Transform[] LvGroup;
    private int currentmatch;
    public GameObject RedTip;

    public Text BtnText;
    public CanvasGroup TipBoardCG;
    public Text[] Tips;

    public CanvasGroup TipSaveCG;
    public CanvasGroup TipMatchCG;
    public Text SaveTips;

    public GameObject BtnSaveAdv;

    int ticket;
    
    /// <summary>
    /// Every assignment dims an end arrow, reruns Check and updates the title; ArrowL and ArrowR
    /// keep the value within 0..6.
    /// </summary>
    int CurrentMatch
    {
        get { return currentmatch; }

        set {
            currentmatch = value;
            // At 0 only the left arrow is dimmed and at 6 only the right one; the other arrow
            // keeps whatever colour it had.
            if (currentmatch == 0)
            {
                ArrowImg[0].color = new Color(1, 1, 1, 0.5f);
            }
            else if (currentmatch == 6)
            {
                ArrowImg[1].color = new Color(1, 1, 1, 0.5f);
            }
            else
            {
                ArrowImg[0].color = Color.white;
                ArrowImg[1].color = Color.white;
            }
            Check();
            MatchTitle.text = GameDataManager.MatchName[currentmatch];
        }
    }
    public int CurrentLv
    {
        // Level progress per match, default 0; values 0..6 are playable levels, and anything above
        // 6 counts as finished in Check, StartMatch and GetReward.
        get { return PlayerPrefs.GetInt("Match" + CurrentMatch, 0); }
        set { PlayerPrefs.SetInt("Match" + CurrentMatch, value); }
    }
    public int CurrentSave
    {
        // Level that was current when progress was last saved for this match, stored separately
        // from CurrentLv.
        get { return PlayerPrefs.GetInt("MatchSave"+CurrentMatch, 0); }
        set { PlayerPrefs.SetInt("MatchSave" + CurrentMatch, value); }
    }

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // Picks the first match whose level is still 6 or lower; with Match0 at 7 and Match1 at 3
        // it selects 1. If all seven are finished, the setter never runs and the field stays 0.
        for (int i = 0; i < 7; i++)
        {
            if (PlayerPrefs.GetInt("Match" + i, 0) <= 6)
            {
                CurrentMatch = i;
                break;
            }
        }
    }
    void OnEnable()
    {
        // On first activation this runs before Start, so the first Check uses match 0 before Start
        // picks the current match.
        Check();
    }


    void Check()
    {
        // Reparenting and then zeroing local Y puts each marker on its level's row while keeping
        // its local X.
        Lv.parent = LvGroup[CurrentLv];
        Lv.SetLocalPositionY(0);
        Save.parent = LvGroup[CurrentSave];
        Save.SetLocalPositionY(0);
        // Save is dimmed when nothing new would be saved or the match is finished; SaveLv returns
        // early on the same test.
        if (CurrentSave == CurrentLv || CurrentLv > 6)
        {
            Btn[0].alpha = 0.5f;
        }
        else
        {
            Btn[0].alpha = 1f;
        }
        // Match i needs achievement level i+1, so at AchieveLv 3 matches 0..2 can start;
        // StartMatch returns early on this same test.
        if (CurrentMatch > AchievementCtrl.AchieveLv - 1 || CurrentLv > 6)
        {
            Btn[1].alpha = 0.5f;
            if (CurrentLv > 6)
            {
                BtnText.text = LanguageManager.Translate("已完成");
            }
            else
            {
                BtnText.text = LanguageManager.Translate("等级不足");
            }
        }
        else
        {
            Btn[1].alpha = 1f;
            BtnText.text = LanguageManager.Translate("开始");
        }

        // The red dot marks a finished match whose MatchReard key is still missing, meaning its
        // reward has not been collected.
        if (CurrentLv > 6 && !PlayerPrefs.HasKey("MatchReard" + CurrentMatch))
        {
            RedTip.SetActive(true);
        }
        else
        {
            RedTip.SetActive(false);
        }
    }
    void OpenTip()
    {
        // The fee comes from GameDataManager.Ticket for the current match; the second line warns
        // only when gold is short, in which case Confirm goes to the shop.
        Tips[0].text = string.Format(LanguageManager.Translate("每日首次进入比赛需要扣除{0}金币"), GameDataManager.Ticket[CurrentMatch]);
        
        if (GameManager.Gold >= GameDataManager.Ticket[CurrentMatch])
        {
            Tips[1].text = string.Empty;
        }
        else
        {
            Tips[1].text = LanguageManager.Translate("金币不足,点击确认前往商店");
        }

        TipBoardCG.gameObject.SetActive(true);
        // ChangeStartValue restarts the fade from alpha 0 each time the board opens.
        TipBoardCG.DOFade(1, 0.2f).SetEase(Ease.Linear).ChangeStartValue(0,-1);
    }
    void OpenSaveTip()
    {
        // The ad button appears only when ads are enabled and no-ad has not been bought, and only
        // then does the text mention the ad option.
        if (TJCfg.adOpen)
        {
            if (GameManager.IsNoAD())
            {
                BtnSaveAdv.SetActive(false);
                SaveTips.text = LanguageManager.Translate("你想要花费20金币，保存当前进度么？");
            }
            else
            {
                BtnSaveAdv.SetActive(true);
                SaveTips.text = LanguageManager.Translate("你想要花费20金币或者观看广告，保存当前进度么？");
            }
        }
        else
        {
            BtnSaveAdv.SetActive(false);
            SaveTips.text = LanguageManager.Translate("你想要花费20金币，保存当前进度么？");
        }
        TipSaveCG.gameObject.SetActive(true);
        TipSaveCG.DOFade(1, 0.2f).SetEase(Ease.Linear).ChangeStartValue(0, -1);
    }

    public void Home()
    {
        AudioManager.Play(14);
        GameManager.instance.ChangeTo(GameManager.SceneName.Home);
    }
    public void ArrowL()
    {
        if (CurrentMatch > 0)
        {
            AudioManager.Play(14);
            CurrentMatch--;

            TJGA.Event("Game_switching");
        }
    }
    public void ArrowR()
    {
        if (CurrentMatch < 6)
        {
            TJGA.Event("Game_switching");
            AudioManager.Play(14);
            CurrentMatch++;
        }
    }
    public void SaveLv()
    {
        if (CurrentSave == CurrentLv || CurrentLv > 6)
        {
            return;
        }
        AudioManager.Play(14);

        TJGA.Event("Preservation");
        OpenSaveTip();
    }
    public void StartMatch()
    {
        if (CurrentMatch > AchievementCtrl.AchieveLv - 1 || CurrentLv > 6)
        {
            return;
        }
        AudioManager.Play(14);
        // The fee is skipped when the stored day of month equals today's or when a Gift1 key
        // exists from BuyPackage; otherwise the ticket prompt opens and Confirm takes over.
        if (PlayerPrefs.GetInt("Ticket" + CurrentMatch, 0) != System.DateTime.Now.Day && !PlayerPrefs.HasKey("Gift1"))
        {
            OpenTip();
            return;
        }
        TJGA.Event("start");

        Umeng.GA.StartLevel("level" + (CurrentLv + 1));
        TJGA.StartLevel("level" + (CurrentLv + 1));

        GameCtrl.bo_match = true;
        // The target table is indexed by level first, then by match; GT takes the level as its
        // game type.
        MatchTarget = GameDataManager.MatchTarget[CurrentLv][CurrentMatch];

        GT = (GameType)CurrentLv;

        GameManager.instance.ChangeTo(GameManager.SceneName.Game);
    }
    public void GetReward()
    {
        AudioManager.Play(14);
        // Guarded again so a finished match pays out once; the MatchReard key written below blocks
        // later calls.
        if (CurrentLv > 6 && !PlayerPrefs.HasKey("MatchReard" + CurrentMatch))
        {
            int gold = 0;
            int ballID = 0;
            // Rewards grow with the match, from 100 gold for matches 0 and 1 up to 400 for match
            // 6, with ball IDs 31 to 37.
            switch (CurrentMatch)
            {
                case 0:
                    gold = 100;
                    ballID = 31;
                    break;
                case 1:
                    gold = 100;
                    ballID = 32;
                    break;
                case 2:
                    gold = 200;
                    ballID = 33;
                    break;
                case 3:
                    gold = 200;
                    ballID = 34;
                    break;
                case 4:
                    gold = 300;
                    ballID = 35;
                    break;
                case 5:
                    gold = 300;
                    ballID = 36;
                    break;
                case 6:
                    gold = 400;
                    ballID = 37;
                    break;
            }

            // These values are set before the reward scene opens.
            Reward2Ctrl.GoldNum = gold;
            Reward2Ctrl.BallID = ballID;
            GameManager.Gold += gold;
            PlayerPrefs.SetInt("Ball" + ballID, 0);
            GameManager.instance.OpenScene(GameManager.SceneName.Reward2);
            PlayerPrefs.SetInt("MatchReard" + CurrentMatch, 0);
            RedTip.SetActive(false);
        }
    }

    public void Confirm()
    {
        AudioManager.Play(14);
        TipBoardCG.gameObject.SetActive(false);
        // Gold is checked again at confirm time; with enough gold the fee is paid and today's day
        // is stored, so StartMatch skips the prompt until the day changes.
        if (GameManager.Gold >= GameDataManager.Ticket[CurrentMatch])
        {
            TJGA.Event("match_first");
            TJGA.Event("Match_confirmation");

            string s = string.Empty;
            switch (CurrentMatch)
            {
                case 0:
                    // The analytics name is the competition plus the 1-based level; match 4 at
                    // level 2 gives NBA3.
                    s = "CUBA"+(CurrentLv+1);
                    break;
                case 1:
                    s = "NBL" + (CurrentLv + 1);
                    break;
                case 2:
                    s = "Asian" + (CurrentLv + 1);
                    break;
                case 3:
                    s = "European" + (CurrentLv + 1);
                    break;
                case 4:
                    s = "NBA" + (CurrentLv + 1);
                    break;
                case 5:
                    s = "FIBA" + (CurrentLv + 1);
                    break;
                case 6:
                    s = "Olympic" + (CurrentLv + 1);
                    break;
            }
            if (!string.IsNullOrEmpty(s))
            {
                TJGA.Event(s);
            }

            GameManager.Gold -= GameDataManager.Ticket[CurrentMatch];
            PlayerPrefs.SetInt("Ticket" + CurrentMatch, System.DateTime.Now.Day);

            GameCtrl.bo_match = true;
            MatchTarget = GameDataManager.MatchTarget[CurrentLv][CurrentMatch];
            GT = (GameType)CurrentLv;
            GameManager.instance.ChangeTo(GameManager.SceneName.Game);
        }
        else
        {
            ShopCtrl.TargetToggle = 0;
            GameManager.instance.ChangeTo(GameManager.SceneName.Shop);
        }
    }
    public void CloseTipBoard()
    {
        AudioManager.Play(14);
        TipBoardCG.gameObject.SetActive(false);
    }
    public void SaveConfirmAdv()
    {
        TJGA.Event("save_ads");
        AudioManager.Play(14);
        if (GameManager.IsNoAD())
        {
            return;
        }

        TJAds.Param p = new TJAds.Param();
        // Progress is saved only from the reward callback; both other outcomes show the no-ad
        // notice and leave the save board open.
        p.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
        {
            CurrentSave = CurrentLv;
            Check();
            TipSaveCG.gameObject.SetActive(false);
        });

        p.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () =>
        {
            StartCoroutine(GameManager.instance.ShowNoAd());
        });

        p.cbi.Add(VELMENEX.DevKit.EventType.没有广告, () =>
        {
            StartCoroutine(GameManager.instance.ShowNoAd());
        });

        TJAds.ShowReward(p);
    }
    public void SaveConfirmGold()
    {
        TJGA.Event("save_coin");
        AudioManager.Play(14);
        TipSaveCG.gameObject.SetActive(false);
        // The board closes before the check; with under 20 gold the player is sent to the shop's
        // first toggle instead of saving.
        if (GameManager.Gold >= 20)
        {
            GameManager.Gold -= 20;
            CurrentSave = CurrentLv;
            Check();
        }
        else
        {
            ShopCtrl.TargetToggle = 0;
            GameManager.instance.ChangeTo(GameManager.SceneName.Shop);
        }
    }
    public void CloseSaveBoard()
    {
        AudioManager.Play(14);
        TipSaveCG.gameObject.SetActive(false);
    }
    public void OpenMatchTip()
    {
        TJGA.Event("entrance_help");
        AudioManager.Play(14);
        TipMatchCG.gameObject.SetActive(true);
        TipMatchCG.DOFade(1, 0.2f).SetEase(Ease.Linear).ChangeStartValue(0, -1);
    }
    public void CloseMatchTip()
    {
        AudioManager.Play(14);
        TipMatchCG.gameObject.SetActive(false);
    }
    public void BuyPackage()
    {
        TJGA.Event("match_pack2");
        TJGA.Event("Ticket_purchase");
        AudioManager.Play(14);
        // bo_buy blocks re-entry while Purchase is being called and is set back to true right
        // after TJIap.Purchase returns.
        if (ShopCtrl.bo_buy)
        {
            ShopCtrl.bo_buy = false;

            TJIap.Param p = new TJIap.Param();
            p.product.id = "礼包购买3";
            p.product.name = "礼包购买3";
            p.product.price = 8;

            p.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
            {
                TJGA.Event("SS");
                // Writing Gift1 makes StartMatch skip the daily ticket fee for every match from
                // then on.
                PlayerPrefs.SetInt("Gift1", 0);
                TipBoardCG.gameObject.SetActive(false);
            });

            p.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () => {

            });

            TJIap.Purchase(p);

            ShopCtrl.bo_buy = true;
        }
    }
}
