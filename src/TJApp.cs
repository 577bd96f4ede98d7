/*
 * Exposes the channel string from the DevKit APP.Manager instance, and quits through an IQuit
 * component on the DevKit object when one exists, otherwise through TJTools.
 */
using VELMENEX.DevKit;
using BelviNia.TJAndroid.Tools;
using UnityEngine;

/// <summary>
/// APP全局功能管理。
/// 请使用之前确保项目中所拷贝的SDK与BelviNia.Basic.Tools.dll兼容。
/// </summary>
public static class TJApp
{
	/// <summary>
	/// 当前所属渠道的定义字符串。
	/// </summary>
	public static string channel{
		get{ return KBI<VELMENEX.DevKit.APP.Manager>.instance.channel; }
	}
	/// <summary>
	/// 退出游戏。
	/// </summary>
	public static void Quit()
	{
		var quit = TJDK.GO.GetComponent<IQuit>();
		if (quit != null) {
			quit.Quit();
		} else {
			TJTools.Instance.QuitGame();
		}
	}

	public interface IQuit{
		void Quit();
	}
}
