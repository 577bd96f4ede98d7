/*
 * Runs the mystery-box screen, where 200 gold buys a random ball. OnEnable resets the view to the
 * closed box, and CheckBuy enables the buttons according to gold. The first Buy starts the OpenBox
 * animation, which ends in AchieveBall. A second Buy equips that ball and starts a game. FreeCoin
 * grants 20 gold per rewarded ad, up to five, and CheckBuy runs again after each one.
 */
using System.Collections;
using DG.Tweening;
using VELMENEX.DevKit;
using UnityEngine;
using UnityEngine.UI;


public class BuyBallCtrl : SceneCtrl {
    public Sprite[] BtnSp;
    public CanvasGroup BtnCG;
    public GameObject BoxObj;
    public GameObject BtnGold;
    public GameObject freeGridGo;
    public Transform light;
    public Image Ballimg;
    public Image BtnBuy;
    public Text TBallName;
    public ParticleSystem SceneEF;

    private int BallID;

    /* *********************************************** 初始化 ************************************************ */

    private void OnEnable() {
        BoxObj.SetActive(true);
        light.gameObject.SetActive(false);
        Ballimg.gameObject.SetActive(false);
        BtnBuy.sprite = BtnSp[0];
        BtnGold.SetActive(true);
        CheckBuy();
    }

    //----------小球特效----------//

    private void Update() {
        // Spins the light behind the revealed ball at -90 degrees per second about z, independent
        // of frame rate.
        light.Rotate(new Vector3(0, 0, -90 * Time.deltaTime));
    }

    /// <summary>
    /// Charges the 200 gold and records ownership under "Ball" + id. It then replaces the box with
    /// the ball sprite and switches the button to its start-game look.
    /// </summary>
    private void AchieveBall(int _id) {
        AudioManager.Play(19);
        BallID = _id;
        SceneEF.Play();
        GameManager.Gold -= 200;
        PlayerPrefs.SetInt("Ball" + _id, 0);
        Ballimg.sprite = GameManager.instance.BallSp[_id];
        TBallName.text = GameDataManager.BallName[_id];
        BoxObj.SetActive(false);
        Ballimg.gameObject.SetActive(true);
        Ballimg.SetNativeSize();
        light.gameObject.SetActive(true);
        BtnBuy.sprite = BtnSp[1];
        BtnGold.SetActive(false);
    }

    /// <summary>
    /// The waits match the tweens: 0.8 s for the bounce, then 0.2 s delay plus 0.3 s for the grow.
    /// The alpha of 0.5 blocks Buy and Back until the reveal is done.
    /// </summary>
    private IEnumerator OpenBox() {
        AudioManager.Play(5);
        BoxObj.GetComponent<Animation>().Stop();
        BtnCG.alpha = 0.5f;
        BoxObj.transform.DOScale(new Vector3(0.5f, 0.5f, 1), 0.8f).SetEase(Ease.OutBounce);
        yield return new WaitForSeconds(0.8f);
        BoxObj.transform.DOScale(new Vector3(2.5f, 2.5f, 1), 0.3f).SetDelay(0.2f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.5f);
        AchieveBall(GameManager.instance.RandomUnLockBall);
        BtnCG.alpha = 1;
        isStartGame = true;
    }

    private bool isStartGame = false;

    /// <summary>
    /// After opening, isStartGame keeps both buttons enabled even if the purchase left less than
    /// 200 gold, so the start-game tap still works.
    /// </summary>
    private void CheckBuy() {
        if (GameManager.Gold >= 200) {
            BtnBuy.color = Color.white;
            BtnBuy.gameObject.GetComponent<Button>().enabled = true;
            BoxObj.gameObject.GetComponent<Button>().enabled = true;
        }else {
            BtnBuy.color = new Color32(100, 100, 100, 255);
            BtnBuy.gameObject.GetComponent<Button>().enabled = false;
            BoxObj.gameObject.GetComponent<Button>().enabled = false;
        }

        if (isStartGame) {
            BtnBuy.gameObject.GetComponent<Button>().enabled = true;
            BoxObj.gameObject.GetComponent<Button>().enabled = true;
        }

        if (GameManager.ADTimes >= 5) {
            freeGridGo.SetActive(false);
        }

        if (GameManager.IsNoAD()) {
            freeGridGo.SetActive(false);
        }
    }

    public void Buy() {
        if (BtnCG.alpha != 1) {
            return;
        }

        // An active box means nothing has been bought yet on this visit. Otherwise BallID holds
        // the ball just revealed.
        if (BoxObj.activeSelf) {
            StartCoroutine(OpenBox());
        }else {
            TJGA.Event("Free_gift-two");
            GameManager.instance.CurrentBallID = BallID;
            // Fades Scenes[1] to full opacity over 0.2 s. It kills earlier tweens first so they
            // cannot fight the fade.
            GameManager.instance.Scenes[1].CG.DOKill();
            GameManager.instance.Scenes[1].CG.DOFade(1, 0.2f);
            GameManager.instance.CloseScene(GameManager.SceneName.Finish);
            GameManager.instance.CloseScene(GameManager.SceneName.BuyBall);
            GameCtrl.instance.StartGame();
            isStartGame = false;
        }
    }

    public void Back() {
        if (BtnCG.alpha != 1) {
            return;
        }

        AudioManager.Play(14);
        FinishCtrl.instance.CheckBuyBall();
        GameManager.instance.CloseScene(GameManager.SceneName.BuyBall);
        isStartGame = false;
    }

    /// <summary>
    /// The reward callback raises and persists ADTimes, adds 20 gold and reruns CheckBuy. For
    /// example, 190 gold becomes 210, which enables buying. A declined or unavailable ad only shows
    /// the no-ad notice.
    /// </summary>
    public void FreeCoin() {
        if (GameManager.ADTimes >= 5 || GameManager.IsNoAD()) {
            return;
        }

        TJAds.Param param = new TJAds.Param();
        param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () => {
            GameManager.ADTimes += 1;
            PlayerPrefs.SetInt("ADTimes", GameManager.ADTimes);
            GameManager.Gold += 20;
            TJGA.Event("jl");
            CheckBuy();
            if (GameManager.ADTimes >= 5) {
                freeGridGo.SetActive(false);
            }
        });
        param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () => { StartCoroutine(GameManager.instance.ShowNoAd()); });
        param.cbi.Add(VELMENEX.DevKit.EventType.没有广告, () => { StartCoroutine(GameManager.instance.ShowNoAd()); });
        TJAds.ShowReward(param);
    }
}
