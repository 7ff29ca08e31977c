using System;

namespace QuickMsg
{
	/// <summary>
	/// 客户端描述数据
	/// </summary>
	public class ClientItem
	{
		/// <summary>
		/// 客户端窗口句柄
		/// </summary>
		public IntPtr Handle { get; set; } = IntPtr.Zero;
		/// <summary>
		/// 客户端标识
		/// </summary>
		public string ClientId { get; set; } = "";
		/// <summary>
		/// 最后连接时间
		/// </summary>
		public DateTime ConnectTime { get; set; } = System.DateTime.Now;
		/// <summary>
		/// 最后握手时间
		/// </summary>
		public DateTime HeartTime { get; set; } = System.DateTime.Now;
	}
}
