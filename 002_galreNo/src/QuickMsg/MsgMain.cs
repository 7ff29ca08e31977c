/*
 * Acts as the message server for one main window. The constructor claims the given id in shared
 * memory, so a second instance with the same id finds it taken and stays idle with IsOk false.
 * CustomMsg delivers each incoming text message on a worker thread to MSG_OnMsg. There, wParam
 * 1000 carries control words ("disconnect", "heart", or "xml"-prefixed connect requests), and any
 * other value goes to OnCustomMsg. Client_list is shared by those handlers and the public methods,
 * and every access locks on the list itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuickMsg
{
	/// <summary>
	/// 消息服务端
	/// </summary>
	public class MsgMain
	{
		/// <summary>
		/// MSG and form are set only when the constructor claims the id, so the sending methods
		/// need IsOk to be true.
		/// </summary>
		private readonly CustomMsg MSG;
		private readonly Form form;

		/// <summary>
		/// 已启动
		/// </summary>
		public bool IsOk { get; private set; } = false;
		/// <summary>
		/// 消息事件
		/// </summary>
		public event CustomMsg.MsgEventHandler OnMsg;
		/// <summary>
		/// 收到自定义类型消息的处理函数
		/// </summary>
		public event CustomMsg.MsgEventHandler OnCustomMsg;
		/// <summary>
		/// 要连接
		/// </summary>
		public event CustomMsg.MsgEventHandler OnConnect;
		/// <summary>
		/// 连接成功
		/// </summary>
		public event CustomMsg.MsgEventHandler OnConnected;
		/// <summary>
		/// 断开了
		/// </summary>
		public event CustomMsg.MsgEventHandler OnDisConnect;

		/// <summary>
		/// 已连接的客户端
		/// </summary>
		public List<ClientItem> Client_list { get; private set; } = new List<ClientItem>();

		/// <summary>
		/// 开启消息服务端
		/// </summary>
		/// <param name="id">一个用来判断主程序是否已开启的唯一ID，可以是"PID-WindowsSessionID"的形式</param>
		/// <param name="_form">主程序的窗口对象</param>
		public MsgMain(string id, Form _form)
		{
			// A null read is taken to mean no running instance has stored its window handle under
			// this id yet.
			if (RyMemoryShare.ReadFromMemory(1024, typeof(long), id) == null)
			{
				RyMemoryShare.WriteToMemory(1024, _form.Handle.ToInt64(), id);
				form = _form;
				MSG = new CustomMsg(_form);
				MSG.OnMsg += new CustomMsg.MsgEventHandler(MSG_OnMsg);
				IsOk = true;
			}
			else
			{
				IsOk = false;
			}
		}
		/// <summary>
		/// 释放资源
		/// </summary>
		public void Free()
		{
			Form f = form;
		}
		/// <summary>
		/// 判断是否已连接
		/// </summary>
		/// <param name="handle">对方窗口的句柄</param>
		/// <returns>有相同句柄就返回真，否则返回假</returns>
		public bool HaveClient(IntPtr handle)
		{
			bool have = false;
			lock (Client_list)
			{
				for (int i = 0; i < Client_list.Count; i++)
				{
					if (Client_list[i].Handle == handle)
					{
						have = true;
						break;
					}
				}
			}
			return have;
		}

		/// <summary>
		/// 通知所有客户端改变窗口大小
		/// </summary>
		/// <param name="width">宽度</param>
		/// <param name="height">高度</param>
		public void Resize(int width, int height)
		{
			quadaDex.Storage st = new quadaDex.Storage();
			st.SelectNodeBySet();
			st.SetAttrValue("op", "resize");
			st.SetAttrValue("width", width);
			st.SetAttrValue("height", height);
			// The "xml" prefix is what receivers test for before they strip three characters and
			// read the op, width and height attributes.
			SendAll(1000, "xml" + st.XMLText);
		}


		/// <summary>
		/// 根据客户端识别号获取客户端对象
		/// </summary>
		/// <param name="ClientId"></param>
		/// <returns></returns>
		public ClientItem GetClientItem(string ClientId)
		{
			lock (Client_list)
			{
				// Searching from the end returns the most recently added entry when several share
				// a ClientId.
				for (int i = this.Client_list.Count - 1; i >= 0; i--)
				{
					if (this.Client_list[i].ClientId == ClientId)
					{
						return this.Client_list[i];
					}
				}
			}
			return null;
		}
		/// <summary>
		/// 根据窗口句柄获取客户端对象
		/// </summary>
		/// <param name="Handle"></param>
		/// <returns></returns>
		public ClientItem GetClientItem(IntPtr Handle)
		{
			lock (Client_list)
			{
				for (int i = this.Client_list.Count - 1; i >= 0; i--)
				{
					if (this.Client_list[i].Handle == Handle)
					{
						return this.Client_list[i];
					}
				}
			}
			return null;
		}
		/// <summary>
		/// 关闭所有客户端
		/// </summary>
		public void CloseClient()
		{
			lock (Client_list)
			{
				// SendAll takes the same lock again on this thread, which Monitor allows. Every
				// client is sent "close" before the list is emptied.
				SendAll(1000, "close");
				Client_list.Clear();
			}
		}
		/// <summary>
		/// 关闭指定客户端
		/// </summary>
		/// <param name="handle"></param>
		public void CloseClient(IntPtr handle)
		{
			// This overload only sends and leaves Client_list unchanged.
			MSG.Send(handle, 1000, "close");
		}
		/// <summary>
		/// 关闭指定客户端
		/// </summary>
		/// <param name="item"></param>
		public void CloseClient(ClientItem item)
		{
			MSG.Send(item.Handle, 1000, "close");
			lock (Client_list)
			{
				// Every entry with the item's handle is removed. Walking backwards keeps RemoveAt
				// from shifting entries not yet visited.
				for (int i = this.Client_list.Count - 1; i >= 0; i--)
				{
					if (this.Client_list[i].Handle == item.Handle)
					{
						this.Client_list.RemoveAt(i);
					}
				}
			}
		}

		public void SendAll(int wParam, string msg)
		{
			lock (Client_list)
			{
				for (int i = 0; i < Client_list.Count; i++)
				{
					// Send2 waits for each receiver in turn while the lock is held.
					MSG.Send2(Client_list[i].Handle, wParam, msg);
				}
			}
		}

		public void Send(IntPtr handle, int wParam, string msg)
		{
			MSG.Send(handle, wParam, msg);
		}
		/// <summary>
		/// 关闭指定时间之前的所有无心跳信号的客户端
		/// </summary>
		/// <param name="dt">指定时间</param>
		public void CloseLoseClient(DateTime dt)
		{
			lock (Client_list)
			{
				for (int i = this.Client_list.Count - 1; i >= 0; i--)
				{
					// For example, passing DateTime.Now minus 30 seconds drops clients whose last
					// heartbeat is 30 seconds old or more. HeartTime starts at the entry's
					// creation time, so a client that never sends a heartbeat is measured from
					// when it was added.
					if (Client_list[i].HeartTime <= dt)
					{
						this.Client_list.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// 服务端处理从客户端或其他程序接收到的消息
		/// </summary>
		/// <param name="sender">CustomMsg对象</param>
		/// <param name="e">消息携带的参数</param>
		private void MSG_OnMsg(object sender, QuickMsg.MsgArgs e)
		{
			// OnMsg sees every message before any control handling.
			OnMsg?.Invoke(this, e);
			//处理系统消息
			if (e.WParam == 1000)
			{
				switch (e.Msg_text)
				{
					case "disconnect":
						//从客户端清单中移除下线客户端
						lock (Client_list)
						{
							for (int i = this.Client_list.Count - 1; i >= 0; i--)
							{
								if (this.Client_list[i].Handle == e.From_handle)
								{
									this.Client_list.RemoveAt(i);
									break;
								}
							}
						}
						this.OnDisConnect?.Invoke(this, e);
						break;

					// Any sender gets the echo, even one not in the list; only listed clients have
					// their time updated.
					case "heart":
						/*心跳包*/
						this.MSG.Send(e.From_handle, 1000, "heart");
						/*更新客户端的心跳时间*/
						lock (Client_list)
						{
							for (int i = this.Client_list.Count - 1; i >= 0; i--)
							{
								if (this.Client_list[i].Handle == e.From_handle)
								{
									this.Client_list[i].HeartTime = System.DateTime.Now;
									break;
								}
							}
						}
						break;

					default:
						if (e.Msg_text.StartsWith("xml"))
						{
							// Substring(3) drops the "xml" prefix before parsing.
							quadaDex.Storage st = new quadaDex.Storage(e.Msg_text.Substring(3));
							st.SelectNodeBySet();
							if (st.GetAttrValue("op") == "connect")
							{
								//记录主动接入连接请求的客户端的数据
								OnConnect?.Invoke(this, e);
								// An OnConnect handler can set Cancel to reject the request; then
								// the list is untouched and no reply is sent.
								if (!e.Cancel)
								{

									lock (Client_list)
									{
										bool have = false;
										// A repeat connect from a known handle only refreshes
										// ConnectTime and keeps the original ClientId.
										for (int i = 0; i < Client_list.Count; i++)
										{
											if (Client_list[i].Handle == e.From_handle)
											{
												Client_list[i].ConnectTime = System.DateTime.Now;
												have = true;
												break;
											}
										}
										if (!have)
										{
											Client_list.Add(new ClientItem
											{
												Handle = e.From_handle,
												ClientId = st.GetAttrValue("clientid")
											});
										}
									}

									// The reply reuses the request's wParam of 1000, which the
									// client treats as the signal that it is connected.
									this.MSG.Send(e.From_handle, e.WParam, "connected");
									OnConnected?.Invoke(this, e);
								}
							}
						}
						break;
				}
			}
			else
			{
				OnCustomMsg?.Invoke(this, e);
			}
		}
	}
}
