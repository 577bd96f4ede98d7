/*
 * Gold reward popup: the caller sets RewardNum and bo_double before opening it. The double button
 * appears only when bo_double is set, TJCfg.adOpen is on and ads are not removed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardCtrl : SceneCtrl
{
    public static int RewardNum;
    public static bool bo_double;
    public Text ShowNum;
    public GameObject Btn_Double;
    public GameObject RewardObj;

    private void OnEnable()
    {
        AudioManager.Play(17, false);
        ShowNum.text = RewardNum.ToString();
        if (bo_double && TJCfg.adOpen && !GameManager.IsNoAD())
        {
            Btn_Double.SetActive(true);
        }
        else
        {
            Btn_Double.SetActive(false);
        }
    }

    public void Close()
    {
        AudioManager.Play(14, false);
        GameManager.instance.CloseScene(GameManager.SceneName.Reward);
    }

    /// <summary>
    /// A granted rewarded ad adds RewardNum once more and the text shows twice the amount; with
    /// RewardNum 50, gold rises by 50 and the text reads 100. The button then hides, and
    /// FinishCtrl.instance.CheckBuyBall runs after the gold is added.
    /// </summary>
    public void Double()
    {
        TJGA.Event("over_doublefree");
        if (GameManager.IsNoAD())
        {
            return;
        }
        TJAds.Param param = new TJAds.Param();
        param.cbi[VELMENEX.DevKit.EventType.发放奖励] = () =>
        {
            RewardObj.GetComponent<Animation>().Play();
            AudioManager.Play(17, false);
            GameManager.Gold += RewardNum;
            TJGA.Event("yq");
            ShowNum.text = (RewardNum * 2).ToString();
            Btn_Double.SetActive(false);
            FinishCtrl.instance.CheckBuyBall();
        };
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
