/*
 * Runs the ball-skin picker. Awake clones one list entry per sprite in
 * GameManager.instance.BallSp. UISR.ChoosePage gives the focused index, and Update restyles the
 * choose button each frame according to that index. A ball is treated as owned when a "Ball" + id
 * key exists in PlayerPrefs. The static actions let other objects react when a ball is shown or
 * bought.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class BallSkinCtrl : SceneCtrl {
    //--------小球界面--------//
    public UIScrollRect UISR;
    public Text TBallName;
    public Text TBallNum;
    public Text TChoose;
    public Sprite[] ShowImg;
    public Image Btn_choose;
    public Image LockImg;
    public Transform Content;
    public Transform ContentChild;

    public int ChooseID => UISR.ChoosePage;

    /// <summary>
    /// Set to -1 so that the first Update after enabling always differs from ChooseID and fires
    /// BallJump.
    /// </summary>
    private int ShowID = -1;
    private bool bo_buy = true;
    private string LanguageContent;

    /* *********************************************** 初始化 ************************************************ */

    private void Awake() {
        for (int i = 0; i < GameManager.instance.BallSp.Length; i++) {
            Transform temp = Instantiate(ContentChild, Vector3.zero, Quaternion.identity);
            temp.parent = Content;
            temp.gameObject.SetActive(true);
        }

        LanguageContent = LanguageManager.Translate("选择");
    }

    private void OnEnable() {
        // The denominator is the number of cloned entries, which Awake made equal to the number of
        // BallSp sprites.
        TBallNum.text = GameManager.instance.BallNum + "/" + UISR.Content.childCount;
        ShowID = -1;
    }

    private void Update() {
        // Three states: the ball is already equipped (no label, no lock), owned but not equipped
        // (select label), or not owned (lock shown).
        if (GameManager.instance.CurrentBallID == ChooseID) {
            Btn_choose.sprite = ShowImg[1];
            LockImg.gameObject.SetActive(false);
            TChoose.text = string.Empty;
        }else if (PlayerPrefs.HasKey("Ball" + ChooseID)) {
            TChoose.text = LanguageContent;
            Btn_choose.sprite = ShowImg[0];
            LockImg.gameObject.SetActive(false);
        }else {
            Btn_choose.sprite = ShowImg[0];
            LockImg.gameObject.SetActive(true);
            TChoose.text = string.Empty;
        }

        if (ShowID != ChooseID) {
            ShowID = ChooseID;
            BallJump(ShowID);
        }

        TBallName.text = GameDataManager.BallName[ChooseID];
    }

    /* *********************************************** 按键 ************************************************ */

    public void Home() {
        AudioManager.Play(14);
        GameManager.instance.ChangeTo(GameManager.SceneName.Home);
    }

    /// <summary>
    /// Tapping the equipped ball starts a game with bo_match off. Tapping an owned ball equips it.
    /// Tapping a locked ball only plays the sound.
    /// </summary>
    public void Choose() {
        if (GameManager.instance.CurrentBallID == ChooseID) {
            GameCtrl.bo_match = false;
            GameManager.instance.ChangeTo(GameManager.SceneName.Game);
        }else if (PlayerPrefs.HasKey("Ball" + ChooseID)) {
            AudioManager.Play(14);
            GameManager.instance.CurrentBallID = ChooseID;
        }else {
            AudioManager.Play(14);
            return;
        }
    }

    //--------弹出购买界面--------//
    public static System.Action<int> CheckBallSkin;
    public static System.Action<int> BallJumpEvent;

    /// <summary>
    /// Runs the jump first, then the buy notification. Both actions are skipped when they have no
    /// subscribers.
    /// </summary>
    public static void BuyBallSkin(int _id) {
        BallJump(_id);
        CheckBallSkin?.Invoke(_id);
    }

    public static void BallJump(int id) {
        BallJumpEvent?.Invoke(id);
    }
}
