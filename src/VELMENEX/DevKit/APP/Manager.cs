/*
 * Holds the iOS app id and the channel string for the DevKit instance, and builds a store address
 * for the running platform.
 */
using UnityEngine;

namespace VELMENEX.DevKit.APP
{
    /// <summary>
    /// 游戏的数据定义管理类。
    /// </summary>
    public class Manager : KBI<Manager>
    {
        /// <summary>
        /// iOS平台的appid
        /// </summary>
        public string appid;

        /// <summary>
        /// 游戏渠道包（一套游戏被拷贝给几个渠道那么渠道数目就是几）的渠道定义字符串。
        /// </summary>
        public string channel;

        /// <summary>
        /// 当前渠道对应的应用商店URL。
        /// </summary>
        public static string AppUrl
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        return "https://itunes.apple.com/app/id" + instance.appid;
                    case RuntimePlatform.Android:
                        // The Android address uses the running app's bundle identifier, not the
                        // stored appid.
                        return "https://play.google.com/store/apps/details?id=" + Application.identifier;
                    default:
                        break;
                }
                // Platforms other than iOS and Android fall back to a fixed web address.
                return "https://www.baidu.com/";
            }
        }
    }
}
