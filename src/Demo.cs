/*
 * Drives an SDK test screen through TJSDKBase.Instance. Start runs Setup, then OnGUI draws rows of
 * buttons for ads, payment, sharing and analytics events, and logs each outcome from its success
 * callback. Each group appears only while its has-flag on the instance is true, and a quit row is
 * always shown. Pressing Escape quits the same way the button does.
 */
using UnityEngine;
using System;
using BelviNia.Data;
using System.Collections.Generic;
using BelviNia.Rate;

public class Demo : MonoBehaviour
{
    void Start()
    {
        // Setup runs here, before the first Update or OnGUI can call any other member of the
        // instance.
        TJSDKBase.Instance.Setup();
    }

    void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding Escape calls QuitGame
        // once; on Android the back button reports as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TJSDKBase.Instance.QuitGame();
        }
    }

    void OnGUI()
    {
        // OnGUI can run several times per frame, but GUILayout.Button returns true only in the
        // pass that handles the click, so each action fires once per click.
        if (TJSDKBase.Instance.hasAds)
        {
            GUILayout.BeginHorizontal();
            // Two half-width buttons fit on each row. Screen.width / 2 is integer division, so a
            // 1081-pixel screen gives 540-pixel buttons. The height is a tenth of the screen, 192
            // pixels on a 1920-pixel one.
            if (GUILayout.Button("展示横幅", GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height / 10f)))
            {
                TJSDKBase.Instance.ShowBanner((success) =>
                {
                    Debug.Log(success ? "横幅已展示" : "横幅展示失败");
                }, null);
            }
            if (GUILayout.Button("关闭横幅", GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height / 10f)))
            {
                TJSDKBase.Instance.CloseBanner();
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("展示插屏", GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height / 10f)))
            {
                TJSDKBase.Instance.ShowInsert((success) =>
                {
                    Debug.Log(success ? "插屏已展示" : "插屏展示失败");
                }, null);
            }
            if (GUILayout.Button("检测插屏状态", GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height / 10f)))
            {
                var isReady = TJSDKBase.Instance.IsInsertReady();
                Debug.Log("插屏状态:" + isReady);
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("展示激励广告", GUILayout.Width(Screen.width), GUILayout.Height(Screen.height / 10f)))
            {
                TJSDKBase.Instance.ShowIncent((success) =>
                {
                    Debug.Log(success ? "激励广告已展示" : "激励广告展示失败");
                }, null);
            }
            GUILayout.EndHorizontal();
        }

        if (TJSDKBase.Instance.hasPay)
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("支付", GUILayout.Width(Screen.width), GUILayout.Height(Screen.height / 10f)))
            {
                TJSDKBase.Instance.PayAndroid("1", "20钻石", "获得20钻石", (success) =>
                {
                    Debug.Log(success ? "支付成功" : "支付失败");
                });
            }
            GUILayout.EndHorizontal();
        }

        if (TJSDKBase.Instance.hasShare)
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("分享", GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height / 10f)))
            {
                // This Share overload takes no platform; the button below uses Platform.WEIXIN and
                // passes no final argument.
                TJSDKBase.Instance.Share("分享标题", "分享内容", null, TJSDKBase.Instance.sharePath,
                    (success) =>
                    {
                        Debug.Log(success ? "分享成功" : "分享失败");
                    }, null);
            }
            if (GUILayout.Button("分享(微信)", GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height / 10f)))
            {
                TJSDKBase.Instance.Share(Platform.WEIXIN, "分享标题", "分享内容", null, TJSDKBase.Instance.sharePath,
                    (success) =>
                    {
                        Debug.Log(success ? "分享成功" : "分享失败");
                    });
            }
            GUILayout.EndHorizontal();
        }

        if (TJSDKBase.Instance.hasAnalyze)
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("事件1", GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height / 10f)))
            {
                // A null dictionary sends the event with no parameters; the next button sends its
                // amounts as string values.
                TJSDKBase.Instance.AnalyzeEvent("自定义事件1", null);
            }
            if (GUILayout.Button("事件2 (含字典参数)", GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height / 10f)))
            {
                Dictionary<String, String> valueDict = new Dictionary<string, string>();
                valueDict.Add("addCoin", "500");
                valueDict.Add("addDiamond", "20");
                TJSDKBase.Instance.AnalyzeEvent("自定义事件2", valueDict);
            }
            GUILayout.EndHorizontal();
        }

        // The quit row sits outside every flag check, so it shows even when no SDK feature is
        // enabled.
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("退出游戏", GUILayout.Width(Screen.width), GUILayout.Height(Screen.height / 10f)))
        {
            TJSDKBase.Instance.QuitGame();
        }
        GUILayout.EndHorizontal();
    }

    private string GetSDKDataValue(string valueName)
    {
        String value = null;
        // GetField returns null when SDKData has no public field of that name, and the result is
        // then null. GetValue(null) reads the field as static, and its value must be non-null
        // because ToString is called on it.
        if (typeof(SDKData).GetField(valueName) != null)
        {
            value = typeof(SDKData).GetField(valueName).GetValue(null).ToString();
        }
        return value;
    }
}
