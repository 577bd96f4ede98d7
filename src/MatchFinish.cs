/*
 * Shows the result screen after a match. OnEnable reads the static bo_success flag, which is set
 * before the screen opens, and reports the level to analytics. On success it moves
 * MatchCtrl.instance.CurrentLv up; on failure it moves it back while the level is above
 * CurrentSave. On failure, SetShopBall offers one ball that suits the match's game type and is not
 * yet owned, and Buy runs an in-app purchase whose 发放奖励 callback unlocks and equips that ball.
 * Back leaves for the Match screen.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MatchFinish : SceneCtrl
{
    public Text Title, SkillText, Tip;
    public Image TitleImg, BallImg;
    public Sprite FailSp;
    public GameObject BallShopObj;
    /// <summary>
    /// Static so the caller can set it before this object is enabled; OnEnable reads it to choose
    /// the success or failure branch.
    /// </summary>
    public static bool bo_success = false;

    /// <summary>
    /// Candidate ball ids left after owned balls are removed; SetShopBall rebuilds it on each call.
    /// </summary>
    List<int> ShopID = new List<int>();
    /// <summary>
    /// The ball picked by SetShopBall; Buy and its reward callback both read it, so SetShopBall
    /// must run before Buy.
    /// </summary>
    private int BallId;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        GameManager.instance.Scenes[1].CG.DOFade(0, 0.5f);
        GameCtrl.instance.CurrentDirection = 0;
        if (bo_success)
        {
            BallShopObj.SetActive(false);
            TitleImg.overrideSprite = null;
            Title.text = LanguageManager.Translate("闯关成功");
            if (AchievementCtrl.AchieveLv > 0)
            {
                // Level number sent to analytics, counting seven levels per AchieveLv; AchieveLv 2
                // and CurrentLv 3 give (2-1)*7+4 = 11, so "level11". It is taken before the
                // increment below, so it names the level just finished.
                int lv = (AchievementCtrl.AchieveLv - 1) * 7 + (MatchCtrl.instance.CurrentLv + 1);
                Umeng.GA.FinishLevel("level" + lv);
                TJGA.FinishLevel("level" + lv);
            }
            MatchCtrl.instance.CurrentLv++;
        }
        else
        {
            int lv = (AchievementCtrl.AchieveLv - 1) * 7 + (MatchCtrl.instance.CurrentLv + 1);
            TJGA.Event("match_fail");
            Umeng.GA.FailLevel("level" + lv);
            TJGA.FailLevel("level" + lv);
            SetShopBall();
            TitleImg.overrideSprite = FailSp;
            // The level steps back only while CurrentLv is above CurrentSave, so a failure never
            // drops below the saved level; with CurrentSave 4, CurrentLv 5 falls to 4, while
            // CurrentLv 4 stays.
            if (MatchCtrl.instance.CurrentLv > MatchCtrl.instance.CurrentSave)
            {
                MatchCtrl.instance.CurrentLv--;
            }
            Title.text = LanguageManager.Translate("闯关失败");
        }
        // Resizes the title image to whichever sprite the branch above left in place.
        TitleImg.SetNativeSize();
    }

    private void SetShopBall()
    {
        ShopID.Clear();
        int[] id = new int[0];
        switch (MatchCtrl.GT)
        {
            case (MatchCtrl.GameType.游戏得分):
                id = new int[] { 17, 18 };
                break;
            case (MatchCtrl.GameType.总投中数):
                id = new int[] { 17, 18 };
                break;
            case (MatchCtrl.GameType.最高连中):
                id = new int[] { 17, 18 };
                break;
            case (MatchCtrl.GameType.擦板球):
                id = new int[] { 18, 14, 19 };
                break;
            case (MatchCtrl.GameType.空心球):
                id = new int[] { 18, 20 };
                break;
            case (MatchCtrl.GameType.高弧度球):
                id = new int[] { 18, 20 };
                break;
            case (MatchCtrl.GameType.压哨球):
                id = new int[] { 18, 17, 19 };
                break;
            default:
                break;
        }
        ShopID = new List<int>(id);
        foreach (int i in id)
        {
            // A ball counts as owned once its "Ball" key exists, whatever value it holds; the 擦板球
            // list {18, 14, 19} with Ball18 saved leaves {14, 19}.
            if (PlayerPrefs.HasKey("Ball" + i))
            {
                ShopID.Remove(i);
            }
        }
        if (ShopID.Count == 0)
        {
            BallShopObj.SetActive(false);
        }
        else
        {
            BallShopObj.SetActive(true);
            // Random.Range with int bounds excludes the upper bound, so the index always falls
            // inside the list.
            BallId = ShopID[Random.Range(0, ShopID.Count)];
            SkillText.text = GameDataManager.BallSkill(BallId);
            Tip.text = string.Format(LanguageManager.Translate("使用{0}，过关更简单！"), GameDataManager.BallName[BallId]);
            BallImg.sprite = GameManager.instance.BallSp[BallId];
            BallImg.SetNativeSize();
        }
    }

    public void Back()
    {
        AudioManager.Play(14, false);
        if (bo_success)
        {
            TJGA.Event("Game_success");
        }
        else
        {
            TJGA.Event("Game_failure");
        }
        GameManager.instance.ChangeTo(GameManager.SceneName.Match);
    }

    public void Buy()
    {
        AudioManager.Play(14, false);
        if (ShopCtrl.bo_buy)
        {
            ShopCtrl.bo_buy = false;
            TJGA.Event("Baseball_purchase");
            var param = new TJIap.Param();
            param.product.id = "篮球购买" + BallId;
            param.product.name = "篮球购买" + BallId;
            param.product.price = 6f;

            param.cbi[VELMENEX.DevKit.EventType.发放奖励] = () =>
            {
                PlayerPrefs.SetInt("Ball" + BallId, 0);
                GameManager.instance.CurrentBallID = BallId;
                // Sets CurrentSave one above the current level, so the CurrentLv > CurrentSave
                // checks here and in PauseCtrl.Home do not step back a level at or below that
                // value.
                MatchCtrl.instance.CurrentSave = MatchCtrl.instance.CurrentLv + 1;
                BallShopObj.SetActive(false);
            };
            param.cbi[VELMENEX.DevKit.EventType.不发奖励] = () =>
            {
            };
            TJIap.Purchase(param);
            ShopCtrl.bo_buy = true;
        }
    }
}
