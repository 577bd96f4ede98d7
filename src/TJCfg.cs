using System.Collections.Generic;
using VELMENEX.DevKit;
using UnityEngine;

/// <summary>
/// 配置文件管理类。
/// </summary>
public static class TJCfg
{
	/// <summary>
	/// 配置文件已经成功读取。
	/// </summary>
	public static bool config = false;

	/// <summary>
	/// 广告系统最终的开关，不受外界影响。
	/// </summary>
	public static bool adOpen = false;

    /// <summary>
    /// 配置类的抽象接口。
    /// </summary>
    public class Api : KBI<Api>
    {

	}

	/// <summary>
	/// Member names are passed as string keys to GetModuleState.
	/// </summary>
	public enum ModuleType
    {
        hutui,
        wugan,
		lockscreen,
		gdt,
		yixin
	}

	/// <summary>
	/// 各个广告类型的广告比率。广告比率决定该类型广告出现的频率。
	/// default_ad_ratio = 0.5f，默认比率为 50%。
	/// 强制微信广告：TJCfg.SetAdsRatio("norml",0);
	/// 强制激励广告：TJCfg.SetAdsRatio("norml",1);
	/// </summary>
	static Dictionary<string,float> adsRatios = new Dictionary<string, float>();

	/// <summary>
	/// 获取某个功能的开关。
	/// </summary>
	/// <param name="type">功能分类。</param>
	/// <returns>功能开关，true开启，false关闭。</returns>
	public static bool GetModuleState(ModuleType type){
		return GetModuleState(type.ToString());
	}

	/// <summary>
	/// 获取某个功能的开关。
	/// </summary>
	/// <param name="type">功能分类。</param>
	/// <returns>功能开关，true开启，false关闭。</returns>
	public static bool GetModuleState(string type){
		// A missing entry means on. Only the exact value "off" disables a module, so any other
		// string counts as on.
		if (moduleStates.ContainsKey(type))
		{
			return moduleStates[type] != "off";
		}
		return true;
	}

	/// <summary>
	/// 配置某个功能的开关。
	/// </summary>
	/// <param name="type">功能分类。</param>
	/// <param name="state">功能开关，on开启，其他关闭。</param>
	public static void SetModuleState(string type, string state){
		moduleStates[type] = state;
	}

	/// <summary>
	/// 各个功能的开关，可以自行扩展。
	/// </summary>
	static Dictionary<string,string> moduleStates = new Dictionary<string, string>();

	/// <summary>
	/// 等待配置读取完成后再执行。
	/// </summary>
	/// <param name="action">执行方法。</param>
	public static void WaitForData(System.Action action){
		// A null action is not queued, but the pending list is still flushed.
		if (action != null) {
			waitForDataList.Add (action);
		}

		var cfgs = TJDK.GetComponentsWithInit<Api>();
		// Actions run at once when config is loaded or no config provider exists; otherwise they
		// wait for a later call. The list is copied and cleared first, so actions can safely call
		// WaitForData again.
		if (config || cfgs.Length < 1) {
			var items = waitForDataList.ToArray();
			waitForDataList.Clear();
			foreach (var item in items) {
				try{
					item();
				} catch(System.Exception ex){
					// One failing action is logged and the rest still run.
					Debug.LogException(ex);
				}
			}
		}
	}

	static List<System.Action> waitForDataList = new List<System.Action>();

	/// <summary>
	/// 获取某种类型广告的广告比率。
	/// </summary>
	/// <param name="type">广告类型。</param>
	/// <returns>广告比率，0完全显示某种广告，1完全不显示某种广告，0~1广告出现的概率。</returns>
	public static float GetAdsRatio(string type){
		if (adsRatios.ContainsKey(type)) {
			return adsRatios[type];
		}
		// Types never set default to 0.5.
		return 0.5f;
	}

	/// <summary>
	/// 设置广告显示比率，0~1，0广告必出，1广告必不出，弃用。
	/// </summary>
	/// <param name="type">广告类型。</param>
	/// <param name="ratio">比率。</param>
	public static void SetAdsRatio(string type, float ratio){
		// Out-of-range input is clamped, so 1.5 is stored as 1 and -2 as 0.
		adsRatios[type] = Mathf.Clamp01(ratio);
	}
}
