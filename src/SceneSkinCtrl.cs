/*
 * Background picker. Awake clones one entry per background sprite, and Update restyles the choose
 * button every frame for the page UISR shows. Choose either starts a free-play game on the current
 * background or makes an unlocked one current.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneSkinCtrl : SceneCtrl
{
    public UIScrollRect UISR;
    public Text TSceneName, TSceneTip, TChoose;
    public Sprite[] ShowImg;
    public Image Btn_choose;
    public Transform Content, ContentChild;

    private string[] LanguageContent = new string[2];//"选择","收集{0}颗篮球解锁"

    public int ChooseID
    {
        get
        {
            return UISR.ChoosePage;
        }
    }

    private void Awake()
    {
        // One clone per background sprite, added under Content in index order.
        for (int i = 0; i < GameManager.instance.BGsp.Length; i++)
        {
            Transform go = Instantiate(ContentChild, Vector3.zero, Quaternion.identity);
            go.parent = Content;
            go.gameObject.SetActive(true);
        }
        // Translated once here rather than in Update, which runs every frame.
        LanguageContent[0] = LanguageManager.Translate("选择");
        LanguageContent[1] = LanguageManager.Translate("收集{0}颗篮球解锁");
    }

    private void Update()
    {
        // There are three states. The current background gets the second sprite and empty texts.
        // An unlocked one gets the first sprite with LanguageContent[0] in white. A locked one is
        // greyed to 100/255 and its tip shows ChooseID*5, so page 3 reads 15.
        if (GameManager.instance.CurrentSceneID == ChooseID)
        {
            Btn_choose.sprite = ShowImg[1];
            Btn_choose.color = Color.white;
            TChoose.text = string.Empty;
            TSceneTip.text = string.Empty;
        }
        else if (PlayerPrefs.HasKey("Scene" + ChooseID))
        {
            Btn_choose.sprite = ShowImg[0];
            Btn_choose.color = Color.white;
            TChoose.color = Color.white;
            TChoose.text = LanguageContent[0];
            TSceneTip.text = string.Empty;
        }
        else
        {
            Btn_choose.sprite = ShowImg[0];
            Btn_choose.color = new Color32(100, 100, 100, 255);
            TChoose.color = new Color32(100, 100, 100, 255);
            TChoose.text = LanguageContent[0];
            TSceneTip.text = string.Format(LanguageContent[1], ChooseID * 5);
        }
        TSceneName.text = GameDataManager.SceneName[ChooseID];
    }

    public void Home()
    {
        AudioManager.Play(14, false);
        GameManager.instance.ChangeTo(GameManager.SceneName.Home);
    }

    public void Choose()
    {
        // Tapping the current background starts a game with bo_match false, tapping an unlocked
        // one makes it current, and a locked one does nothing.
        if (GameManager.instance.CurrentSceneID == ChooseID)
        {
            GameCtrl.bo_match = false;
            GameManager.instance.ChangeTo(GameManager.SceneName.Game);
        }
        else if (PlayerPrefs.HasKey("Scene" + ChooseID))
        {
            AudioManager.Play(14, false);
            GameManager.instance.CurrentSceneID = ChooseID;
        }
    }
}
