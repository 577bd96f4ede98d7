using System;
using System.Collections.Generic;
using System.Linq;
using BelviNia.Rate;
using UnityEngine;
using UnityEngine.UI;
using VELMENEX.DevKit;
using Xunit;

public class SdkTests
{
    /// <summary>
    /// The game's log, one line each.
    /// </summary>
    static List<string> Lines(Play play)
    {
        return play.Log.ToString().Split('\n').Select(line => line.TrimEnd('\r')).ToList();
    }

    /// <summary>
    /// What the host's ad module was asked to do.
    /// </summary>
    static List<string> Ads(Play play)
    {
        return Lines(play).Where(line => line.StartsWith("AdsProvider.")).ToList();
    }

    /// <summary>
    /// An ad module ready only for the last rewarded type, watched to the end.
    /// </summary>
    class LastRewardOnly : TJAds.Api
    {
        public override bool ADReady(TJAds.Param param, TJAds.Type type)
        {
            return type == TJAds.Type.reward3;
        }

        public override void ShowAD(TJAds.Param param, TJAds.Type type)
        {
            param.cbi.Run(VELMENEX.DevKit.EventType.曝光);
            param.cbi.Run(VELMENEX.DevKit.EventType.发放奖励);
            param.cbi.Run(VELMENEX.DevKit.EventType.关闭);
        }
    }

    /// <summary>
    /// A second ad module, ready for every type like the host's.
    /// </summary>
    class SecondAds : AdsProvider
    {
    }

    /// <summary>
    /// Home/Help opens the tutorial and its button starts a playable game.
    /// </summary>
    [Fact]
    public void TutorialStartsAGame()
    {
        using (Play play = new Play())
        {
            GameCtrl.bo_match = true;
            play.Do("tap Home/Help", "wait 0.5");
            Assert.Contains("Teach/Text: 滑动篮球投篮", play.Screen);
            play.Do("tap Teach/Sure");
            string screen = play.Screen;
            Assert.Contains("[Game]", screen);
            Assert.DoesNotContain("[Teach]", screen);
            Assert.DoesNotContain("[Home]", screen);
            Assert.False(GameCtrl.bo_match);
            play.Score();
            Assert.Equal(1, GameManager.CurrentScore);
        }
    }

    /// <summary>
    /// ForceY typed into the GM panel makes the flick that scores by default fall short.
    /// </summary>
    [Fact]
    public void PhysicsPanelTunesTheThrow()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/GM", "wait 0.5");
            Assert.Contains("GM/ForceY = \"13\"", play.Screen);
            play.Do("type GM/ForceY 8", "tap GM/Close", "tap Home/Play");
            Assert.Equal(8, GMCtrl.ForceY);
            play.Score();
            Assert.Equal(0, GameManager.CurrentScore);
            Assert.Contains("* Game/Field/Ball at (0.0, -4.5)", play.Screen);
        }
    }

    /// <summary>
    /// Bounce is clamped to 0..1 as shown; text that is no number changes nothing.
    /// </summary>
    [Fact]
    public void PhysicsPanelClampsBounceAndKeepsValuesOnBadText()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/GM", "wait 0.5");
            Assert.Contains("GM/Bounce = \"0.6\"", play.Screen);
            PhysicMaterial pm = ((GMCtrl)GameManager.instance.Scenes[(int)GameManager.SceneName.GM]).PM;
            play.Do("type GM/Bounce 5");
            Assert.Contains("GM/Bounce = \"1\"", play.Screen);
            Assert.Equal(1, pm.bounciness);
            play.Do("type GM/Bounce -2");
            Assert.Contains("GM/Bounce = \"0\"", play.Screen);
            Assert.Equal(0, pm.bounciness);
            play.Do("type GM/Mass heavy", "tap GM/Close", "tap Home/GM");
            Assert.Equal(35, GMCtrl.Mass);
            Assert.Contains("GM/Mass = \"35\"", play.Screen);
            Assert.Contains("FormatException", play.Log.ToString());
        }
    }

    /// <summary>
    /// The back key on home quits through the UC channel SDK's exit; in a game it does not.
    /// </summary>
    [Fact]
    public void BackKeyOnHomeQuitsThroughChannelSdk()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Play", "key Escape");
            Assert.False(Engine.QuitRequested);
            play.Do("tap Game/Pause", "tap Pause/Home", "key Escape");
            Assert.True(Engine.QuitRequested);
            Assert.Contains("UCGameSaSdk.Act.Exit", Lines(play));
            Assert.DoesNotContain("TJTools.QuitGame", Lines(play));
        }
    }

    /// <summary>
    /// The insert promo once at launch, the WeChat promo after a second, both hidden in a game.
    /// </summary>
    [Fact]
    public void PromoInsertAtLaunchAndWeChatAfterASecond()
    {
        using (Play play = new Play())
        {
            string screen = play.Screen;
            Assert.Contains("* Promo/Icon", screen);
            Assert.Contains("* Promo/Insert", screen);
            Assert.DoesNotContain("Promo/WeChat", screen);
            play.Do("tap Promo/Insert/Close", "wait 1");
            screen = play.Screen;
            Assert.DoesNotContain("Promo/Insert", screen);
            Assert.Contains("* Promo/WeChat", screen);
            play.Do("tap Promo/WeChat/Open");
            List<string> log = Lines(play);
            Assert.Single(log, line => line == "TJMain.ShowInsertEvent");
            Assert.Contains("TJMain.FreshAdData insert", log);
            Assert.Contains("WXMiniController.ReportExposeEvent", log);
            Assert.Contains("WXMiniController.ClickPromo", log);
            Assert.Contains("TJMain.ShowIconEvent", log);
            play.Do("tap Home/Play");
            Assert.DoesNotContain("Promo", play.Screen);
        }
    }

    /// <summary>
    /// With ads removed neither the insert nor the WeChat promo shows.
    /// </summary>
    [Fact]
    public void PromosStayHiddenWithAdsRemoved()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("NoAD", 1);
            play.Restart();
            play.Do("wait 2");
            Assert.DoesNotContain("Promo/", play.Screen);
            Assert.DoesNotContain("WXMiniController.ReportExposeEvent", Lines(play));
        }
    }

    /// <summary>
    /// Banner in a game, interstitial on pause, free coins for a rewarded video via the module.
    /// </summary>
    [Fact]
    public void AdsBannerInterstitialAndReward()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Play");
            Assert.Equal(new[] { "AdsProvider.ShowAD banner" }, Ads(play));
            play.Do("tap Game/Pause", "tap Pause/Home", "tap Home/Shop", "tap Shop/Tabs/Balls", "tap Shop/Tabs/Coins", "tap Shop/Free");
            Assert.Equal(20, GameManager.Gold);
            Assert.Contains("Shop/Free/Text: 观看视频并下载 +20金币1/5", play.Screen);
            string[] ads =
            {
                "AdsProvider.ShowAD banner", "AdsProvider.RemoveAD banner", "AdsProvider.ShowAD normal",
                "AdsProvider.ShowAD reward1", "AdsProvider.ShowAD normal"
            };
            Assert.Equal(ads, Ads(play));

            // A callback that waits for the config from inside another one runs once, as does the other.
            int outer = 0, inner = 0;
            TJCfg.WaitForData(() => { if (outer++ == 0) { TJCfg.WaitForData(() => inner++); } });
            Assert.Equal(1, outer);
            Assert.Equal(1, inner);
        }
    }

    /// <summary>
    /// A rewarded video falls back from reward1 to reward2 to reward3 to the no-ad notice.
    /// </summary>
    [Fact]
    public void RewardFallsBackToTheNoAdNotice()
    {
        using (Play play = new Play())
        {
            UnityEngine.Object.DestroyImmediate(TJDK.GO.GetComponent<AdsProvider>());
            play.Do("tap Home/Shop", "tap Shop/Tabs/Balls", "tap Shop/Tabs/Coins", "tap Shop/Free");
            Assert.Equal(0, GameManager.Gold);
            Assert.Contains("NoAd: 暂无广告，请稍后再试", play.Screen);
            string[] tried = { "Warning: reward1 no ads", "Warning: reward2 no ads", "Warning: reward3 no ads" };
            Assert.Equal(tried, Lines(play).Where(line => line.EndsWith(" no ads")));
            play.Do("wait 2");
            Assert.DoesNotContain("NoAd", play.Screen);
            TJDK.GO.AddComponent<LastRewardOnly>();
            play.Do("tap Shop/Free");
            Assert.Equal(20, GameManager.Gold);
            Assert.DoesNotContain("NoAd", play.Screen);
        }
    }

    /// <summary>
    /// A shown ad raises its module's weight, so the next one goes to the other module.
    /// </summary>
    [Fact]
    public void AdWeightsTakeModulesInTurn()
    {
        using (Play play = new Play())
        {
            TJDK.GO.AddComponent<SecondAds>();
            play.Do("tap Home/Play", "tap Game/Pause", "tap Pause/Continue", "tap Game/Pause");
            List<string> shows = Lines(play).Where(line => line.EndsWith(" show ad")).ToList();
            Assert.Equal(3, shows.Count);
            Assert.NotEqual(shows[1], shows[2]);
        }
    }

    /// <summary>
    /// Events, timed events and level start/finish/fail reach the analytics module and Umeng.
    /// </summary>
    [Fact]
    public void AnalyticsReachModuleAndUmeng()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Play");
            play.Miss();
            play.Do("wait 12");
            Assert.Contains("[Finish]", play.Screen);
            PlayerPrefs.SetInt("AchieveLv", 1);
            PlayerPrefs.SetInt("Gift1", 0);
            play.Do("tap Finish/Home", "tap Home/Match", "tap Match/Start");
            play.Miss();
            play.Do("wait 12");
            Assert.Contains("MatchFinish/Title: 闯关失败", play.Screen);
            play.Do("tap MatchFinish/Back", "tap Match/Start");
            for (int i = 0; i < 6; i++)
            {
                play.Score();
            }
            Assert.Contains("MatchFinish/Title: 闯关成功", play.Screen);
            List<string> log = Lines(play);
            string[] expected =
            {
                "GsaProvider.Event mode_normal", "Umeng.GA.StartLevel level0", "GsaProvider.EventBegin mode_Arcade",
                "GsaProvider.EventEnd mode_Arcade", "GsaProvider.Event mode_match", "Umeng.GA.StartLevel level1",
                "GsaProvider.Event match_fail", "Umeng.GA.FailLevel level1", "Umeng.GA.FinishLevel level1",
                "GsaProvider.LevelStart level0", "GsaProvider.LevelStart level1", "GsaProvider.LevelFail level1",
                "GsaProvider.LevelFinish level1"
            };
            foreach (string line in expected)
            {
                Assert.Contains(line, log);
            }
        }
    }

    /// <summary>
    /// A shop gold pack through the UC channel SDK: nothing when unpaid, the gold when paid.
    /// </summary>
    [Fact]
    public void GoldPackThroughUcSdk()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Shop", "tap Shop/Page0/Gold3");
            Assert.Equal(0, GameManager.Gold);
            Assert.DoesNotContain("[Reward2]", play.Screen);
            Assert.Contains("UCGameSaSdk_OnCallback = ON_PAY_USER_EXIT", Lines(play));
            tj.sdk.UCGameSaSdk.Act.PaidForTests = true;
            play.Do("tap Shop/Page0/Gold3");
            Assert.Equal(500, GameManager.Gold);
            string screen = play.Screen;
            Assert.Contains("Reward2/Gold/Text: x500", screen);
            Assert.Contains("Shop/RewardGold (1): 500", screen);
            // The 3-yuan pack is the one gold pack that leaves ads on.
            Assert.False(GameManager.IsNoAD());
            Assert.Contains("UCGameSaSdk_OnCallback = ON_CREATE_ORDER_SUCC", Lines(play));
        }
    }

    /// <summary>
    /// The unpaid answer grants no gift pack, no ad-removing gold pack, no ad removal.
    /// </summary>
    [Fact]
    public void UnpaidAnswerGrantsNothing()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/RemoveAd", "tap Home/Shop", "tap Shop/Page0/Gold6", "tap Shop/Tabs/Packs", "tap Shop/Page2/Pack0");
            Assert.Equal(3, Lines(play).Count(line => line == "UCGameSaSdk_OnCallback = ON_PAY_USER_EXIT"));
            Assert.Equal(0, GameManager.Gold);
            Assert.False(GameManager.IsNoAD());
            Assert.True(TJCfg.adOpen);
            Assert.False(PlayerPrefs.HasKey("Ball38"));
            string screen = play.Screen;
            Assert.Contains("[Shop/Page2/Pack0]", screen);
            Assert.DoesNotContain("[Reward2]", screen);
        }
    }

    /// <summary>
    /// The demo scene's GUILayout buttons, RateTest's channel dropdown and iOSDemo's buttons.
    /// </summary>
    [Fact]
    public void DemoSceneButtons()
    {
        using (Play play = new Play(demo: true))
        {
            string screen = play.Screen;
            Assert.Contains("[展示激励广告]", screen);
            Assert.Contains("RateTest/Dropdown/Label: unknown", screen);
            Dropdown dropdown = Scene.Canvas.Find("RateTest/Dropdown").GetComponent<Dropdown>();
            Assert.Equal(Enum.GetNames(typeof(RateApp.Channel)), dropdown.options.Select(option => option.text));
            play.Do("tap 展示激励广告", "tap 支付", "tap iOSDemo/RateApp", "tap iOSDemo/ShowPromo");
            List<string> log = Lines(play);
            Assert.Contains("激励广告已展示", log);
            Assert.Contains("支付失败", log);
            Assert.Contains("Application.OpenURL: itms-apps://itunes.apple.com/app", log);
            Assert.Contains("* iOSDemo/Promo", play.Screen);
            play.Do("tap 退出游戏");
            Assert.True(Engine.QuitRequested);
        }
    }
}
