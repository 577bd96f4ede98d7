using System;
using VELMENEX.DevKit;

/// <summary>
/// 购买功能。
/// </summary>
public static class TJIap
{
    /// <summary>
	/// 购买特定产品。
	/// </summary>
	/// <param name="param">参数。</param>
    public static void Purchase(Param param)
    {
        // Only the first provider handles the purchase. With none registered nothing happens and
        // no callback fires.
        var iaps = TJDK.GetComponentsWithInit<Api>();
        if (iaps.Length > 0) {
            iaps[0].Purchase(param);
        }
    }

	/// <summary>
	/// 获取所有产品。
	/// </summary>
	/// <param name="param">参数。</param>
	public static void QueryAll(Param param)
    {
        var iaps = TJDK.GetComponentsWithInit<Api>();
        if (iaps.Length > 0) {
            // The query goes only to the first provider; without one the call is silently dropped.
            iaps[0].QueryAll(param);
        }
    }

	/// <summary>
	/// 消耗性购买商品。
	/// </summary>
	/// <param name="param">参数。</param>
	public static void Consume(Param param)
    {
        var iaps = TJDK.GetComponentsWithInit<Api>();
        if (iaps.Length > 0) {
            // Consume likewise uses only the first provider; with none nothing is consumed.
            iaps[0].Consume(param);
        }
    }

    /// <summary>
    /// 支付参数。
    /// </summary>
    public class Param
    {
        /// <summary>
        /// 回调函数集合。
        /// </summary>
        public CallbackInfo cbi = new CallbackInfo();

        /// <summary>
        /// 产品数据（写死即可）。
        /// </summary>
        public VELMENEX.DevKit.Game.IAP.Data product = new VELMENEX.DevKit.Game.IAP.Data();

        /// <summary>
        /// 订单数据（读取回来的数据）。
        /// </summary>
        public TJIap.Order order = new TJIap.Order();
    }

    /// <summary>
    /// 订单数据。
    /// </summary>
    public class Order
    {
        /// <summary>
        /// 订单号。
        /// </summary>
        public string id;

        /// <summary>
        /// 购买发生时间。
        /// </summary>
        public DateTime date;
    }

    /// <summary>
    /// IAP实现的接口。
    /// </summary>
	public class Api : KBI<TJIap.Api>
	{
		/// <summary>
		/// 购买特定产品。
		/// </summary>
		/// <param name="param">参数。</param>
		public virtual void Purchase(Param param)
		{
		}

		/// <summary>
		/// 消耗性购买商品。
		/// </summary>
		/// <param name="param">参数。</param>
		public virtual void Consume(Param param)
		{
		}

		/// <summary>
		/// 获取所有产品。
		/// </summary>
		/// <param name="param">参数。</param>
		public virtual void QueryAll(Param param)
		{
		}
	}

}
