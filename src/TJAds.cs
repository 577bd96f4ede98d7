/*
 * Static ad dispatcher: every TJAds.Api component found by TJDK is asked whether it can show a
 * given ad type. The ready ones are sorted by a per-provider exposure counter kept in AdsDic and
 * tried in ascending order until one shows or all report no ad. Banner and interstitial requests
 * are dropped while the stored freeAd flag is false, and ads are requested only on iOS and
 * Android. Rewarded requests fall through reward1, reward2 and reward3 before reporting no ad, and
 * the provider last asked for a banner is remembered so RemoveBanner can take the banner down.
 */
using System;
using System.Collections.Generic;
using VELMENEX.DevKit;
using UnityEngine;

/// <summary>
/// 提供广告操作功能，VELMENEX.DevKit必备模块。
/// 其他模块如果实现了TJAds.Api接口，会由TJAds文件监管。
/// 接口中的实现应当设计适当的保护机制与容错处理。
/// </summary>
public static class TJAds
{
    /// <summary>
    /// 各项广告显示权重。
    /// 设置某个广告类型的权重数值后该项广告将优先展现，数值最大项优先。
    /// banner广告烈性默认优先级最高，reawrd广告类型优先级最低。
    /// </summary>
    static Dictionary<string, float> AdsDic = new Dictionary<string, float>();

    /// <summary>
    /// 实现此接口的类会与TJAds相关联。
    /// </summary>
    public class Api : KBI<Api>
    {
        /// <summary>
        /// 广告类型计数器。
        /// 返回值-1不计权重，返回值1显示全部广告，否则返回值会被认为是显示某种广告类型的权重。
        /// </summary>
        /// <param name="type">广告类型。</param>
        /// <returns>权重数值。</returns>
        public virtual float AdsCounter(TJAds.Type type){ return 1; }

        /// <summary>
        /// 广告可用性检查。
        /// </summary>
        /// <param name="param">广告参数。</param>
        /// <param name="type">广告类型。</param>
        /// <returns>广告是否可用。</returns>
        public virtual bool ADReady(TJAds.Param param, TJAds.Type type){ return false; }

        /// <summary>
        /// 显示广告。
        /// </summary>
        /// <param name="param">广告参数。</param>
        /// <param name="type">广告类型。</param>
        public virtual void ShowAD(TJAds.Param param, TJAds.Type type)
        {
        }

        /// <summary>
        /// 移除广告。
        /// </summary>
        /// <param name="type">广告类型。</param>
        public virtual void RemoveAD(TJAds.Param param, TJAds.Type type)
        {

        }
    }

    /// <summary>
    /// 广告参数类。
    /// 可以在广告参数类中拓展自定义参数。
    /// </summary>
    public class Param
    {
        /// <summary>
        /// 广告ID。由广告数据配置获取，不需要手动设置。
        /// </summary>
        public string id;

        /// <summary>
        /// 广告位置，不支持的位置会自动忽略。
        /// 只有banner类型的广告可以应用该参数。
        /// 没有可用的位置会放在默认位置。
        /// </summary>
        public TJAds.Place place;

        /// <summary>
        /// 回调类。
        /// </summary>
        public CallbackInfo cbi = new CallbackInfo();

        /// <summary>
        /// 视频广告没有成功展现的时候是否附加弹出一个插屏。
        /// </summary>
        public bool extraAd = true;
    }

    /// <summary>
    /// 广告类型。
    /// </summary>
    public enum Type
    {
        banner,     ///横幅广告，展现时间不定但是可自己控制。
        normal,     ///插屏广告，展示一定的时间。
        reward1,    ///视频广告，会自动切换服务商强化广告。
        reward2,    ///视频广告，会自动切换服务商强化广告。
        reward3     ///视频广告，会自动切换服务商强化广告。
    }

    /// <summary>
    /// 广告位置枚举，参考Android Gravity。
    /// </summary>
    public enum Place
    {
        /// <summary>
        /// Values match Android Gravity constants; the last two names are aliases for BOTTOM.
        /// </summary>
        LEFT = 3,
        RIGHT = 5,
        CENTER = 17,
        TOP = 48,
        BOTTOM = 80,
        主界面_底条广告位 = BOTTOM,
        game = BOTTOM
    }

    /// <summary>
    /// Callbacks added by RegisterWakeUpAction, all under key 0, and run together by OnWakeUp.
    /// </summary>
    static CallbackInfo wakeUpActions = new CallbackInfo();

    /// <summary>
    /// 广告唤醒事件。
    /// 理论上来说在主游戏加载广告之后，再生成的子游戏都应感受到应用处于前台，以刷新插屏显示逻辑。
    /// </summary>
    public static void OnWakeUp()
    {
        // 唤醒所有注册的广告
        wakeUpActions.Run(0);
    }

    /// <summary>
    /// 注册广告的应用唤醒事件（广告开关、刷新、自动展示等）
    /// </summary>
    /// <param name="action">唤醒事件的回调函数</param>
    public static void RegisterWakeUpAction(Action action)
    {
        wakeUpActions.Add(0, action);
    }

    /// <summary>
    /// 广告计数。
    /// 接口废弃，请勿使用该方法。
    /// </summary>
    /// <param name="type">广告类型。</param>
    /// <returns>计数值。</returns>
    public static float CfgRatio2Counter(Type type)
    {
        return Ratio2Counter(TJCfg.GetAdsRatio(type.ToString()));
    }

    /// <summary>
    /// 广告计数。
    /// 接口废弃，请勿使用该方法。
    /// </summary>
    /// <param name="ratio">广告比率。</param>
    /// <returns>计数值。</returns>
    public static float Ratio2Counter(float ratio)
    {
        // Returns the odds r/(1-r): 0 gives 0, 0.5 gives 1, 0.75 gives 3; a ratio of 1 or more
        // returns -1 instead of dividing by zero.
        ratio = Mathf.Clamp01(ratio);
        if (ratio < 1) {
            return 1 / (1 - ratio) - 1;
        }
        return -1;
    }

    /// <summary>
    /// 已经准备好的广告。
    /// </summary>
    class AdsCount
    {
        private string type;
        public TJAds.Api ads;
        public AdsCount(string type, Api ads)
        {
            this.type = type;
            this.ads = ads;
        }

        /// <summary>
        /// The counter lives in the static AdsDic under "type:instanceID", so it persists across
        /// ShowAds calls and each provider keeps a separate count for each ad type; a missing key
        /// reads as 0.
        /// </summary>
        public float count
        {
            get
            {
                string key = type + ":" + ads.GetInstanceID();
                if (AdsDic.ContainsKey(key))
                {
                    return AdsDic[key];
                }
                return 0;
            }

            set
            {
                string key = type + ":" + ads.GetInstanceID();
                AdsDic[key] = value;
            }
        }
    }

    /// <summary>
    /// 筛选可显示的广告。
    /// </summary>
    /// <param name="param">广告显示参数。</param>
    /// <param name="type">广告类型。</param>
    /// <returns>可显示的广告程序。</returns>
    static List<AdsCount> ReadyAds(TJAds.Param param, TJAds.Type type)
    {
        // Asks every registered provider for readiness and wraps each ready one with its stored
        // counter. An AdsCounter result of 0 pins the count to -1, which sorts first; a result of
        // -1 sets it to 999, which sorts after smaller counts. Any other result leaves the stored
        // count as it is.
        TJAds.Api[] ads = TJDK.GetComponentsWithInit<TJAds.Api>();
        List<AdsCount> readies = new List<AdsCount>();
        foreach (TJAds.Api ad in ads)
        {
            bool ready = ad.ADReady(param, type);
            Debug.LogWarning(ad.GetType() + " ready = " + ready);
            if (ready)
            {
                AdsCount ads_count = new AdsCount(type.ToString(),ad);
                float compare_count = ad.AdsCounter(type);
                if (compare_count == 0)
                {
                    ads_count.count = -1;
                }
                if (compare_count == -1)
                {
                    ///设置较大的数值已让不会显示的广告服务商优先展示。
                    ads_count.count = 999;
                }
                readies.Add(ads_count);
            }
        }
        return readies;
    }

    /// <summary>
    /// 显示广告。
    /// 该方法会从ReadyAds返回的可显示广告中1个个展示，
    /// 直到所有广告可用的广告展示。
    /// </summary>
    /// <param name="param">广告参数。</param>
    /// <param name="type">广告类型。</param>
    static void ShowAds(TJAds.Param param, TJAds.Type type)
    {
        switch (type) {
            case TJAds.Type.banner:
            case TJAds.Type.normal:
                // freeAd false suppresses only banner and interstitial; rewarded types are
                // unaffected.
                if (!freeAd)
                {
                    Debug.Log("freeAd = " + freeAd);
                    return;
                }
            break;
        }

        List<AdsCount> readies = ReadyAds(param, type);
        // Ascending by count, so the provider with the fewest recorded exposures is tried first;
        // List.Sort is not stable, so providers with equal counts have no set order.
        readies.Sort(delegate(AdsCount a, AdsCount b)
        {
            if (a.count > b.count)
            { 
                return 1; 
            }
            if (a.count < b.count)
            { 
                return -1; 
            } 
            return 0; 
        });
        foreach (AdsCount item in readies)
        {
            Debug.LogWarning(item.ads.GetType() + " = " + item.count);
        }

        QueueShowAd(readies, param, type);
    }

    /// <summary>
    /// 排队（递归）显示广告。
    /// </summary>
    /// <param name="readies">Readies.</param>
    /// <param name="param">Parameter.</param>
    /// <param name="type">Type.</param>
    static void QueueShowAd (List<AdsCount> readies, TJAds.Param param, TJAds.Type type)
    {
        // Tries the first ready provider and removes it from the list. Its exposure event adds
        // AdsCounter to the provider's count, or 999 if that is negative. Its no-ad event restores
        // the caller's callbacks and recurses to the next provider. Once the list is empty, the
        // caller's no-ad callback runs.
        if (readies.Count > 0) {
            AdsCount ads = readies[0];
            readies.RemoveAt (0);
            // The snapshot is taken before this attempt's exposure and no-ad hooks are added, so a
            // fallback attempt does not inherit them.
            var callback = param.cbi.Clone();
            param.cbi.Add (VELMENEX.DevKit.EventType.曝光, () => {
                float compare_count = ads.ads.AdsCounter (type);
                ads.count += (compare_count<0)?999:compare_count;///设置较大的数值已让不会显示的广告服务商优先展示。
                Debug.LogWarning (ads.ads.GetType() + " 曝光 counter = " + compare_count);
            });

            // The caller's callbacks come back from the snapshot before the next provider is
            // tried, so the final no-ad run in the else branch uses them.
            param.cbi.Set (VELMENEX.DevKit.EventType.没有广告, () => {
                param.cbi = callback;
                QueueShowAd (readies, param, type);
            });
            Debug.LogWarning (ads.ads.GetType() + " show ad");
            switch(type)
            {
                case TJAds.Type.banner:
                    // Remembered so RemoveBanner can later call RemoveAD on the same provider.
                    lastBannerApi = ads.ads;
                break;
            }
            ads.ads.ShowAD (param, type);
        } else {
            Debug.LogWarning (type + " no ads");
            param.cbi.Run (VELMENEX.DevKit.EventType.没有广告);
        }
    }

    static TJAds.Api lastBannerApi;

    /// <summary>
    /// 显示横幅广告。
    /// </summary>
    public static void ShowBanner()
    {
        ShowBanner(new Param());
    }

    /// <summary>
    /// 显示横幅广告。
    /// </summary>
    /// <param name="param"></param>
    public static void ShowBanner(Param param )
    {
        UnityEngine.Debug.LogWarning("TJAds.ShowBanner");
        switch (Application.platform) {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                // Any current banner is removed before a new one is requested.
                RemoveBanner (param);
                ShowAds(param, TJAds.Type.banner);
            break;
        }
    }

    /// <summary>
    /// 移除横幅广告。
    /// </summary>
    public static void RemoveBanner()
    {
        RemoveBanner(new Param());
    }

    /// <summary>
    /// 移除横幅广告。
    /// </summary>
    /// <param name="param"></param>
    public static void RemoveBanner(Param param)
    {
        UnityEngine.Debug.LogWarning("TJAds.RemoveBanner");
        if (lastBannerApi != null)
        {
            lastBannerApi.RemoveAD(param, TJAds.Type.banner);
            lastBannerApi = null;
        }
    }

    /// <summary>
    /// 插屏广告可用性检查。
    /// </summary>
    /// <returns>插屏广告是否可用。</returns>
    public static bool NormalReady()
    {
        return NormalReady(new Param());
    }

    /// <summary>
    /// 插屏广告可用性检查。
    /// </summary>
    /// <param name="param">广告参数。</param>
    /// <returns>插屏广告是否可用。</returns>
    public static bool NormalReady(Param param)
    {
        // True when at least one provider reports ready; freeAd is not checked here.
        return (ReadyAds(param, TJAds.Type.normal).Count > 0);
    }

    /// <summary>
    /// 显示插屏广告。
    /// </summary>
    public static void ShowNormal()
    {
        ShowNormal(new Param());
    }

    /// <summary>
    /// 显示插屏广告。
    /// </summary>
    /// <param name="param">广告参数。</param>
    public static void ShowNormal(Param param)
    {
        UnityEngine.Debug.LogWarning("TJAds.ShowNormal");
        switch (Application.platform) {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                ShowAds(param, TJAds.Type.normal);
            break;
        }
    }

    /// <summary>
    /// 开放广告可用性检查。
    /// </summary>
    /// <returns>开放广告是否可用。</returns>
    public static bool RewardReady()
    {
        return RewardReady(new Param());
    }

    /// <summary>
    /// 开放广告可用性检查。
    /// </summary>
    /// <param name="param">广告参数。</param>
    /// <returns>开放广告是否可用。</returns>
    public static bool RewardReady(Param param)
    {
        return (ReadyAds(param, TJAds.Type.reward1).Count > 0
            || ReadyAds(param, TJAds.Type.reward2).Count > 0
            || ReadyAds(param, TJAds.Type.reward3).Count > 0);
    }

    /// <summary>
    /// 显示激励视频广告。
    /// </summary>
    public static void ShowReward()
    {
        ShowReward(new Param());
    }

    /// <summary>
    /// 显示激励视频广告。
    /// </summary>
    /// <param name="param">广告参数。</param>
    public static void ShowReward(Param param)
    {
        UnityEngine.Debug.LogWarning("TJAds.ShowReward");
        switch (Application.platform) {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                {

                // Snapshot of the caller's callbacks; its no-ad handler runs only after reward1,
                // reward2 and reward3 have all failed.
                var callback = param.cbi.Clone ();
                if (param.extraAd) {
                    // With extraAd set, closing the video also requests an interstitial, which
                    // still obeys freeAd.
                    param.cbi.Add (VELMENEX.DevKit.EventType.关闭, () => {
                        ShowNormal ();
                    });
                }

                // Nested handlers chain the three reward types: each failure replaces the no-ad
                // handler and tries the next type, and the innermost handler passes the failure on
                // to the caller's original callbacks.
                param.cbi.Set (VELMENEX.DevKit.EventType.没有广告, () => {
                    param.cbi.Set (VELMENEX.DevKit.EventType.没有广告, () => {
                        param.cbi.Set (VELMENEX.DevKit.EventType.没有广告, () => {
                                callback.Run (VELMENEX.DevKit.EventType.没有广告);
                        });
                        ShowAds (param, TJAds.Type.reward3);
                    });
                    ShowAds (param, TJAds.Type.reward2);
                });
                ShowAds (param, TJAds.Type.reward1);
                }
            break;
            default:
                // Other platforms grant the reward at once without showing anything.
                param.cbi.Run (VELMENEX.DevKit.EventType.发放奖励);
                break;
        }
    }

    const string freeAdKey = "TJAds.freeAd";

    /// <summary>
    /// 设置广告可以展示的权限。
    /// </summary>
    public static bool freeAd
    {
        get
        {
            // Stored as the string form of a bool; a missing key defaults to true, so ads are
            // allowed until freeAd is set to false.
            return System.Boolean.Parse(PlayerPrefs.GetString(freeAdKey, System.Boolean.TrueString));
        }

        set
        {
            PlayerPrefs.SetString(freeAdKey, value.ToString());
        }
    }
}
