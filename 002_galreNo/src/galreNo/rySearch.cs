/*
 * A search box built from a borderless TextBoxEx and a ButtonEx docked to the right inside a
 * panel. Clicking the button, or pressing Return in the text box, raises OnSearch. Font,
 * empty-text hint, skin and colour settings are passed on to the inner controls. Text changes,
 * double clicks and focus on the outer control are forwarded to or from the inner text box.
 * ResizeSize keeps the button square and centres the text box in the remaining space whenever the
 * control loads, resizes or changes font.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using quadaDex;

namespace galreNo
{
    [System.ComponentModel.DefaultEvent("OnSearch")]
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.TextBox))]
    [Description("搜索文本框控件,右侧带搜索按钮的文本框")]
    public class rySearch : UserControl
    {
        private System.ComponentModel.IContainer components;
        private ButtonEx btnSearch;
        private TextBoxEx txtSearch;
        private System.Windows.Forms.Panel panel1;

        private string _EmptyText = "";
        [Description("当文本框为空时,显示的内容。")]
        public string EmptyText
        {
            get { return _EmptyText; }
            // The hint is also stored locally, but only the inner TextBoxEx uses it.
            set { _EmptyText = value; txtSearch.EmptyText = value; }
        }

        

        /// 
        /// 在搜索时激发
        /// 
        [Description("在搜索时激发")]
        public event EventHandler OnSearch;

        /// <summary>
        /// A font field of the control's own, returned by the Font override in place of the
        /// inherited font.
        /// </summary>
        System.Drawing.Font _font=new System.Drawing.Font("宋体",9);
        /// <summary>
        /// 搜索框字体
        /// </summary>
        public override Font Font
        {
            get { return _font; }
            // Setting Font updates both inner controls, so the text and the button caption stay in
            // step.
            set { _font = value; txtSearch.Font = value;btnSearch.Font = value; }
        }

        private bool _UseDefSkin=true;
        /// <summary>
        /// 使用全局定义的皮肤
        /// </summary>
        [Description("优先使用默认皮肤")]
        [System.ComponentModel.DefaultValue(typeof(bool), "true")]
        public bool UseDefSkin
        {
            get {
                return _UseDefSkin;
            }
            set {
                _UseDefSkin = value;
                // The flag is passed to the button, and the control is repainted so the border is
                // drawn again.
                this.btnSearch.UseDefSkin = _UseDefSkin;
                this.Invalidate();
            }
        }

        
        private Color _baseColor = Color.FromArgb(12, 125, 182);
        /// <summary>
        /// 按钮的基础颜色
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Color), "12, 125, 182")]
        [System.ComponentModel.Description("按钮基础背景色")]
        public Color BaseColor
        {
            get
            {
                return this._baseColor;
            }
            set
            {
                this._baseColor = value;
                // The colour is stored here and also copied to the button.
                this.btnSearch.BaseColor = this._baseColor;
            }
        }

        /// 
        /// 按钮颜色是否使用渐变的颜色填充
        /// 
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Description("背景色是否渐变")]
        public bool ColorGradient
        {
            get
            {
                // There is no local field; the value always lives on the button.
                return this.btnSearch.ColorGradient;
            }
            set
            {
                if (value != this.btnSearch.ColorGradient)
                {
                    this.btnSearch.ColorGradient = value;
                }
            }
        }

        /// <summary>
        /// 设置右侧按钮的背景颜色
        /// </summary>
        [Description("按钮圆角部分背景颜色")]
        public Color ButtonRoundBackColor
        {
            get
            {
                // The panel behind the button shows through at the button's rounded right corners.
                return panel1.BackColor;
            }
            set { 
                this.panel1.BackColor = value;
            }
        }

        /// <summary>
        /// 使搜索框获得焦点
        /// </summary>
        public void Select()
        {
            // Focuses the inner text box, since the outer control has no editable area of its own.
            this.txtSearch.Focus();
        }

        public void TextUnSelected()
        {
            // Collapses the selection to the start, leaving no text highlighted.
            this.txtSearch.Select(0, 0);
        }

        private string _text="";
        /// <summary>
        /// _text mirrors the inner box. Setting Text writes into txtSearch, and that raises
        /// TxtSearch_TextChanged, which stores the same value back.
        /// </summary>
        public override string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                txtSearch.Text = _text;
            }
        }


        /// <summary>
        /// 确实有内容，显示为正常的
        /// </summary>
        private void HaveTextShow()
        {
            // Switches the inner box from its designer grey (Silver) text to normal black in the
            // control's font.
            this.txtSearch.Font = this.Font;
            this.txtSearch.ForeColor = Color.Black;
        }

        public rySearch()
        {
            InitializeComponent();
            this.txtSearch.Font = this.Font;
            this.txtSearch.ImeMode = this.ImeMode;
            // Together with the Enter handler, this moves focus into the inner text box whenever
            // the outer control receives it.
            this.GotFocus += new EventHandler(RySearch_GotFocus);
            // 改进重新刷新
            SetStyle(ControlStyles.ResizeRedraw |
           ControlStyles.SupportsTransparentBackColor |
           ControlStyles.AllPaintingInWmPaint |
           ControlStyles.OptimizedDoubleBuffer, true);

        }

        /// <summary>
        /// Focuses the inner box and leaves the caret with nothing selected.
        /// </summary>
        private void RySearch_GotFocus(object sender, EventArgs e)
        {
            this.txtSearch.Focus();
            this.txtSearch.Select();
            this.txtSearch.SelectionLength = 0;
        }

        /// <summary>
        /// The panel is docked right and so fills the control's height. Making it square keeps the
        /// button square. At 282×30 the panel is 30 wide, the text box 249 wide, and with a text
        /// box height of 16 its top is (30 - 16) / 2 = 7.
        /// </summary>
        public void ResizeSize()
        {
            this.txtSearch.Location = new Point(3, 1);
            this.txtSearch.Top = (this.Height-this.txtSearch.Height)/ 2;
            this.panel1.Width = this.panel1.Height;

            this.txtSearch.Width = this.Width - this.panel1.Width-3;
        }
        private void RySearch_Load(object sender, EventArgs e)
        {
            ResizeSize();
        }

        private void RySearch_FontChanged(object sender, EventArgs e)
        {
            ResizeSize();
        }

        /// <summary>
        /// Entering the box switches it to normal text colour. If no real text is stored, the inner
        /// box is cleared so any shown hint does not stay as content.
        /// </summary>
        private void TxtSearch_Enter(object sender, EventArgs e)
        {

            HaveTextShow();
            if (this.Text == "")
            {
                this.txtSearch.Text = "";
            }
        }

        private void TxtSearch_TextChanged(object sender, EventArgs e)
        {
            // While isProcUse is set, inner text changes are neither copied to Text nor reported.
            if(isProcUse)
                return;
            Text = this.txtSearch.Text;
            // Both events are raised for each inner change: OnTextChanged and the TextChanged that
            // hides the inherited event.
            if (OnTextChanged != null)
                OnTextChanged(this, new EventArgs());
            if (TextChanged != null)
                TextChanged(this, new EventArgs());
        }
        
        /// <summary>
        /// Raises OnSearch just as a button click does, so code can run a search without a click.
        /// </summary>
        public void PerformClick()
        {          
            if (OnSearch != null)
                OnSearch(this, new EventArgs());
        }

        /// <summary>
        /// 文本发生变化
        /// </summary>
        [Description("文本变化时激发")]
        public event System.EventHandler OnTextChanged;
        

        /// <summary>
        /// 文本发生变化,兼容其它组件
        /// </summary>
        [Description("文本变化时激发")]
        public new event System.EventHandler TextChanged;


        /// <summary>
        /// 双击时激发
        /// </summary>
        [Description("双击时激发")]
        public new event System.EventHandler DoubleClick;


        

        private void BtnSearch_Click(object sender, EventArgs e)
        {
            if (OnSearch != null)
                OnSearch(this, new EventArgs());
        }

        private void TxtSearch_KeyDown(object sender, KeyEventArgs e)
        {            
            // Return runs the same path as a click on the search button.
            if (e.KeyCode==Keys.Return)
            {              
                btnSearch.PerformClick();
            }
            // Every key, including Return, is then passed to this control's own KeyDown handlers.
            OnKeyDown(e);
        }


        private void RySearch_Resize(object sender, EventArgs e)
        {
            ResizeSize();
        }

        private void RySearch_Paint(object sender, PaintEventArgs e)
        {
            // The rectangle is inset to Width - 1 and Height - 1 so the right and bottom edges
            // fall inside the client area.
            using (Pen pen = new Pen(SkinHelp.DefalutBorderColor))
                e.Graphics.DrawRectangle(pen, 
                    new Rectangle(0, 0, Width - 1, Height - 1));
        }


        /// <summary>
        /// The inner box's double click is raised as this control's DoubleClick, which hides the
        /// inherited event.
        /// </summary>
        private void TxtSearch_DoubleClick(object sender, EventArgs e)
        {
            if(this.DoubleClick!=null)
                this.DoubleClick(this,new EventArgs());
        }


        /// <summary>
        /// Keeps the inner box's input method mode the same as the outer control's.
        /// </summary>
        private void RySearch_ImeModeChanged(object sender, EventArgs e)
        {                 
            this.txtSearch.ImeMode = this.ImeMode;            
        }

        private void RySearch_Enter(object sender, EventArgs e)
        {
            this.txtSearch.Focus();
        }

        /// <summary>
        /// Does the same as the Enter handler, so a click on a box that already has focus also
        /// restores the normal text style.
        /// </summary>
        private void TxtSearch_Click(object sender, EventArgs e)
        {
            
            HaveTextShow();
            if (this.Text == "")
            {
                this.txtSearch.Text = "";
            }           
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        /// <summary>
        /// When set, this blocks the forwarding of text changes, mouse-down and mouse-click events
        /// from the inner box.
        /// </summary>
        bool isProcUse = false;

        /// <summary>
        /// The mouse events of the inner box are raised again as events of the outer control.
        /// </summary>
        private void TxtSearch_MouseDown(object sender, MouseEventArgs e)
        {    
            if (isProcUse)
                return;            
            base.OnMouseDown(e);
        }

        private void TxtSearch_MouseClick(object sender, MouseEventArgs e)
        {            
            if (isProcUse)
                return;
            base.OnMouseClick(e);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(rySearch));
            this.txtSearch = new TextBoxEx();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSearch = new ButtonEx();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSearch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(239)))), ((int)(((byte)(244)))));
            this.txtSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSearch.EmptyText = "";
            this.txtSearch.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtSearch.ForeColor = System.Drawing.Color.Silver;
            this.txtSearch.Location = new System.Drawing.Point(0, 4);
            this.txtSearch.MaxUndoRedoSteps = 50;
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.OnlyNumeric = false;
            this.txtSearch.Size = new System.Drawing.Size(240, 16);
            this.txtSearch.TabIndex = 3;
            this.txtSearch.TabStop = false;
            this.txtSearch.Click += new System.EventHandler(this.TxtSearch_Click);
            this.txtSearch.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TxtSearch_MouseClick);
            this.txtSearch.TextChanged += new System.EventHandler(this.TxtSearch_TextChanged);
            this.txtSearch.DoubleClick += new System.EventHandler(this.TxtSearch_DoubleClick);
            this.txtSearch.Enter += new System.EventHandler(this.TxtSearch_Enter);
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtSearch_KeyDown);
            this.txtSearch.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TxtSearch_MouseDown);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSearch);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(245, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(37, 30);
            this.panel1.TabIndex = 5;
            // 
            // btnSearch
            // 
            this.btnSearch.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(76)))), ((int)(((byte)(95)))));
            this.btnSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
            this.btnSearch.ImageHeight = 14;
            this.btnSearch.ImageWidth = 14;
            this.btnSearch.Location = new System.Drawing.Point(0, 0);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Radius = 12;
            this.btnSearch.RoundStyle = RoundStyle.Right;
            this.btnSearch.Size = new System.Drawing.Size(37, 30);
            this.btnSearch.SpliteButtonWidth = 0;
            this.btnSearch.TabIndex = 4;
            this.btnSearch.TabStop = false;
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.BtnSearch_Click);
            // 
            // rySearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(239)))), ((int)(((byte)(244)))));
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtSearch);
            this.Name = "rySearch";
            this.Size = new System.Drawing.Size(282, 30);
            this.Load += new System.EventHandler(this.RySearch_Load);
            this.FontChanged += new System.EventHandler(this.RySearch_FontChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.RySearch_Paint);
            this.Enter += new System.EventHandler(this.RySearch_Enter);
            this.Resize += new System.EventHandler(this.RySearch_Resize);
            this.ImeModeChanged += new System.EventHandler(this.RySearch_ImeModeChanged);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
