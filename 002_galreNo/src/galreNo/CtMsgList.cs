/*
 * Shows a scrolling, vertical stack of message entries. Each AddItem or AddLinkItem call builds
 * one child control: a MsgUI for a title and text, or a MsgLink for a title and a list of links.
 * The child is placed at the running offset iTop, given the control's width and added to Controls.
 * iTop then moves past it, a MsgListItem is appended to msg_list, and the view scrolls to the new
 * child. Clear disposes the children and resets iTop to 0 so the next item starts at the top
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace galreNo
{
	[ToolboxItem(true)]
	public partial class CtMsgList: UserControl
	{
		/// <summary>
		/// Holds one record per added entry, in the order they were added.
		/// </summary>
		public List<MsgListItem> msg_list = new List<MsgListItem>();
		int _MaxItemHeight = 0;
		[Category("Appearance")]
		[Description("最大高度")]
		public int MaxItemHeight {
			get { return _MaxItemHeight; }
			set { _MaxItemHeight = value; }
		}
		/// <summary>
		/// Y offset where the next child goes, equal to the summed heights of the children added
		/// since the last Clear.
		/// </summary>
		int iTop = 0;
		public CtMsgList()
		{
			InitializeComponent();
		}
		public void Clear()
		{
			// Disposing an item also takes it out of Controls.
			for (int i = Controls.Count - 1; i >= 0; i--)
				Controls[i].Dispose();
			Controls.Clear();
			iTop = 0;
		}
		/// <summary>
		/// 增加一个项目
		/// </summary>
		/// <param name="title">标题</param>
		/// <param name="text">内容</param>
		/// <param name="url">URL</param>
		public void AddItem(String title, String text,String url)
		{
			// A child's Top is offset by the current scroll position, so the scroll is reset to
			// the origin first to make iTop an absolute position.
			AutoScrollPosition = new Point(0, 0);
			MsgUI ui = new MsgUI();
			// With the default of 0, the child gets a MaxItemHeight of 0; only a negative value
			// leaves the child's own setting alone.
			if (_MaxItemHeight >= 0) {
				ui.MaxItemHeight = _MaxItemHeight;
			}
			ui.AutoSize = true;
			ui.ShowDateTime = true;
			ui.Title = title;
			// Line breaks are removed only from the displayed text; the stored record at 87 keeps
			// the original.
			ui.Text = text.Replace("\r", "").Replace("\n", "");
			ui.Url = url;
			ui.Top = iTop;
			ui.Width = this.Width;
			this.Controls.Add(ui);
			// Uses the child's height after AutoSize has sized it, so the next item starts right
			// below this one.
			iTop += ui.Height;

			MsgListItem item =new MsgListItem();
			item._title = title;
			item._text = text;
			item._url = url;
			msg_list.Add(item);

			ScrollControlIntoView(ui);//关键功能
		}
		public void AddItem(String title, String text)
		{
			AddItem(title, text, "");
		}
		/// <summary>
		/// 增加一个项目
		/// </summary>
		/// <param name="title">标题</param>
		/// <param name="list">超链接...</param>
		public void AddItem(String title, List<LinkItem> list)
		{
			AddLinkItem(title, list);
		}
		/// <summary>
		/// 增加一个项目
		/// </summary>
		/// <param name="title">标题</param>
		/// <param name="list">超链接...</param>
		public void AddLinkItem(String title, List<LinkItem> list)
		{
			Point p0 = this.AutoScrollOffset;
			AutoScrollPosition = new Point(0, 0);
			MsgLink ui = new MsgLink();
			if (_MaxItemHeight >= 0) {
				ui.MaxItemHeight = _MaxItemHeight;
			}
			ui.AutoSize = true;
			ui.Title = title;
			ui.ShowDateTime = true;
			for (int i = 0; i < list.Count; i++) {
				ui.AddItem(list[i].title.Replace("\r", "").Replace("\n", ""), list[i].url);
			}

			ui.Top = iTop;
			ui.Width = this.Width;
			this.Controls.Add(ui);
			iTop += ui.Height;
			ui.BringToFront();

			MsgListItem item =new MsgListItem();
			item._title = title;
			// Stores the caller's list object itself, so later changes to that list show up in the
			// record.
			item._list = list;
			msg_list.Add(item);

			ScrollControlIntoView(ui);//关键功能
		}
	}
	/// <summary>
	/// Text entries fill _title, _text and _url, and link entries fill _title and _list; the fields
	/// not set keep their empty defaults.
	/// </summary>
	public class MsgListItem{
		public String _title = "";
		public String _text = "";
		public String _url = "";
		public List<LinkItem> _list = new List<LinkItem>();
	}
	public class LinkItem{
		public String title;
		public String url;
		public LinkItem(String title ,String url){
			this.title = title;
			this.url = url;
		}
	}
}
