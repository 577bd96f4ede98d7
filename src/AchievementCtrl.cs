/*
 * Builds the achievements screen and runs its level-up step. A persisted achievement level selects
 * a row of eight targets in GameDataManager.AchieveTarget, and eight stored counters are compared
 * against that row. CheckAchievement fills the Current and Target lists and the bo_lvup flag; Tip
 * and LvUp then reuse them. AddCheck grants the reward, raises the level and subtracts the cleared
 * targets from the "A"-prefixed counters that DataCtrl.AddData increments.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class AchievementCtrl : SceneCtrl {
    public GameObject RedTip;
    public Text TipText;

    /// <summary>
    /// Reads the level from PlayerPrefs, defaulting to 0. Setting it persists the value, fires an
    /// analytics event named after the next grade, and has GameDataManager refresh the achievement
    /// title data.
    /// </summary>
    public static int AchieveLv {
        get => PlayerPrefs.GetInt("AchieveLv", 0);
        set {
            PlayerPrefs.SetInt("AchieveLv", value);
         
            // One ahead of the stored value, e.g. setting level 3 sends "Grade_4".
            string id = $"Grade_{value + 1}";
            TJGA.Event(id);
            GameDataManager.CheckData(GameDataManager.DataStyle.AchieveTitle);
        }
    }
    //--------成就界面--------//
    public static AchievementCtrl instance;

    public Text[] Content;
    public Text[] BtnText;

    public Image[] Btn;
    public Sprite[] BtnSp;
    public CanvasGroup LvUpBtn;

    /// <summary>
    /// Shared by Tip and CheckAchievement. Index i of Current is compared with index i of Target,
    /// in the same order as the Content rows.
    /// </summary>
    private List<int> Current = new List<int>();
    private List<int> Target = new List<int>();
    /// <summary>
    /// Holds the result of whichever of Tip or CheckAchievement ran last, and LvUp relies on it.
    /// Both compute it by the same rule.
    /// </summary>
    private bool bo_lvup;

    /* *********************************************** 初始化 ************************************************ */

    private void Awake() {
        instance = this;
        // A missing key also reads as 0, so a first launch reports grade 1.
        if (PlayerPrefs.GetInt("AchieveLv") == 0) {
            TJGA.Event("Grade_1");
        }
    }

    private void OnEnable() {
        CheckAchievement();
    }

    /// <summary>
    /// At level 9 the method returns early and the red tip keeps its previous state. Otherwise the
    /// dot is lit only when all eight counters meet the targets of the current row.
    /// </summary>
    public void Tip() {
        if (AchieveLv == 9) {
            return;
        }

        Current.Clear();
        Target.Clear();
        Current.Add(GameManager.Record);
        Current.Add(PlayerPrefs.GetInt("ATotalGame", 0));
        Current.Add(PlayerPrefs.GetInt("AGoalNum", 0));
        Current.Add(PlayerPrefs.GetInt("AMaxRate", 0));
        Current.Add(PlayerPrefs.GetInt("AGood0", 0));
        Current.Add(PlayerPrefs.GetInt("AGood1", 0));
        Current.Add(PlayerPrefs.GetInt("AGood2", 0));
        Current.Add(PlayerPrefs.GetInt("AGood3", 0));
        bo_lvup = true;
        // The loop stops at the first unmet target, so Target can hold fewer than eight entries
        // afterwards. Mathf.Min keeps the row index at 8 or below.
        for (int i = 0; i < 8; i++) {
            Target.Add(GameDataManager.AchieveTarget[Mathf.Min(8, AchieveLv)][i]);
            if (Current[i] < Target[i]) {
                bo_lvup = false;
                break;
            }
        }

        if (bo_lvup) {
            RedTip.SetActive(true);
        }else {
            RedTip.SetActive(false);
        }
    }

    private void CheckAchievement() {
        Current.Clear();
        Target.Clear();
        Current.Add(GameManager.Record);
        Current.Add(PlayerPrefs.GetInt("ATotalGame", 0));
        Current.Add(PlayerPrefs.GetInt("AGoalNum", 0));
        Current.Add(PlayerPrefs.GetInt("AMaxRate", 0));
        Current.Add(PlayerPrefs.GetInt("AGood0", 0));
        Current.Add(PlayerPrefs.GetInt("AGood1", 0));
        Current.Add(PlayerPrefs.GetInt("AGood2", 0));
        Current.Add(PlayerPrefs.GetInt("AGood3", 0));
        bo_lvup = true;
        // This loop has no break, because every Target entry is needed for the Content texts
        // below.
        for (int i = 0; i < 8; i++) {
            Target.Add(GameDataManager.AchieveTarget[Mathf.Min(8, AchieveLv)][i]);
            if (Current[i] >= Target[i]) {
                Btn[i].sprite = BtnSp[0];
                BtnText[i].text = LanguageManager.Translate("完成");
            }else {
                bo_lvup = false;
                Btn[i].sprite = BtnSp[1];
                BtnText[i].text = LanguageManager.Translate("进行中");
            }
        }

        if (bo_lvup) {
            LvUpBtn.alpha = 1;
        }else {
            LvUpBtn.alpha = 0.5f;
        }

        // Level 9 is the last level, and the button is hidden there.
        if (AchieveLv == 9) {
            LvUpBtn.gameObject.SetActive(false);
        }

        // At level 8 and above the next-title hint is blanked. LvUp uses the empty text to skip
        // its shake.
        if (AchieveLv >= 8) {
            TipText.text = string.Empty;
        }else {
            TipText.text = string.Format(LanguageManager.Translate("下一等级：{0}\n完成所有成就即可升级并且领取奖励。"), GameDataManager.Title[Mathf.Min(8, AchieveLv + 1)]);
        }

        Content[0].text = string.Format(LanguageManager.Translate("最高分：{0}/{1}"), Current[0], Target[0]);
        Content[1].text = string.Format(LanguageManager.Translate("游戏次数：{0}/{1}"), Current[1], Target[1]);
        Content[2].text = string.Format(LanguageManager.Translate("总投中数：{0}/{1}"), Current[2], Target[2]);
        Content[3].text = string.Format(LanguageManager.Translate("最高连击：{0}/{1}"), Current[3], Target[3]);
        Content[4].text = string.Format(LanguageManager.Translate("空心球：{0}/{1}"), Current[4], Target[4]);
        Content[5].text = string.Format(LanguageManager.Translate("擦板球：{0}/{1}"), Current[5], Target[5]);
        Content[6].text = string.Format(LanguageManager.Translate("高弧度球：{0}/{1}"), Current[6], Target[6]);
        Content[7].text = string.Format(LanguageManager.Translate("压哨球：{0}/{1}"), Current[7], Target[7]);
    }

    public void Home() {
        AudioManager.Play(14);
        GameManager.instance.ChangeTo(GameManager.SceneName.Home);
    }

    /// <summary>
    /// When not every target is met, it only shakes the hint, and only if there is one. When all
    /// are met, an ad is shown first unless GameManager.IsNoAD() is true, and the reward runs
    /// either way.
    /// </summary>
    public void LvUp() {
        if (!bo_lvup) {
            if (!string.IsNullOrEmpty(TipText.text)) {
                TipText.transform.DOShakePosition(0.3f, new Vector3(3, 3)); 
            }
            return;
        }

        if (!GameManager.IsNoAD()) {
            if (TJCfg.adOpen) {
                TJAds.ShowNormal(new TJAds.Param());
                AddCheck();
            }else {
                TJAds.ShowNormal(new TJAds.Param());
                AddCheck();
            }
        }else {
            AddCheck();
        }
    }

    /// <summary>
    /// The order matters: the gold and ball id are read while AchieveLv still holds the level just
    /// completed. For example, at level 2 this gives 100 gold and ball 22 + 2 = 24.
    /// </summary>
    private void AddCheck() {
        TJGA.Event("start_up");
        TJGA.Event("upgrade");
        AudioManager.Play(14);
        Reward2Ctrl.GoldNum = AchieveGold();
        Reward2Ctrl.BallID = 22 + AchieveLv;
        GameManager.Gold += Reward2Ctrl.GoldNum;
        // Any stored value makes the ball count as owned, because BallSkinCtrl only checks
        // HasKey("Ball" + id).
        PlayerPrefs.SetInt($"Ball{Reward2Ctrl.BallID}", 0);
        GameManager.instance.OpenScene(GameManager.SceneName.Reward2);
        // The increment goes through the setter, so it persists the level and fires the grade
        // event.
        AchieveLv++;
        // Row AchieveLv - 1 is the row just cleared, and surplus carries over. For example,
        // ATotalGame 35 with a target of 30 leaves 5. Columns 0 and 3, the record and the max
        // rate, are not reduced.
        PlayerPrefs.SetInt("ATotalGame", PlayerPrefs.GetInt("ATotalGame") - GameDataManager.AchieveTarget[AchieveLv - 1][1]);
        PlayerPrefs.SetInt("AGoalNum", PlayerPrefs.GetInt("AGoalNum") - GameDataManager.AchieveTarget[AchieveLv - 1][2]);
        PlayerPrefs.SetInt("AGood0", PlayerPrefs.GetInt("AGood0") - GameDataManager.AchieveTarget[AchieveLv - 1][4]);
        PlayerPrefs.SetInt("AGood1", PlayerPrefs.GetInt("AGood1") - GameDataManager.AchieveTarget[AchieveLv - 1][5]);
        PlayerPrefs.SetInt("AGood2", PlayerPrefs.GetInt("AGood2") - GameDataManager.AchieveTarget[AchieveLv - 1][6]);
        PlayerPrefs.SetInt("AGood3", PlayerPrefs.GetInt("AGood3") - GameDataManager.AchieveTarget[AchieveLv - 1][7]);
        CheckAchievement();
    }

    /// <summary>
    /// The gold reward for the level being completed. Levels 0 to 8 are listed, and anything else
    /// gives 0.
    /// </summary>
    private int AchieveGold() {
        switch (AchieveLv) {
            //等级进度奖励金币数
            case 0:
                return 50;
            case 1:
                return 50;
            case 2:
                return 100;
            case 3:
                return 100;
            case 4:
                return 150;
            case 5:
                return 150;
            case 6:
                return 200;
            case 7:
                return 200;
            case 8:
                return 300;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Raises level 0 to 1. At level 1 it writes 1 again, which refires the grade event. Above 1 it
    /// does nothing.
    /// </summary>
    public void GiftPackage() {
        if (AchieveLv > 1) {
            return;
        }
        AchieveLv = 1;
    }
}
