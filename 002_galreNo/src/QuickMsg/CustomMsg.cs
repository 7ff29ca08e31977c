using System;
using System.Windows.Forms;

namespace QuickMsg
{
	/// <summary>
	/// 自定义消息的类
	/// </summary>
	public class CustomMsg
	{
		/// <summary>
		/// Signature of a native window procedure; the wrapped instance is kept in a field so the
		/// GC cannot collect it while Windows still calls it.
		/// </summary>
		private delegate IntPtr WndProcDelegate(IntPtr hwnd,int Msg,IntPtr wParam,IntPtr lParam);
		private readonly IntPtr handle;
		readonly private WndProcDelegate wndProcDelegate;
		readonly private IntPtr oldWndFunc;

		[System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetWindowLong", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
		private static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, WndProcDelegate wndProcDelegate);
		[System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetWindowLongPtr", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
		private static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, WndProcDelegate wndProcDelegate);

		public delegate void ClosingEventHandler(object sender ,ref bool cancel);
		public delegate void MsgEventHandler(object sender, MsgArgs e);
		public delegate void SizeEventHandler(object sender, int Width,int Height);
		/// <summary>
		/// 消息事件
		/// </summary>
		public event MsgEventHandler OnMsg;

		/// <summary>
		/// 自定义消息
		/// </summary>
		/// <param name="_form">与消息绑定的窗口</param>
		public CustomMsg(System.Windows.Forms.Form _form)
		{
			handle=_form.Handle;
			wndProcDelegate=new WndProcDelegate(WndProc);
			// Index -4 is GWL_WNDPROC: this subclasses the form's window and keeps the previous
			// procedure so every message can be forwarded to it. A 64-bit process needs the Ptr
			// form, which keeps the whole pointer.
			oldWndFunc = IntPtr.Size == 8 ? SetWindowLongPtr(handle, -4, wndProcDelegate) : SetWindowLong(handle, -4, wndProcDelegate);
		}

		~CustomMsg()
		{
			// Puts the previous window procedure back; this only runs when the finalizer runs, so
			// the subclass stays active while this object is reachable.
			WinAPI.User32.SetWindowLong(handle, -4, oldWndFunc);
		}

		/// <summary>
		/// 消息处理函数
		/// </summary>
		/// <param name="msg"></param>
		protected virtual void WndProc(ref Message msg)
		{
			DefWndProc(ref msg);
		}

		/// <summary>
		/// 默认的消息回调函数
		/// </summary>
		/// <param name="m"></param>
		public void DefWndProc(ref System.Windows.Forms.Message m)
		{
			// The original procedure always handles the message first; custom handling below never
			// replaces it.
			m.Result = WinAPI.User32.CallWindowProc(oldWndFunc, m.HWnd, m.Msg, m.WParam, m.LParam);
			// 74 is WM_COPYDATA, the only message turned into a text event.
			if (m.Msg == 74)
			{
				string msg_text = MyDb.RyWin32.GetMsg(m, out IntPtr handle);

				MsgArgs msg_args2 = new MsgArgs
				{
					From_handle = handle,
					WParam = m.WParam.ToInt32(),
					Msg_text = msg_text

				};
				// Handlers run on a new thread so the sender's synchronous SendMessage is not held
				// up; handlers must marshal to the UI thread themselves.
				System.Threading.Thread thread = new System.Threading.Thread(() => {
					OnMsg?.Invoke(this, msg_args2);
					// A reply goes back only when a handler set a non-empty Reply_Text, using the
					// sender handle and the same wParam.
					if (msg_args2.Reply_Text != "")
					{
						Send(handle, msg_args2.WParam, msg_args2.Reply_Text);
					}
				});
				thread.Start();
			}
		}

		/// <summary>
		/// Bridge from the native callback to the overridable Message-based WndProc.
		/// </summary>
		private IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			Message m = Message.Create(hWnd, msg, wParam, lParam);
			this.WndProc(ref m);
			return m.Result;
		}

		/// <summary>
		/// 发送消息（同步方式）
		/// </summary>
		/// <param name="to_handle">接收者句柄</param>
		/// <param name="wParam">传递的值</param>
		/// <param name="msg">文本</param>
		/// <returns>成功或失败</returns>
		public int Send2(System.IntPtr to_handle, int wParam, string msg)
		{
			return MyDb.RyWin32.SendMsg(handle, to_handle, wParam, msg);
		}
		/// <summary>
		/// 发送消息（异步方式）
		/// </summary>
		/// <param name="to_handle">接收者句柄</param>
		/// <param name="wParam">传递的值</param>
		/// <param name="msg">文本</param>
		public void Send(System.IntPtr to_handle, int wParam, string msg)
		{
			// Each asynchronous send starts its own thread, so sends to the same window are not
			// guaranteed to arrive in call order.
			System.Threading.Thread thread = new System.Threading.Thread(() => {
				MyDb.RyWin32.SendMsg(handle, to_handle, wParam, msg);
			});
			thread.Start();
		}
	}
}
