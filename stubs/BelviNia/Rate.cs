// Stands in for the BelviNia SDK's rating channels, share platforms and SDK data table.
namespace BelviNia.Rate
{
    public class RateApp
    {
        public enum Channel
        {
            unknown, appstore, google, oppo, vivo,
            huawei, meizu, jinli, lenovo, coolpay,
            yyb, qihoo, xiaomi, m4399, jiuyou,
            baidu, nubia, samsung, taptap, haoyou,
            xiaoqi, youyi, sougou, anzhi, ppzs,
            mmy, dangle, cczs, guopan, yyh,
            mzw, tongbu, yiwan
        }
    }

    public enum Platform
    {
        QQ,
        WEIXIN,
        SINA
    }
}

namespace BelviNia.Data
{
    // Demo reads its fields by name through reflection; none are called by name in the code.
    public static class SDKData
    {
    }
}
