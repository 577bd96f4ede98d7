using UnityEngine;

namespace VELMENEX.DevKit.APP{
	/// <summary>
	/// 一个临时消息的界面。
	/// </summary>
	public abstract class AShowMessage : KBI<AShowMessage>
	{
		/// <summary>
		/// 显示一条消息。
		/// </summary>
		/// <param name="msg">消息内容。</param>
		public abstract void ShowMessage(string msg);

	}
}
