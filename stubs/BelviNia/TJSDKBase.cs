// Stands in for the BelviNia SDK's TJSDKBase: ads, payment, sign-in, share, rate, notifications, Game Center, analytics.
using System;
using System.Collections.Generic;
using System.Linq;
using BelviNia.Rate;
using BelviNia.TJIOS;
using UnityEngine;

public class TJSDKBase : MonoSingleton<TJSDKBase>
{
    /// <summary>Test-only: payments answer paid while true. False by default; only tests set it.</summary>
    public static bool PaidForTests;

    public bool hasAds = true;
    public bool hasPay = true;
    public bool hasShare = true;
    public bool hasAnalyze = true;
    public string sharePath = "https://example.com/share";

    public void Setup()
    {
        Debug.Log("TJSDKBase.Setup");
    }

    public void QuitGame()
    {
        Debug.Log("TJSDKBase.QuitGame");
        Application.Quit();
    }

    // Ads: always ready, always watched to the end.
    public void ShowBanner(Action<bool> callback, Action onClose)
    {
        Debug.Log("TJSDKBase.ShowBanner");
        callback?.Invoke(true);
    }

    public void CloseBanner()
    {
        Debug.Log("TJSDKBase.CloseBanner");
    }

    public bool IsInsertReady()
    {
        return true;
    }

    public void ShowInsert(Action<bool> callback, Action onClose)
    {
        Debug.Log("TJSDKBase.ShowInsert");
        callback?.Invoke(true);
        onClose?.Invoke();
    }

    public bool IsIncentReady()
    {
        return true;
    }

    public void ShowIncent(Action<bool> callback, Action onClose = null)
    {
        Debug.Log("TJSDKBase.ShowIncent: watched");
        callback?.Invoke(true);
        onClose?.Invoke();
    }

    public void SetAwakeTime(int time)
    {
        Debug.Log("TJSDKBase.SetAwakeTime " + time);
    }

    public void RemoveAd()
    {
        Debug.Log("TJSDKBase.RemoveAd");
    }

    // Payment: unpaid unless a test set PaidForTests.
    public void PayAndroid(string id, string name, string desc, Action<bool> callback)
    {
        Debug.Log("TJSDKBase.PayAndroid " + id + " " + name + " " + desc + " paid=" + PaidForTests);
        callback?.Invoke(PaidForTests);
    }

    public void PayIOS(string goodID, Action<string, bool> callback)
    {
        Debug.Log("TJSDKBase.PayIOS " + goodID + " paid=" + PaidForTests);
        callback?.Invoke(goodID, PaidForTests);
    }

    public void RestorePay(Action<string, bool> callback)
    {
        Debug.Log("TJSDKBase.RestorePay paid=" + PaidForTests);
        callback?.Invoke(string.Empty, PaidForTests);
    }

    // Sign-in: never signed in.
    public void AuthorizePlatform(Platform platform, Action<string, int, Dictionary<string, string>> callback)
    {
        Debug.Log("TJSDKBase.AuthorizePlatform " + platform + ": not signed in");
        callback?.Invoke(platform.ToString(), -1, new Dictionary<string, string>());
    }

    public void DeleteAuthorizePlatform(Platform platform, Action<string, int, Dictionary<string, string>> callback)
    {
        Debug.Log("TJSDKBase.DeleteAuthorizePlatform " + platform);
        callback?.Invoke(platform.ToString(), 0, new Dictionary<string, string>());
    }

    public bool IsAuthorized(Platform platform)
    {
        return false;
    }

    // Share: logged; nothing is sent anywhere, so it reports false.
    public void Share(string title, string text, string imagePath, string url, Action<bool> callback, Action onClose)
    {
        Debug.Log("TJSDKBase.Share " + title + " | " + text + " | " + imagePath + " | " + url);
        callback?.Invoke(false);
        onClose?.Invoke();
    }

    public void Share(Platform platform, string title, string text, string imagePath, string url, Action<bool> callback)
    {
        Debug.Log("TJSDKBase.Share " + platform + " " + title + " | " + text + " | " + imagePath + " | " + url);
        callback?.Invoke(false);
    }

    public void RateGame(RateApp.Channel channel)
    {
        Debug.Log("TJSDKBase.RateGame " + channel);
        Application.OpenURL(channel == RateApp.Channel.appstore
            ? "itms-apps://itunes.apple.com/app"
            : "market://details?channel=" + channel);
    }

    public void AddLocalNotification(int seconds, string message)
    {
        Debug.Log("TJSDKBase.AddLocalNotification " + seconds + "s " + message);
    }

    public void RemoveLocalNotification()
    {
        Debug.Log("TJSDKBase.RemoveLocalNotification");
    }

    // Game Center: never signed in.
    public void AuthenticateGameCenter(Action<bool> callback)
    {
        Debug.Log("TJSDKBase.AuthenticateGameCenter: not signed in");
        callback?.Invoke(false);
    }

    public void ReportScore(string board, long score)
    {
        Debug.Log("TJSDKBase.ReportScore " + board + " " + score);
    }

    public void ShowLeaderboard()
    {
        Debug.Log("TJSDKBase.ShowLeaderboard");
    }

    public void AnalyzeEvent(string id, Dictionary<string, string> values)
    {
        string extra = values == null ? "" : " " + string.Join(",", values.Select(kv => kv.Key + "=" + kv.Value));
        Debug.Log("TJSDKBase.AnalyzeEvent " + id + extra);
    }
}
