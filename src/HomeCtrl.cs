/*
 * Drives the home menu. Awake looks up child buttons by path, and Start rearranges them when
 * GameManager's IsQuan flag is set. OnEnable refreshes gift, no-ad, lock and tip visibility from
 * saved state each time the menu appears. Button handlers play click sound 14, send analytics
 * events and switch scenes through GameManager, while a few toggle global settings or start an
 * in-app purchase that removes ads.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeCtrl : SceneCtrl
{


    public GameObject[] BtnGift;
    public GameObject Lock;
    public GameObject Tips;
    public Image Btn_Mode;

    public GameObject noAd;
    public GameObject giftPackGo;

    GameObject achievement;
    GameObject coinText;
    GameObject shop;
    GameObject sound;
    GameObject data;
    GameObject shakePhone;

    void Awake()
    {
        giftPackGo.SetActive(true);

        // Find paths are fixed strings; if the hierarchy is renamed, Find returns null and reading
        // .gameObject throws here.
        achievement = transform.Find("Anchor/AnchorML/Achievement").gameObject;
        coinText = transform.Find("Anchor/AnchorMR/Text").gameObject;

        shop = transform.Find("Shop").gameObject;
        sound = transform.Find("Sound").gameObject;// soundButton
        data = transform.Find("Data").gameObject;

        shakePhone = transform.Find("ShakePhone").gameObject;
    }

    void Start()
    {
        AudioManager.Play(18, true);

        if (GameManager.instance.IsQuan)
        {
            // Achievement icon and coin text are placed in world space through position, while the
            // four lower buttons use localPosition.
            achievement.GetComponent<RectTransform>().localScale = new Vector3(0.007f, 0.007f,1);
            achievement.GetComponent<RectTransform>().position = new Vector3(-1.9f, 5.47f, 10f);
            coinText.GetComponent<RectTransform>().position = new Vector3(3f, 5.45f, 10f);

            data.GetComponent<RectTransform>().localScale = Vector3.one * 0.9f;
            // Offsets are added to Vector3.one, so the four buttons land in one row at x -229,
            // -79, 81 and 231, with y -499 and z 1.
            data.GetComponent<RectTransform>().localPosition = new Vector3(Vector3.one.x - 230f, Vector3.one.y - 500f, Vector3.one.z);
            sound.GetComponent<RectTransform>().localScale = Vector3.one * 0.9f;
            sound.GetComponent<RectTransform>().localPosition = new Vector3(Vector3.one.x - 80f, Vector3.one.y - 500f, Vector3.one.z);
            shakePhone.GetComponent<RectTransform>().localScale = Vector3.one * 0.9f;
            shakePhone.GetComponent<RectTransform>().localPosition = new Vector3(Vector3.one.x + 80f, Vector3.one.y - 500f, Vector3.one.z);
            shop.GetComponent<RectTransform>().localScale = Vector3.one * 0.9f;
            shop.GetComponent<RectTransform>().localPosition = new Vector3(Vector3.one.x + 230f, Vector3.one.y - 500f, Vector3.one.z);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TJApp.Quit();
        }
    }
    void OnEnable()
    {
        if (GameCtrl.instance != null)
        {
            // Guarded because GameCtrl.instance can be null here; when it exists, the direction is
            // reset each time the menu appears.
            GameCtrl.instance.CurrentDirection = 0;
        }
        // Relies on element 11 of GameManager.Scenes carrying an AchievementCtrl.
        GameManager.instance.Scenes[11].GetComponent<AchievementCtrl>().Tip();

        // The loop runs for index 0 only: the first gift button is hidden once a Gift0 key exists
        // in PlayerPrefs, whatever its value.
        for (int i = 0; i < 1; i++)
        {
            if ( PlayerPrefs.HasKey("Gift" + i) )
            {
                BtnGift[i].SetActive(false);
            }
            else
            {
                BtnGift[i].SetActive(true);
            }
        }

        // Shown by default and hidden only when the no-ad purchase is recorded.
        noAd.SetActive(true);
        if (GameManager.IsNoAD())
        {
            noAd.SetActive(false);
        }

        Tips.SetActive(false);
        // Achievement level 0 locks match mode; Mode applies the same test.
        if (AchievementCtrl.AchieveLv == 0)
        {
            Lock.SetActive(true);
        }
        else
        {
            Lock.SetActive(false);
        }
    }
    public void Achievement()
    {
        TJGA.Event("entrance_achievement");
        TJGA.Event("Grade");

        AudioManager.Play(14);
        GameManager.instance.ChangeTo(GameManager.SceneName.Achievement);
    }
    
    public void Mode()
    {
        TJGA.Event("mode_match");
        TJGA.Event("Basketball_match");
        AudioManager.Play(14);
        // While locked, the first tap shows the tip, and later taps replay its animation only if
        // it is not already playing, so fast taps do not restart it.
        if (AchievementCtrl.AchieveLv == 0)
        {
            if (!Tips.activeSelf)
            {
                Tips.SetActive(true);
            }
            else if (!Tips.GetComponent<Animation>().isPlaying)
            {
                Tips.GetComponent<Animation>().Play();
            }
        }
        else
        {
            GameManager.instance.ChangeTo(GameManager.SceneName.Match);
        }
    }

    /// <summary>
    /// Btn_Mode: switches between the arcade and the timed mode.
    /// </summary>
    public void ChangeMode()
    {
        AudioManager.Play(14);
        // Flips between 0 and 1: 0 becomes 1 and 1 becomes 0.
        GameManager.Mode = 1 - GameManager.Mode;
    }

    public void EnterGame()
    {
        TJGA.Event("mode_normal");
        TJGA.Event("Common_pattern");

        // Clearing bo_match marks a normal game; MatchCtrl sets it to true before starting a
        // match.
        GameCtrl.bo_match = false;
        GameManager.instance.ChangeTo(GameManager.SceneName.Game);

        Umeng.GA.StartLevel( "level" + 0 );
        TJGA.StartLevel("level" + 0);

        // The banner is shown only when no-ad has not been bought.
        if ( !GameManager.IsNoAD() )
        {
            TJAds.ShowBanner(new TJAds.Param { place = TJAds.Place.主界面_底条广告位 } );
            GameManager.instance.CloseTJ();
        }
    }

    public void BallSkin()
    {
        AudioManager.Play(14);
        GameManager.instance.ChangeTo(GameManager.SceneName.BallSkin);
        GameManager.instance.CloseTJ();
    }
    public static void CheckScene()
    {
        // Creates Scene0 through Scene<AchieveLv> with value 0 when missing and leaves existing
        // keys alone; at level 2 that is Scene0, Scene1 and Scene2.
        for (int i = 0; i <= AchievementCtrl.AchieveLv; i++)
        {
            if (!PlayerPrefs.HasKey("Scene" + i))
            {
                PlayerPrefs.SetInt("Scene" + i, 0);
            }
        }
    }
    public void SceneSkin()
    {
        CheckScene();
        AudioManager.Play(14);
        GameManager.instance.ChangeTo(GameManager.SceneName.SceneSkin);
        GameManager.instance.CloseTJ();
    }
    public void OpenData()
    {
        TJGA.Event("entrance_data");
        TJGA.Event("Statistics");

        AudioManager.Play(14);
        GameManager.instance.ChangeTo(GameManager.SceneName.Data);
        GameManager.instance.CloseTJ();
    }
    public void SoundSwitch()
    {
        TJGA.Event("switch_music");
        TJGA.Event("Sound_switch");
        AudioManager.Switch = !AudioManager.Switch;
        AudioManager.Play(14);
    }

    public void ShakePhone()
    {
        TJGA.Event("switch_vibrate");
        TJGA.Event("shock");

        AudioManager.Play(14);
        GameManager.ShakePhone = !GameManager.ShakePhone;
    }
    public void Shop()
    {
        TJGA.Event("entrance_shop");
        TJGA.Event("Shopping_Cart");
        
        AudioManager.Play(14);
        GameManager.instance.CloseTJ();
        GameManager.instance.ChangeTo(GameManager.SceneName.Shop);
    }

    public void Gift()
    {
        TJGA.Event("entrance_packs");
        TJGA.Event("Package");

        AudioManager.Play(14);
        // Set before the scene change so the shop can open on toggle 2.
        ShopCtrl.TargetToggle = 2;
        GameManager.instance.ChangeTo(GameManager.SceneName.Shop);
    }

    public void GiftPackageClick()
    {
        AudioManager.Play(14);
        TJGA.Event("Redeem_Code");
        GameManager.instance.ChangeTo(GameManager.SceneName.Redeen);
    }

    public void RemoveAd()
    {
        TJIap.Param p = new TJIap.Param();
        p.product.id = "去除广告";
        p.product.name = "6元去除广告";
        p.product.price = 6;

        // Runs only on the reward outcome: hides the button, records no-ad, removes the banner and
        // clears TJAds.freeAd.
        p.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
        {
            noAd.SetActive(false);
            GameManager.RemoveAD();
            TJAds.RemoveBanner(new TJAds.Param { });

            TJAds.freeAd = false;
        });
        // The no-reward callback is empty, so nothing changes on that outcome.
        p.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () => {
            
        });

        TJIap.Purchase(p);
    }
}
