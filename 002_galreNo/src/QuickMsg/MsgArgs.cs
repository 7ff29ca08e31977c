using System;

namespace QuickMsg
{
	/// <summary>
	/// 消息携带的参数
	/// </summary>
	public class MsgArgs
    {
		/// <summary>
		/// 是否已处理该消息
		/// </summary>
		public bool Cancel { get; set; }
		/// <summary>
		/// 消息发送者
		/// </summary>
		public IntPtr From_handle { get; internal set; }  = IntPtr.Zero;
		/// <summary>
		/// wParam中的数值
		/// </summary>
		public int WParam { get; set; }
		/// <summary>
		/// 消息文本
		/// </summary>
		public string Msg_text { get; internal set; } = "";
		/// <summary>
		/// 回复文本
		/// </summary>
		public string Reply_Text { get; set; } = "";
	}
}
