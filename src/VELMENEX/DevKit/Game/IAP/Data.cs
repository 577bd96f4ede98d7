/*
 * Holds a product's id, display name and price.
 */
namespace VELMENEX.DevKit.Game.IAP
{
    /// <summary>
    /// 产品数据。
    /// </summary>
    public class Data
    {
        public string id;
        public string name;
        public float price;
    }
}
