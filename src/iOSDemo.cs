/*
 * Public methods that each call one SDK feature: banner, social login and logout, screenshot
 * sharing, local notifications, rating, purchase and restore, leaderboard, native dialogs, web
 * view and an icon promo. Start initialises TJMain with appKey. The promo pair depends on
 * ShowPromo running before ClickPromo.
 */
using System.Collections.Generic;
using System.IO;
using BelviNia.Rate;
using UnityEngine;
using UnityEngine.UI;

using BelviNia.TJAndroid.TJMiniAd;
using BelviNia.TJIOS;

public class iOSDemo : MonoBehaviour {
    /// <summary>
    /// Sent to TJMain.Instance.Init when Start runs, with null as the second argument.
    /// </summary>
    private const string appKey = "YOUR_APP_KEY";

    // show ad
    public Image iconPromoImage;

    // ad click check
    private TJDataItem iconDataItem;

    // Use this for initialization
    void Start() {
        // init sdk
        TJMain.Instance.Init(appKey, null);
    }

    // Update is called once per frame
    void Update() {

    }

    public void ShowBanner() {
        TJSDKBase.Instance.ShowBanner(null, null);
    }

    public void HideBanner() {
        TJSDKBase.Instance.CloseBanner();
    }

    public void ShowVideo() {
    }

    public void ShowRewardVideo() {
    }

    public void ShowInterstitial() {
    }

    public void LoginQQ() {
        // The callback ignores the platform, code and message it receives and only logs.
        TJSDKBase.Instance.AuthorizePlatform(Platform.QQ, (string plat, int code, Dictionary<string, string> msg) => {
            Debug.Log("Login QQ");
        });
    }

    public void LoginWEIXIN() {
        TJSDKBase.Instance.AuthorizePlatform(Platform.WEIXIN, (string plat, int code, Dictionary<string, string> msg) => {
            Debug.Log("Login WEIXIN");
        });
    }

    public void LoginSINA() {
        TJSDKBase.Instance.AuthorizePlatform(Platform.SINA, (string plat, int code, Dictionary<string, string> msg) => {
            Debug.Log("Login SINA");
        });
    }

    public void Logout() {
        // Logout removes only the QQ authorization; this method doesn't touch the other platforms.
        TJSDKBase.Instance.DeleteAuthorizePlatform(Platform.QQ, (string plat, int code, Dictionary<string, string> msg) => {
            Debug.Log("Logout QQ");
        });
    }

    public bool IsLogined(Platform platform) {
        return TJSDKBase.Instance.IsAuthorized(platform);
    }

    public void ShowSharePanel() {
        // The screenshot is encoded as JPG and written to a fixed file under persistentDataPath,
        // replacing the previous one on each call, so the share reads the file just written.
        string filePath = Application.persistentDataPath + "/Sceenshot.jpg";
        File.WriteAllBytes(filePath, ScreenCapture.CaptureScreenshotAsTexture().EncodeToJPG());

        TJSDKBase.Instance.Share("测试内容", filePath, "测试标题", "http://www.belvinia.com", (bool flag) => {
            Debug.Log("Show Share Panel");
        }, () => {
            Debug.Log("关闭面板");
        });
    }

    public void DirectShare() {
        string filePath = Application.persistentDataPath + "/Sceenshot.jpg";
        File.WriteAllBytes(filePath, ScreenCapture.CaptureScreenshotAsTexture().EncodeToJPG());

        TJSDKBase.Instance.Share(Platform.QQ, "测试内容", filePath, "测试标题", "http://www.belvinia.com", (bool flag) => {
            Debug.Log("Direct Share");
        });
    }

    public void AddLocalNotification() {
        TJSDKBase.Instance.AddLocalNotification(10, "测试推送");
    }

    public void RemoveLocalNotification() {
        TJSDKBase.Instance.RemoveLocalNotification();
    }

    public void RateApp() {
        TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.appstore);
    }

    public void PayGoods() {
        // The purchase and restore callbacks are empty, so their results are not acted on here.
        TJSDKBase.Instance.PayIOS("com.belvinia.tcs.yy", (string goodID, bool flag) => {
        });
    }

    public void RestorePay() {
        TJSDKBase.Instance.RestorePay((string goodID, bool flag) => {
        });
    }

    public void ConnectGameCenter() {
        TJSDKBase.Instance.AuthenticateGameCenter(null);
    }

    public void ShowLeadBoard() {
        // A score of 10 is reported to the "Score" board before the leaderboard opens.
        TJSDKBase.Instance.ReportScore("Score", 10);
        TJSDKBase.Instance.ShowLeaderboard();
    }

    public void ShowMessage() {
        // Native dialogs go through the TJNativeiOS singleton rather than TJSDKBase.
        MonoSingleton<TJNativeiOS>.Instance.ShowMessage("message测试");
    }

    public void ShowNativeShare() {
        MonoSingleton<TJNativeiOS>.Instance.NativeShare("原生测试", "http://www.baidu.com");
    }

    public void ShowFeedBack() {
        MonoSingleton<TJNativeiOS>.Instance.FeedBack();
    }

    public void ShowMoreGame() {
        MonoSingleton<TJNativeiOS>.Instance.MoreGame("demo_developer");
    }

    public void ShowWebView() {
        MonoSingleton<TJWebView>.Instance.OpenUrl("http://www.baidu.com");
    }

    public void ShowPromo() {
        Debug.Log("TJSDK ShowPromo ");
        // The data item is cached only when the icon is ready. ClickPromo passes that cached item,
        // which is still null if no promo has been shown yet.
        if (TJMain.Instance.isIconReady()) {
            iconPromoImage.gameObject.SetActive(true);
            iconDataItem = TJMain.Instance.GetIconData();
            iconPromoImage.sprite = iconDataItem.iconSprite;

            TJMain.Instance.ShowIconEvent();
        } else {
            Debug.Log("Icon 没有准备好");
        }
    }

    public void ClickPromo() {
        TJMain.Instance.OpenIconUrl(iconDataItem);
    }
}
