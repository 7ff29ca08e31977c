/*
 * Wraps an inner TextBox in a bordered user control that paints a grey hint when empty and
 * unfocused, keeps its own undo/redo history and context menu, and can restrict typing to numbers.
 * The inner box's TextChanged handler is the hub: it copies the text into the cached _text, raises
 * this control's events, hides the box when it is empty and unfocused, starts the idle timer and
 * records undo steps. Undo and Redo set mIsUndo so their own changes aren't recorded, while the
 * SelectedText setter sets isProcUse so its change skips that handler entirely. Hiding the inner
 * box is what lets Paint draw the hint.
 */
using quadaDex;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace galreNo
{
    /// <summary>
    /// 美化版的文本框控件
    /// </summary>
    [System.ComponentModel.DefaultEvent("TextChanged2")]
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.TextBox))]
    [System.ComponentModel.Description("美化版的文本框控件")]
    public partial class TextBoxEx2 : UserControl
    {

        /// <summary>
        /// One saved state: the whole text plus the caret position to restore with it.
        /// </summary>
        private class UndoRedoInfo
        {
            public readonly int CursorLocation;

            public readonly string Text;

            public UndoRedoInfo(string text, int cursorLoc)
            {
                this.Text = text;
                this.CursorLocation = cursorLoc;
            }
        }



        #region 支持撤销代码


        /// <summary>
        /// Undo history, newest state at index 0; LimitUndo trims from the far end so the oldest
        /// states are dropped first.
        /// </summary>
        List<UndoRedoInfo> mUndoList = new List<UndoRedoInfo>();

        Stack<UndoRedoInfo> mRedoStack = new Stack<UndoRedoInfo>();

        /// <summary>
        /// The state after the latest recorded change. The next change pushes it onto the undo list
        /// as the "before" state, so it starts as empty text with the caret at 0.
        /// </summary>
        UndoRedoInfo mLastInfo = new UndoRedoInfo("", 0);

        int mMaxUndoRedoSteps = 50;
        /// <summary>
        /// True while Undo or Redo rewrites the text, so TxtInfo_TextChanged neither records that
        /// change nor clears the redo stack.
        /// </summary>
        private bool mIsUndo;
        private bool _OnlyNumeric;
        /// <summary>
        /// True while the SelectedText setter edits the inner box; TxtInfo_TextChanged returns at
        /// once, so no events, timer or undo step come from that edit.
        /// </summary>
        private bool isProcUse;


        public int MaxUndoRedoSteps
        {
            get { return mMaxUndoRedoSteps; }
            set { mMaxUndoRedoSteps = value; }
        }


        /// <summary>
        /// Drops both histories but leaves mLastInfo, so the next edit still records the current
        /// state as its "before" state.
        /// </summary>
        public void ClearUndoAndRedo()

        {

            mUndoList.Clear();

            mRedoStack.Clear();

        }



        public bool CanUndo
        {
            get { return (mUndoList.Count > 0); }
        }

        public bool CanRedo
        {
            get { return (mRedoStack.Count > 0); }
        }

        /// <summary>
        /// Example: undo list [("a",1), ("",0)] with "ab" shown. The redo stack gets ("ab", caret),
        /// "a" is restored with the caret at 1, and the list becomes [("",0)].
        /// </summary>
        public void Undo()
        {
            if (!CanUndo)
                return;
            mIsUndo = true;
            // The current state is saved before it is overwritten, so Redo can return to it.
            this.mRedoStack.Push(new UndoRedoInfo(this.Text, this.SelectionStart));


            UndoRedoInfo info = this.mUndoList[0];
            this.mUndoList.RemoveAt(0);

            // Do the undo
            this.Text = info.Text;
            this.SelectionStart = info.CursorLocation;
            this.txtInfo.ScrollToCaret();
            // The restored state becomes the "before" state of the next edit, so typing after an
            // undo records it rather than the undone text.
            mLastInfo = info;



            mIsUndo = false;

        }

        public void Redo()
        {
            if (!CanRedo)
                return;
            mIsUndo = true;


            // Mirrors Undo: the current state goes back on top of the undo list before the redo
            // state replaces it.
            this.mUndoList.Insert(0, new UndoRedoInfo(this.Text, this.SelectionStart));

            // The insert can push the list one past the limit, so it is trimmed here.
            this.LimitUndo();

            UndoRedoInfo info = mRedoStack.Pop();

            this.Text = info.Text;

            this.SelectionStart = info.CursorLocation;

            this.txtInfo.ScrollToCaret();
            mLastInfo = info;


            mIsUndo = false;
        }



        /// <summary>
        /// While the list is longer than the limit, the entry at the limit's index is removed. With
        /// a limit of 50 and 51 entries, index 50 (the oldest) goes.
        /// </summary>
        private void LimitUndo()
        {
            while (mUndoList.Count > this.mMaxUndoRedoSteps)
            {

                this.mUndoList.RemoveAt(mMaxUndoRedoSteps);

            }

        }
        #endregion


        private void 撤销ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.CanUndo == true)
            {
                this.Undo();
            }
        }

        private void 重做ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.CanRedo == true)
            {
                this.Redo();
            }
        }

        /// <summary>
        /// Refreshes each item's Enabled state every time the menu opens. A PasswordChar of 0 means
        /// no masking; with masking on, cut, copy, paste and search stay off so hidden text can't
        /// leave or enter through the menu.
        /// </summary>
        private void MenuEditor_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.撤销ToolStripMenuItem.Enabled = (!this.ReadOnly && this.CanUndo == true);
            this.重做ToolStripMenuItem.Enabled = (!this.ReadOnly && this.CanRedo == true);
            this.剪切ToolStripMenuItem.Enabled = (this.PasswordChar == (char)0 && this.ReadOnly == false && this.Text.Length > 0 && this.SelectionLength > 0);
            this.复制ToolStripMenuItem.Enabled = (this.PasswordChar == (char)0 && this.Text.Length > 0 && this.SelectionLength > 0);
            this.粘贴ToolStripMenuItem.Enabled = (this.PasswordChar == (char)0 && this.ReadOnly == false);
            this.删除ToolStripMenuItem.Enabled = (this.ReadOnly == false && this.Text.Length > 0 && this.SelectionLength > 0);
            this.全选ToolStripMenuItem.Enabled = (this.Text.Length > 0);
            this.使用百度搜索选定内容ToolStripMenuItem.Enabled = (this.PasswordChar == (char)0 && this.Text.Length > 0 && this.SelectionLength > 0);
        }

        private void 剪切ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ReadOnly == false && this.Text.Length > 0)
            {
                this.txtInfo.Cut();
            }
        }

        private void 复制ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.Text.Length > 0)
            {
                this.txtInfo.Copy();
            }
        }

        private void 粘贴ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ReadOnly == false)
            {
                // In numeric mode a paste happens only when the clipboard text passes IsDouble;
                // otherwise the click does nothing.
                if (OnlyNumeric == true)
                {
                    if (Clipboard.GetText().IsDouble() == false)
                    {
                        return;
                    }
                }
                this.txtInfo.Paste();
            }
        }

        private void 删除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ReadOnly == false && this.Text.Length > 0)
            {
                // Writing an empty SelectedText removes the selection without touching the
                // clipboard.
                this.txtInfo.SelectedText = "";
            }
        }

        private void 全选ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.Text.Length > 0)
            {
                this.txtInfo.SelectAll();
            }
        }


        private void 使用百度搜索选定内容ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.Text.Length > 0 && this.txtInfo.SelectionLength > 0)
            {
                // The selected text is URL-encoded before it is appended as the search query, so
                // spaces and symbols survive in the address.
                RyFiles.OpenUrl("https://www.baidu.com/s?ie=utf-8&wd=" +
                                RyWeb.WebDecode.UrlEncode(this.txtInfo.SelectedText));
            }
        }

        #region 属性
        public TextBoxEx2()
        {
            InitializeComponent();
            // Mono gives every TextBox a default ContextMenu, which would be shown instead of
            // MenuEditor; on Windows it is already null.
            this.txtInfo.ContextMenu = null;
            // Lays out the inner box for the designer size before any Resize event arrives.
            this.ChangeSize();
            this.txtInfo.Font = this.Font;
        }


        /// <summary>
        /// Insets the inner box by 5 px on each side. Example: a control 40 high with a 14-high
        /// single-line box gives Top = (40 - 14) / 2 = 13. When the box is as tall as the control,
        /// a single-line control shrinks to the box height plus 2; that resize re-enters here
        /// through the Resize handler and centres the box at Top 1.
        /// </summary>
        private void ChangeSize()
        {
            this.txtInfo.Left = 5;
            this.txtInfo.Width = this.Width - 10;
            if (this.Multiline == true)
            {
                // Only a multiline box is stretched; a single-line box keeps the height its font
                // gives it.
                this.txtInfo.Height = this.Height - 8;
            }

            if (this.txtInfo.Height < this.Height)
            {
                this.txtInfo.Top = (this.Height - this.txtInfo.Height) / 2;
            }
            else
            {
                this.txtInfo.Top = 1;
                if (this.Multiline == false)
                {
                    this.Height = this.txtInfo.Height + 2;
                }

            }
            this.Refresh();
        }

        /// <summary>
        /// A click on the frame or hint area shows the hidden inner box and moves focus into it, so
        /// the user can start typing where the hint was.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            this.txtInfo.Visible = true;
            this.txtInfo.Focus();
            base.OnClick(e);
            this.Invalidate();
        }

        /// <summary>
        /// The background is cleared only when the inner box is shown or the control is disabled;
        /// an enabled control with the box hidden is not cleared here.
        /// </summary>
        private void TextBoxEx2_Paint(object sender, PaintEventArgs e)
        {
            if (this.txtInfo.Visible == true)
            {
                e.Graphics.Clear(this.BackColor);
            }
            else if (this.Enabled == false)
            {
                e.Graphics.Clear(SystemColors.Control);
            }
            using (Pen pen = new Pen(SkinHelp.DefalutBorderColor))
            {
                // Width - 1 and Height - 1 keep the right and bottom edges inside the client area.
                e.Graphics.DrawRectangle(pen, new Rectangle(0, 0, this.Width - 1, this.Height - 1));
            }
            // The hint is drawn only while the inner box is empty and hidden, that is, after
            // EmptyShow hid it.
            if (this.txtInfo.Text.Length == 0 && this.txtInfo.Visible == false)
            {
                Brush brush = SystemBrushes.GrayText;
                System.Drawing.Font font = this.Font;
                Rectangle rect = this.ClientRectangle;
                StringFormat format = new StringFormat();
                if (this.Multiline == false)
                {
                    format.LineAlignment = StringAlignment.Center;
                }
                else
                {
                    // A multiline hint sits near the top, moved down 6 px, instead of being
                    // centred vertically.
                    rect.Offset(0, 6);
                }
                using (Graphics g = this.CreateGraphics())
                {
                    g.DrawString(" " + this.EmptyText, font, brush, rect, format);
                }
                format.Dispose();
            }
        }

        private void TextBoxEx2_Resize(object sender, EventArgs e)
        {
            this.ChangeSize();
        }

        /// <summary>
        /// The timer interval is updated only for positive values; 0 or less leaves it as it was,
        /// and TxtInfo_TextChanged then never starts the timer.
        /// </summary>
        [System.ComponentModel.Description("指定毫秒没更新内容,为0表示不激发此事件")]

        [System.ComponentModel.Browsable(true)]
        public int LongTime
        {
            get
            {
                return _longtime;
            }
            set
            {
                _longtime = value;
                if (_longtime > 0)
                {
                    this.timer1.Interval = value;

                }
            }
        }

        [System.ComponentModel.Description("是否只能输入数字")]
        public bool OnlyNumeric
        {
            get { return _OnlyNumeric; }
            set
            {
                _OnlyNumeric = value;
                if (value == true)
                {
                    this.txtInfo.Text = this.txtInfo.Text.ToDouble().ToString();
                }
            }
        }


        [System.ComponentModel.Description("是否多行")]
        public bool Multiline
        {
            get { return this.txtInfo.Multiline; }
            set
            {
                this.txtInfo.Multiline = value;
                // Vertical scroll bars are set whichever value is assigned.
                this.txtInfo.ScrollBars = ScrollBars.Vertical;
                this.Invalidate();
            }
        }


        [System.ComponentModel.Description("是否在显示不下时换行")]
        [System.ComponentModel.Browsable(true)]
        public bool WordWrap
        {
            get { return this.txtInfo.WordWrap; }
            set { this.txtInfo.WordWrap = value; }
        }


        public int MaxLength
        {
            get { return this.txtInfo.MaxLength; }
            set { this.txtInfo.MaxLength = value; }
        }


        public HorizontalAlignment TextAlign
        {
            get { return this.txtInfo.TextAlign; }
            set { this.txtInfo.TextAlign = value; }
        }

        [System.ComponentModel.Description("背景颜色")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override Color BackColor
        {
            // The getter reads the inner box; the setter sets both so the frame around the inset
            // box matches it.
            get { return this.txtInfo.BackColor; }
            set
            {
                this.txtInfo.BackColor = value;
                base.BackColor = value;
            }
        }


        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return this.txtInfo.ContextMenuStrip; }
            // Assigning a menu replaces MenuEditor on the inner box, which is where right-clicks
            // land.
            set
            {
                this.txtInfo.ContextMenuStrip = value;
                base.ContextMenuStrip = value;
            }
        }

        [System.ComponentModel.Description("字体颜色")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override System.Drawing.Color ForeColor
        {
            // Returned from the cached field, which defaults to black.
            get { return _forecolor; }
            set
            {
                this.txtInfo.ForeColor = value;
                base.ForeColor = value;
                _forecolor = value;
            }
        }


        [System.ComponentModel.Browsable(false)]
        public int SelectionStart
        {
            get { return this.txtInfo.SelectionStart; }
            set { this.txtInfo.SelectionStart = value; }
        }


        [System.ComponentModel.Browsable(false)]
        public int SelectionLength
        {
            get { return this.txtInfo.SelectionLength; }
            set { this.txtInfo.SelectionLength = value; }
        }


        [System.ComponentModel.Browsable(false)]
        public string SelectedText
        {
            get
            {
                return this.txtInfo.SelectedText;
            }
            // Replaces the selection, or the whole text when the cached _text is empty, then
            // resyncs _text and shows the box only if text remains. isProcUse makes this change
            // raise no events and record no undo step.
            set
            {
                this.isProcUse = true;

                if (this._text == "")
                {

                    this.txtInfo.Text = value;
                }
                else
                {
                    this.txtInfo.SelectedText = value;
                }
                _text = this.txtInfo.Text;
                if (_text == "")
                {
                    this.txtInfo.Visible = false;
                }
                else
                {
                    this.txtInfo.Visible = true;
                }
                this.isProcUse = false;

            }
        }

        [System.ComponentModel.Description("提示文本")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public string ToolTip
        {
            get
            {
                return _ToolTip;
            }
            set
            {
                _ToolTip = value;
                // Set on both the control and the inner box so hovering either the frame or the
                // text shows the tip.
                this.toolTip1.SetToolTip(this, _ToolTip);
                this.toolTip1.SetToolTip(this.txtInfo, _ToolTip);
            }

        }


        [System.ComponentModel.Browsable(false)]
        public void SelectAll()
        {
            this.txtInfo.SelectAll();
        }



        [System.ComponentModel.Description("密码")]
        [System.ComponentModel.Browsable(true)]
        public char PasswordChar
        {
            get { return this.txtInfo.PasswordChar; }
            // A value of 0 means no masking; MenuEditor_Opening uses that test.
            set { this.txtInfo.PasswordChar = value; }
        }



        [System.ComponentModel.Description("是否只读")]
        [System.ComponentModel.Browsable(true)]
        public bool ReadOnly
        {
            get { return this.txtInfo.ReadOnly; }
            set { this.txtInfo.ReadOnly = value; }
        }
        #endregion

        private void TextBoxEx2_FontChanged(object sender, EventArgs e)
        {
            this.txtInfo.Font = this.Font;

        }

        protected override void OnKeyDown(KeyEventArgs e)
        {



            base.OnKeyDown(e);

        }

        /// <summary>
        /// 可以获取或设置与控件关联的字体
        /// </summary>
        [System.ComponentModel.Description("获取设置字体")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        public override System.Drawing.Font Font
        {
            get { return base.Font; }
            // The inner box takes the new font, and its height follows it, so the layout is
            // recomputed.
            set
            {
                base.Font = value;
                this.txtInfo.Font = value;
                this.ChangeSize();

            }
        }



        [System.ComponentModel.Description("当文本框为空时,显示的内容。")]
        public string EmptyText
        {
            get { return _EmptyText; }
            set
            {
                _EmptyText = value;

                // Repaints only when the hint is currently on screen; otherwise the new hint
                // appears at the next paint.
                if (this.txtInfo.Text.Length == 0 && this.txtInfo.Visible == false)
                {
                    this.Invalidate();
                }
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                // Returns the cached copy, which TxtInfo_TextChanged and the SelectedText setter
                // keep in step with the inner box.
                return _text;
            }
            set
            {
                _text = value;
                txtInfo.Text = value;
                // The inner box is shown when there is text or it has the focus; otherwise the hint
                // is painted.
                this.txtInfo.Visible = this.txtInfo.Text.Length > 0 || this.txtInfo.Focused;
            }
        }


        /// <summary>
        /// Ctrl+A selects all, then the key is forwarded so KeyDown subscribers of this control
        /// also see keys pressed in the inner box.
        /// </summary>
        private void TxtInfo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control == true && e.KeyCode == Keys.A)
            {
                this.txtInfo.SelectAll();
            }
            base.OnKeyDown(e);
        }

        public void Select(int start, int length)
        {
            this.txtInfo.Select(start, length);
        }

        private void TxtInfo_DoubleClick(object sender, EventArgs e)
        {
            if (this.DoubleClick != null)
            {
                DoubleClick(this, new EventArgs());
            }
        }

        /// <summary>
        /// Order matters here: text and timestamp are synced before any event runs, so handlers
        /// read the new Text.
        /// </summary>
        private void TxtInfo_TextChanged(object sender, EventArgs e)
        {
            if (isProcUse == true)
            {
                return;
            }

            this.Text = this.txtInfo.Text;
            text_lastUpTime = DateTime.Now;


            if (this.TextChanged2 != null)
            {
                this.TextChanged2(this, new EventArgs());
            }
            if (this.TextChanged != null)
            {
                this.TextChanged(this, new EventArgs());
            }
            // Raises the base Control TextChanged, separate from the TextChanged and TextChanged2
            // events declared here.
            this.OnTextChanged(e);

            // While the user types, the box keeps its place even when emptied; Leave hides it.
            if (this.txtInfo.Focused == false)
            {
                this.EmptyShow();
            }

            if (this.LongTime > 0 && this.IsHandleCreated == true)
            {
                // Starting needs a window handle and a positive LongTime; timer1_Tick then decides
                // whether the text has been idle long enough.
                this.timer1.Start();
            }

            // A user edit invalidates redo, files the previous state as an undo step, and makes
            // the new state the next "before" state.
            if (mIsUndo == false)
            {
                this.mRedoStack.Clear();

                this.mUndoList.Insert(0, mLastInfo);

                this.LimitUndo();

                this.mLastInfo = new UndoRedoInfo(this.Text, this.SelectionStart);
            }

        }



        /// <summary>
        /// In numeric mode a click selects the whole number so typing replaces it; the click is
        /// then not forwarded.
        /// </summary>
        private void TxtInfo_Click(object sender, EventArgs e)
        {
            if (this.OnlyNumeric == true)
            {
                this.txtInfo.SelectAll();
                return;
            }
            base.OnClick(e);
        }

        private void TxtInfo_MouseClick(object sender, MouseEventArgs e)
        {

            base.OnMouseClick(e);
        }
        private void TxtInfo_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (this.OnlyNumeric == true)
            {
                // Numeric mode allows only digits, backspace (8), Enter and the decimal point;
                // everything else is swallowed.
                if ((e.KeyChar < '0' || e.KeyChar > '9') && (e.KeyChar != 8 && e.KeyChar != '\r' && e.KeyChar != '.'))
                {
                    e.Handled = true;
                    return;
                }
                // A second decimal point is refused once the text already has one.
                if (e.KeyChar == '.' && this.txtInfo.Text.IndexOf(".") >= 0)
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnKeyPress(e);
        }


        /// <summary>
        /// Focus given to the control is passed on to the inner box, showing it first so it can
        /// take focus.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            this.txtInfo.Visible = true;
            this.txtInfo.Focus();
            base.OnGotFocus(e);
        }

        private void TxtInfo_KeyUp(object sender, KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }

        /// <summary>
        /// As with clicks, entering in numeric mode selects all and skips forwarding Enter.
        /// </summary>
        private void TxtInfo_Enter(object sender, EventArgs e)
        {
            if (this.OnlyNumeric == true)
            {
                this.txtInfo.SelectAll();
                return;
            }
            base.OnEnter(e);
        }

        private void TextBoxEx2_Enter(object sender, EventArgs e)
        {
            this.txtInfo.Focus();

        }

        private void TxtInfo_MouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }


        private void TextBoxEx2_Load(object sender, EventArgs e)
        {
            this.EmptyShow();
        }

        /// <summary>
        /// Hides the inner box when empty so Paint draws the hint; called on load, on leaving the
        /// box, and after edits made without focus.
        /// </summary>
        private void EmptyShow()
        {

            if (this.txtInfo.Text.Length == 0)
            {
                this.txtInfo.Visible = false;
            }
            else
            {
                this.txtInfo.Visible = true;
            }
        }


        private void TxtInfo_Leave(object sender, EventArgs e)
        {
            this.EmptyShow();
        }



        #region 事件处理
        [System.ComponentModel.Description("到达一定时间没更新内容时激发")]

        public event System.EventHandler LongTimeNoChanged;

        #endregion

        private void TxtInfo_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
        }

        private void TxtInfo_MouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }

        /// <summary>
        /// 双击时激发
        /// </summary>
        [System.ComponentModel.Description("双击时激发")]

        public event System.EventHandler DoubleClick;


        /// <summary>
        /// 文本变化时激发
        /// </summary>
        [System.ComponentModel.Description("文本变化时激发")]

        public event System.EventHandler TextChanged2;

        /// <summary>
        /// 文本变化时激发
        /// </summary>
        [System.ComponentModel.Description("文本变化时激发")]
        public new event System.EventHandler TextChanged;

        private Color _forecolor = Color.Black;
        string _ToolTip = "";
        string _EmptyText = "";
        string _text = "";


        /// <summary>
        /// Fires LongTimeNoChanged once, when the last edit is older than one interval, then stops.
        /// Example with interval 2000: a tick 1500 ms after the edit fails the check and the timer
        /// keeps running; a later tick past 2000 ms raises the event.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (text_lastUpTime.AddMilliseconds(this.timer1.Interval) < DateTime.Now)
            {
                this.timer1.Stop();
                if (LongTimeNoChanged != null)
                {
                    LongTimeNoChanged(this, new EventArgs());
                }
            }
        }


        /// <summary>
        /// Last time the inner box's text changed; MinValue until the first edit.
        /// </summary>
        DateTime text_lastUpTime = DateTime.MinValue;



        /// <summary>
        /// Default matches the timer's designer interval of 2000 ms.
        /// </summary>
        int _longtime = 2000;

    }
}
