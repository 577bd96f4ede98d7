// Stands in for an ad provider module (a TJAds.Api on TJDK.GO): always ready, every ad watched to the end.
using UnityEngine;

public class AdsProvider : TJAds.Api
{
    // AdsCounter keeps the base's 1: every type shown at full weight.
    public override bool ADReady(TJAds.Param param, TJAds.Type type)
    {
        return true;
    }

    public override void ShowAD(TJAds.Param param, TJAds.Type type)
    {
        Debug.Log("AdsProvider.ShowAD " + type);
        param.cbi.Run(VELMENEX.DevKit.EventType.曝光);
        switch (type)
        {
            case TJAds.Type.banner:
                break;
            case TJAds.Type.normal:
                param.cbi.Run(VELMENEX.DevKit.EventType.关闭);
                break;
            default:
                param.cbi.Run(VELMENEX.DevKit.EventType.发放奖励);
                param.cbi.Run(VELMENEX.DevKit.EventType.关闭);
                break;
        }
    }

    public override void RemoveAD(TJAds.Param param, TJAds.Type type)
    {
        Debug.Log("AdsProvider.RemoveAD " + type);
    }
}
