using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace galreNo
{
	[ToolboxBitmap(typeof(ComboBox))]
	public class RyComboBox: ComboBox
	{
		#region "API"

		[DllImport("user32.dll ", EntryPoint = "GetWindowDC")]
		private static extern System.IntPtr GetWindowDC(System.IntPtr hWnd);

		[DllImport("user32.dll ", EntryPoint = "ReleaseDC")]
		private static extern int ReleaseDC(System.IntPtr hWnd, System.IntPtr hDC);

		#endregion
		/// <summary>
		/// Undo history, newest entry at index 0; LimitUndo trims from the tail, so the oldest
		/// entries are dropped first.
		/// </summary>
		private List<UndoRedoInfo> mUndoList = new List<UndoRedoInfo>();
		private Stack<UndoRedoInfo> mRedoStack = new Stack<UndoRedoInfo>();
		/// <summary>
		/// Starts as an empty snapshot at cursor 0. Undo and Redo overwrite it with the restored
		/// state before setting Text, so OnTextChanged does not record their own change.
		/// </summary>
		private UndoRedoInfo mLastInfo = new UndoRedoInfo("", 0);
		private int mMaxUndoRedoSteps = 50;

		#region " Undo "
		/// <summary>
		/// No bounds check. A value of 0 makes LimitUndo empty the whole list on the next change, and
		/// a negative value makes RemoveAt throw once the list holds any entry.
		/// </summary>
		public int MaxUndoRedoSteps {
			get { return mMaxUndoRedoSteps; }
			set { mMaxUndoRedoSteps = value; }
		}

		/// <summary>
		/// Clear Undo and Redo stacks.
		/// </summary>
		public void ClearUndoAndRedo()
		{
			mUndoList.Clear();
			mRedoStack.Clear();
		}

		/// <summary>
		/// Returns True if an Undo operation is available.
		/// </summary>
		public bool CanUndo {
			get { return mUndoList.Count > 0; }
		}

		/// <summary>
		/// Returns True if a Redo operation is available.
		/// </summary>
		public bool CanRedo {
			get { return mRedoStack.Count > 0; }
		}

		/// <summary>
		/// Undo the last change.
		/// </summary>
		public void Undo()
		{
			// Undo takes from the front of mUndoList, where OnTextChanged and Redo insert.
			if (!CanUndo)
				return;
			// The current state is saved before Text is overwritten, so Redo can return to it.
			mRedoStack.Push(new UndoRedoInfo(this.Text, SelectionStart));
			UndoRedoInfo info = mUndoList[0];
			mUndoList.RemoveAt(0);
			mLastInfo = info;
			this.Text = info.Text;
			SelectionStart = info.CursorLocation;
		}

		/// <summary>
		/// Redo the last undone change.
		/// </summary>
		public void Redo()
		{
			if (!CanRedo)
				return;
			// The current state goes back to the front of the undo list before the redo state is
			// applied. The list is trimmed immediately, because this is where it grows.
			mUndoList.Insert(0, new UndoRedoInfo(this.Text, SelectionStart));
			LimitUndo();
			UndoRedoInfo info = mRedoStack.Pop();
			mLastInfo = info;
			this.Text = info.Text;
			SelectionStart = info.CursorLocation;
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// A change away from the last recorded state pushes that state and clears the redo stack.
			if (Text != mLastInfo.Text) {
				mRedoStack.Clear();
				mUndoList.Insert(0, mLastInfo);
				LimitUndo();
				mLastInfo = new UndoRedoInfo(Text, SelectionStart);
			}
		}

		private void LimitUndo()
		{
			// Example: with 50 steps and 51 entries, the entry at index 50 (the oldest) is removed
			// once.
			while (mUndoList.Count > mMaxUndoRedoSteps) {
				mUndoList.RemoveAt(mMaxUndoRedoSteps);
			}
		}

		private class UndoRedoInfo
		{

			public readonly int CursorLocation;
			public readonly string Text;

			public UndoRedoInfo(string text, int cursorLoc)
			{
				Text = text;
				CursorLocation = cursorLoc;
			}

		}
		#endregion

		public RyComboBox()
		{
			DoubleBuffered = true;
			this.FlatStyle = FlatStyle.Flat;
			this.DrawMode = DrawMode.OwnerDrawFixed;
			// The Selected state only paints a highlight because DrawMode is OwnerDrawFixed. A
			// negative Index occurs when there is nothing to draw, such as an empty list.
			this.DrawItem += new DrawItemEventHandler((sender, e) => {
				if (e.Index < 0)
					return;
				Rectangle r = new Rectangle();
				if ((e.State & DrawItemState.Selected) != 0) {
					LinearGradientBrush gb = new LinearGradientBrush(e.Bounds, 
						  Color.FromArgb(255, 251, 237),
						  Color.FromArgb(255, 236, 181), 
					      LinearGradientMode.Vertical);
					// The highlight starts at x=3 and is narrowed by 5 px and shortened by 2 px,
					// which leaves a margin inside the row.
					Rectangle rs = new Rectangle(3, e.Bounds.Y, e.Bounds.Width - 5, e.Bounds.Height - 2);

					e.Graphics.FillRectangle(gb, rs);
					gb.Dispose();

					//框
					Pen p = new Pen(Color.FromArgb(229, 195, 101));
					e.Graphics.DrawRectangle(p, rs);
					p.Dispose();

				} else {
					SolidBrush b = new SolidBrush(Color.FromArgb(255, 255, 255));
					e.Graphics.FillRectangle(b, e.Bounds);
					b.Dispose();
				}
				//返回文字区域
				r = new Rectangle(2, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height - 2);
				// Items may be clsCbbItem, ComboPopupItem or any other object. Only the first two
				// can show an icon; any other object is drawn as text alone.
				clsCbbItem i = this.Items[e.Index] as clsCbbItem;
				if (i != null) {
					if (i.Img != null) {
						//先画图标
						Rectangle rimg = new Rectangle(6, e.Bounds.Y + 3, 16, 16);
						e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
						e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
						e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
						e.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
						e.Graphics.DrawImage(i.Img, rimg);

						//重排文字区域
						r = new Rectangle(rimg.Right + 2, rimg.Y, e.Bounds.Width - rimg.Width, e.Bounds.Height);
					}
				} else {
					ComboPopupItem i2 = this.Items[e.Index] as ComboPopupItem;
					if (i2 != null) {
						Image img = i2.Image;
						if (img != null) {
							//先画图标
							Rectangle rimg = new Rectangle(6, e.Bounds.Y + 3, 16, 16);
							e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
							e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
							e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
							e.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
							e.Graphics.DrawImage(img, rimg);

							//重排文字区域
							r = new Rectangle(rimg.Right + 2, rimg.Y, e.Bounds.Width - rimg.Width, e.Bounds.Height);
						}
					}
				}

				String s = this.Items[e.Index].ToString();
				StringFormat sf = new StringFormat();
				sf.LineAlignment = StringAlignment.Center;

				TextFormatFlags f = TextFormatFlags.VerticalCenter;

				TextRenderer.DrawText(e.Graphics, s, this.Font, r, Color.Black, Color.Transparent, f);
				sf.Dispose();

			});
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			// The border is drawn after the base paint so it sits on top. GetWindowDC covers the
			// whole window, non-client area included, and each DC obtained is released with ReleaseDC.
			if (m.Msg == WinConst.WM_PAINT || m.Msg == WinConst.WM_CTLCOLOREDIT) {
				IntPtr hdc = GetWindowDC(m.HWnd);
				if (hdc.ToInt32() == 0)
					return;
				using (Graphics g = Graphics.FromHdc(hdc))
					ControlPaint.DrawBorder(g, new Rectangle(0, 0, this.Width, this.Height), SkinHelp.DefalutBorderColor, ButtonBorderStyle.Solid);
				ReleaseDC(m.HWnd, hdc);
			}
		}
	}
	public class ComboPopupItem
	{
		public string Text { get; set; } = "";
		public Image Image { get; set; }
		public int ValueInt1 { get; set; }

		public string ValueStr1 { get; set; } = "";
		public long ValueLong1 { get; set; }
		public Object Tag { get; set; }
		public override string ToString()
		{
			return Text;
		}
	}
}
