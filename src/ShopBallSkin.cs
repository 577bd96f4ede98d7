/*
 * Drives the ball-skin shop: each list item shows a ball with a locked, owned or in-use button,
 * and the one instance with boShow set is the shared preview, reached through the static ShowSkin.
 * Ownership is a PlayerPrefs key "Ball"+id. Items listen to the static ShopCtrl.CheckBallSkin
 * while enabled and refresh only for their own id, so a change of current ball broadcasts both the
 * old and the new id. Buy logs an analytics event and starts a purchase whose reward callback
 * unlocks and equips the ball.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class ShopBallSkin : MonoBehaviour
{
	public static int ChooseID;		// 所有商店都可見的 選擇Skin ID
    public Text BtnText;			// 按鈕文字
    public Text SkillText;			// 說明顯示文字
	public Text NameText;			// 名稱顯示文字
	public Text NumText;		    // 編號文字
	public Text TipText;			// 提示文字
	public Text priceText;
    public GameObject BtnBuy;		// 付費按鈕
    public Image BallImg;			// 球圖示
    public Image BtnImg;			// 按鈕圖示
    public Image LockImg;
    public Transform Shadow;		// 影子
    public bool boShow;				// 展示區則為true

	int id = -1;
	/// <summary>
	/// Resolves the item's ball id once, from its sibling index through GameDataManager.BallOrder,
	/// and sets its sprite at the same time; the preview always reports -1, so Check ignores every
	/// broadcast there.
	/// </summary>
	int ID
	{
		get{
			if(boShow)		id = -1;
			else if(id==-1) 
			{
				id = GameDataManager.BallOrder[transform.GetSiblingIndex()];
				BallImg.sprite = GameManager.instance.BallSp[id];
				BallImg.SetNativeSize();
			}
			return id;
		}
	}

    void Awake()
    {
        // ShowSkin is set in Awake, so Choose on a list item needs the preview to have woken
        // first.
        if (boShow)	ShowSkin = this;
    }
    void OnEnable()
	{
        Check(ID);
		ShopCtrl.CheckBallSkin += Check;

        if (boShow)
        {
            ChangeSkin(GameManager.instance.CurrentBallID);
            StartCoroutine("IEJump");
        }
	}

    static public ShopBallSkin ShowSkin = null;
    void OnDisable()
	{
		ShopCtrl.CheckBallSkin -= Check;
	}

    void Check(int _id)
	{
		if(_id!=ID || boShow) return;

        if (!PlayerPrefs.HasKey("Ball" + _id)) // 未解鎖
        {
            BallImg.color = new Color(1, 1, 1, 0.5f);
            LockImg.gameObject.SetActive(true);
            BtnImg.sprite = ShopCtrl.instance.BallBtnSp[3];
            BtnText.text = LanguageManager.Translate("未解锁");
        }
        else 
        {
            BallImg.color = Color.white;
            LockImg.gameObject.SetActive(false);
            // Button sprite 0 marks the ball in use, 1 owned and 3 locked.
            if (GameManager.instance.CurrentBallID == ID)
            {
                BtnImg.sprite = ShopCtrl.instance.BallBtnSp[0];
                BtnText.text = LanguageManager.Translate("使用中");
            }
            else
            {
                BtnImg.sprite = ShopCtrl.instance.BallBtnSp[1];
                BtnText.text = LanguageManager.Translate("已拥有");
            }
        }
    }

    /// <summary>
    /// Moves the ball up 200 units and back, 0.35 s each way, and shrinks the shadow as it rises;
    /// at h = 100 the shadow scale is (0.9, 0.45) × 0.75. It then waits the full 0.7 s and restarts
    /// itself by name, so StopCoroutine("IEJump") can end the loop.
    /// </summary>
    IEnumerator IEJump()
    {
            BallImg.transform.DOLocalMoveY(200,0.35f).SetEase(Ease.OutSine).OnUpdate(() =>{
            float h = BallImg.transform.localPosition.y;
            Shadow.localScale = new Vector3(0.9f,0.45f,1) * Mathf.Lerp(1,0.5f,h/200f);}).OnComplete(() => {
        BallImg.transform.DOLocalMoveY(0,0.35f).SetEase(Ease.InSine).OnUpdate(() =>{
        float h = BallImg.transform.localPosition.y;
            Shadow.localScale = new Vector3(0.9f,0.45f,1) * Mathf.Lerp(1,0.5f,h/200f);});});
        yield return new WaitForSeconds(0.7f);
        StartCoroutine("IEJump");
    }
    public void ChangeSkin(int _id)
    {
        TipText.text = string.Empty;
        NumText.text = string.Format(LanguageManager.Translate("已收集\n{0}/{1}"), GameManager.instance.BallNum, GameManager.instance.BallSp.Length);
        SkillText.text = GameDataManager.BallSkill(_id);
		NameText.text = GameDataManager.BallName[_id];
		BallImg.sprite = GameManager.instance.BallSp[_id];
        BallImg.SetNativeSize();
        BtnBuy.SetActive(false);
        if (PlayerPrefs.HasKey("Ball" + _id))
        {
            BallImg.color = Color.white;
            LockImg.gameObject.SetActive(false);

            // Bouncing starts only when the ball rests at y = 0, so a second loop is not started
            // mid-bounce.
            if (BallImg.transform.localPosition.y == 0) StartCoroutine("IEJump");
        }
        else
        {
            // A locked ball with id up to 21 gets the buy button; ids 22 to 30 are labelled
            // achievement rewards, 31 to 37 event rewards, and higher ids the starter pack.
            if (_id <= 21)   BtnBuy.SetActive(true);
            else if (_id <= 30) TipText.text = LanguageManager.Translate("成就奖励");
            else if (_id <= 37) TipText.text = LanguageManager.Translate("赛事奖励");
            else TipText.text = LanguageManager.Translate("新人礼包");

            BallImg.color = new Color(1, 1, 1, 0.5f);
            LockImg.gameObject.SetActive(true);
            StopCoroutine("IEJump");
        }
    }
    /// <summary>
    /// Shows the tapped ball in the preview; only an owned ball becomes current, and the broadcast
    /// of the previous id makes that item drop its in-use state.
    /// </summary>
    public void Choose()
    {
        ChooseID = ID;
        ShowSkin.ChangeSkin(ID);
		AudioManager.Play(14);

        if (PlayerPrefs.HasKey("Ball" + ID))
        {
            int lastID = GameManager.instance.CurrentBallID;
            GameManager.instance.CurrentBallID = ID;
			ShopCtrl.CheckBallSkin(lastID);
			Check(ID);
        }
    }

    public void Buy()
    {
        string str = string.Empty;
        switch (ChooseID)
        {
            case 14: str = "buy_chi"; break;
            case 15: str = "buy_hou"; break;
            case 16: str = "buy_usa"; break;
            case 17: str = "buy_eagle"; break;
            case 18: str = "buy_baseball"; break;
            case 19: str = "buy_breadball"; break;
            case 20: str = "buy_min"; break;
            case 21: str = "buy_mem"; break;
            case 13: str = "buy_cross"; break;
            case 12: str = "buy_maple"; break;
            case 11: str = "buy_red_candy"; break;
            case 10: str = "buy_green"; break;
            case 9: str = "buy_basketry"; break;
            case 8: str = "buy_bright"; break;
            case 7: str = "buy_putity"; break;
            case 6: str = "buy_blue_candy"; break;
            case 5: str = "buy_gray"; break;
            case 4: str = "buy_blue"; break;
            case 3: str = "buy_bowling"; break;
            case 2: str = "buy_yellow"; break;
            case 1: str = "buy_red&blue"; break;
        }

        if (!string.IsNullOrEmpty(str))
        {
            TJGA.Event(str);
        }

		AudioManager.Play(14);

		// The flag is false only while TJIap.Purchase runs, so a Buy reached from within that call
		// returns here.
		if(!ShopCtrl.bo_buy) return;
		ShopCtrl.bo_buy = false;
        TJIap.Param iapParam = new TJIap.Param();
		iapParam.product.id = "篮球购买"+ChooseID;
		iapParam.product.name = "篮球购买"+ChooseID;
		iapParam.product.price = 6;
		// On reward the ball is saved as owned and made current, both affected items refresh, and
		// the preview updates; ChooseID is read when the callback runs, not when Buy was called.
		iapParam.cbi.Add(VELMENEX.DevKit.EventType.发放奖励,()=>{
			PlayerPrefs.SetInt("Ball"+ChooseID,0);
			int lastID = GameManager.instance.CurrentBallID;
			GameManager.instance.CurrentBallID = ChooseID;
			ShopCtrl.CheckBallSkin(lastID);
			ShopCtrl.CheckBallSkin(ChooseID);
            ChangeSkin(ChooseID);
            HomeCtrl.CheckScene();
        });
		iapParam.cbi.Add(VELMENEX.DevKit.EventType.不发奖励,()=>{});
		TJIap.Purchase(iapParam);
		ShopCtrl.bo_buy = true;
        
    }
}
