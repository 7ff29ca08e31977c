/*
 * A date picker that shows dates in a custom format: year, month, day and the full weekday name.
 * It also repaints a single-colour border over the control after each paint or edit-colour
 * message.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace galreNo
{
	[ToolboxBitmap(typeof(DateTimePicker))]
	[Description("增强时间控件,UI改进,默认时间格式优化")]
	public class DateTimePickerEX: DateTimePicker
	{
		private IContainer components;
		public DateTimePickerEX()
		{
			InitializeComponent();
			this.Format = DateTimePickerFormat.Custom;
			this.CustomFormat = "yyyy年MM月dd日 dddd";
		}
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			// Same border overpaint as RyComboBox: drawn after the base paint and released with
			// ReleaseDC.
			if (m.Msg == WinConst.WM_PAINT || m.Msg == WinConst.WM_CTLCOLOREDIT) {
				IntPtr hdc = Win32.GetWindowDC(m.HWnd);
				// A zero handle means no window DC was obtained, so nothing is drawn and nothing
				// needs to be released.
				if (hdc.ToInt32() == 0)
					return;
				using (Graphics g = Graphics.FromHdc(hdc))
					ControlPaint.DrawBorder(g, new Rectangle(0, 0, this.Width, this.Height), SkinHelp.DefalutBorderColor, ButtonBorderStyle.Solid);
				Win32.ReleaseDC(m.HWnd, hdc);
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			components = new Container();
		}
	}
}
