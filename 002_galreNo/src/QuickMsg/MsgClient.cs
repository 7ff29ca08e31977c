using System;

namespace QuickMsg
{
	/// <summary>
	/// 消息客户端
	/// </summary>
	public class MsgClient
	{
		private readonly CustomMsg MSG;
		/// <summary>
		/// 主程序窗口的句柄
		/// </summary>
		public IntPtr main_handle = IntPtr.Zero;
		/// <summary>
		/// 是否已连接
		/// </summary>
		public bool IsOk { get; private set; } = false;
		/// <summary>
		/// 收到数据的时间
		/// </summary>
		public DateTime Last_RecvTime { get; set; }
		/// <summary>
		/// 关闭之前
		/// </summary>
		public event CustomMsg.ClosingEventHandler OnClosing;
		/// <summary>
		/// 收到消息的处理函数
		/// </summary>
		public event CustomMsg.MsgEventHandler OnMsg;
		/// <summary>
		/// 已启动并连接到server
		/// </summary>
		public event EventHandler OnConnected;
		/// <summary>
		/// 接收到关窗通知
		/// </summary>
		public event EventHandler OnClose;
		/// <summary>
		/// 接收到主程序发来消息，该消息包含客户端界面的新尺寸
		/// </summary>
		public event CustomMsg.SizeEventHandler OnResize;

		/// <summary>
		/// Finalizer only sends a disconnect when the connection was marked as established.
		/// </summary>
		~MsgClient()
		{
			DisConnect();
		}

		/// <summary>
		/// 断开与服务端的连接
		/// </summary>
		public void DisConnect()
		{
			if (IsOk)
			{
				MSG.Send(main_handle, 1000, "disconnect");
			}
			IsOk = false;
		}
		/// <summary>
		/// 发送
		/// </summary>
		/// <param name="wParam">附带的参数</param>
		/// <param name="msg">文本</param>
		public void Send(int wParam, string msg)
		{
			MSG.Send(main_handle, wParam, msg);
		}
		/// <summary>
		/// 发送心跳消息（附带接收回执）
		/// </summary>
		public void SendHeart()
		{
			// Synchronous send, so the heartbeat waits until the main window has processed it.
			MSG.Send2(main_handle, 1000, "heart");
		}

		public bool MainExist()
		{
			return WinAPI.User32.IsWindow(main_handle);
		}

		private void MSG_OnMsg(object sender, MsgArgs e)
		{
			// Any received message, not only heartbeats, counts as activity.
			Last_RecvTime = System.DateTime.Now;
			OnMsg?.Invoke(this, e);
			// wParam 1000 marks protocol control messages; other values only reach OnMsg.
			if (e.WParam == 1000)
			{
				switch (e.Msg_text)
				{
					case "connected":
						IsOk = true;
						OnConnected?.Invoke(this, new EventArgs());
						break;

					case "close":
						IsOk = false;
						bool cancel = false;
						// cancel is passed by reference, so a handler can set it to keep OnClose
						// from being raised.
						OnClosing?.Invoke(this, ref cancel);
						if (!cancel)
						{
							OnClose?.Invoke(this, new EventArgs());
						}
						break;

					default:
						// Resize commands arrive as "xml" followed by the XML text; the prefix is
						// stripped before parsing and missing sizes become 0.
						if (e.Msg_text.StartsWith("xml"))
						{
							quadaDex.Storage st = new quadaDex.Storage(e.Msg_text.Substring(3));
							st.SelectNodeBySet();
							if (st.GetAttrValue("op") == "resize")
							{
								OnResize?.Invoke(this, st.GetAttrValue("width", 0), st.GetAttrValue("height", 0));
							}
						}
						break;
				}
			}
		}
	}
}
