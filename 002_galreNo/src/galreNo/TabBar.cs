/*
 * A tab strip drawn as a row of labels, with an underline picture (PicTabSelect) under the
 * selected one. TabList is split on '|' into labels by ReDraw. ReDraw also runs when the selected
 * colour, the fore colour or the size changes. Used alone, the bar tracks its own SelectedIndex
 * and raises SelectedIndexChanged. Linked to a TabControlEx, it hides that control's own tab
 * headers and places the control directly below itself. Selection then goes through the
 * TabControlEx, and the bar redraws and raises its event from that control's SelectedIndexChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using quadaDex;

namespace galreNo
{
    /// <summary>
    /// 选项卡控件
    /// </summary>
    [System.ComponentModel.Description("多标签控件")]
    [System.ComponentModel.DefaultEvent("SelectedIndexChanged")]
    public class TabBar : UserControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The underline marker. It is moved to the bottom edge of the selected label and stretched
        /// to that label's width.
        /// </summary>
        private System.Windows.Forms.PictureBox PicTabSelect;

        public TabBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 改变选项时触发
        /// </summary>
        [System.ComponentModel.Description("选项发生变化时")]
        public event System.EventHandler SelectedIndexChanged;


        /// <summary>
        /// The selected label index. It may hold a value that no label has, in which case no label
        /// is highlighted.
        /// </summary>
        private int _SelectedIndex;

        /// <summary>
        /// 当前选中索引
        /// </summary>
        public int SelectedIndex
        {
            get { return _SelectedIndex; }
            set
            {
                // Nothing happens when the value is unchanged, so setting the current index raises
                // no event.
                if (_SelectedIndex != value)
                {
                    _SelectedIndex = value;
                    // When linked, only the TabControlEx is updated. The label colours and the
                    // event come back through TabControlEx_SelectedIndexChanged.
                    if (TabControlEx != null)
                    {
                        // An index at or beyond TabCount is stored but not passed on, so the pages
                        // keep their current selection.
                        if (TabControlEx.TabCount > value)
                        {
                            TabControlEx.SelectedIndex = value;
                        }
                    }
                    else
                    {
                        for (int I = 0; I < list_ctl.Count; I++)
                        {
                            Label tl = list_ctl[I];
                            if (I == value)
                            {
                                tl.ForeColor = Selected_Color;
                                PicTabSelect.Left = tl.Left;
                                // Aligns the marker with the bar's bottom edge. With the default
                                // sizes, 28 - 4 = 24.
                                PicTabSelect.Top = Height - PicTabSelect.Height;
                                PicTabSelect.BringToFront();
                                PicTabSelect.Width = tl.Width;
                            }
                            else
                            {
                                tl.ForeColor = ForeColor;
                            }
                        }
                        // In standalone mode the event is raised here, after the labels have been
                        // recoloured.
                        if (this.SelectedIndexChanged != null)
                            this.SelectedIndexChanged(this, new EventArgs());
                    }
                }
            }
        }



        /// <summary>
        /// A '|'-separated list of tab captions. "Home|Settings" gives two tabs.
        /// </summary>
        private string _tab_list = "";

        /// <summary>
        /// 选项卡选项字符
        /// </summary>
        public string TabList
        {
            get { return _tab_list; }
            set { _tab_list = value; ReDraw(); }
        }

        private Color _Selected_Color = Color.RoyalBlue;
        ///<summary>
        /// 被选中颜色
        /// </summary>
        
        public Color Selected_Color
        {
            get { return _Selected_Color; }
            set { _Selected_Color = value; ReDraw(); }
        }

        private Color _TabControl_Color = Color.FromArgb(233, 233, 233);

        /// <summary>
        /// 控制选项卡的背景颜色
        /// </summary>
        public Color TabControl_Color
        {
            get { return _TabControl_Color; }
            set
            {
                _TabControl_Color = value;
                // The colour is pushed to the tab background and to each existing page. Pages
                // added later are not coloured here.
                if (this.TabControlEx != null)
                {
                    this.TabControlEx.TabBackColor = TabControl_Color;
                    for (int I = 0; I < TabControlEx.TabCount; I++)
                    {

                        TabControlEx.TabPages[I].BackColor = TabControl_Color;
                    }
                }
            }
        }

        /// <summary>
        /// The labels in caption order. The position in this list is the tab index used for
        /// selection.
        /// </summary>
        private List<Label> list_ctl = new List<Label>();
        private TabControlEx tabControlEx;

        /// <summary>
        /// 与多页控件关联
        /// </summary>
        public TabControlEx TabControlEx
        {
            get { return tabControlEx; }
            set
            {
                // Assigning the same control again does nothing. Otherwise the old control is
                // unhooked before the new one is hooked, so events are not handled twice.
                if (tabControlEx != value)
                {
                    if (tabControlEx != null)
                        tabControlEx.SelectedIndexChanged -= TabControlEx_SelectedIndexChanged;
                    // The old control's back-reference is cleared only while it still points at
                    // this bar.
                    if (tabControlEx != null && tabControlEx.TabBar == this)
                        tabControlEx.InternalTabBar = null;
                    tabControlEx = value;
                    if (value != null)
                    {

                        value.InternalTabBar = this;
                        value.SelectedIndexChanged += new EventHandler(TabControlEx_SelectedIndexChanged);
                        value.BringToFront();
                        value.TabBackground = null;
                        // A 0×1 item size collapses the control's own headers, so this bar's
                        // labels act as its tabs.
                        value.ItemSize = new System.Drawing.Size(0, 1);
                        value.TabBackColor = TabControl_Color;
                        for (int I = 0; I < value.TabCount; I++)
                        {
                            value.TabPages[I].BackColor = TabControl_Color;
                        }

                        // Places the linked control directly under the bar, using the bar's
                        // position at the time it is linked.
                        value.Location = new Point(Left, (Top + Height));
                    }

                }
            }
        }

        /// <summary>
        /// Mirrors the linked control's selection. It highlights the matching label, syncs
        /// _SelectedIndex without going through the setter, and raises this bar's event.
        /// </summary>
        private void TabControlEx_SelectedIndexChanged(object o, EventArgs e)
        {
            TabControlEx tcc = (TabControlEx)o;
            for (int I = 0; I < list_ctl.Count; I++)
            {
                Label tl = list_ctl[I];
                if (I == tcc.SelectedIndex)
                {
                    tl.ForeColor = Selected_Color;
                    PicTabSelect.Left = tl.Left;
                    PicTabSelect.Top = Height - PicTabSelect.Height;
                    PicTabSelect.BringToFront();
                    PicTabSelect.Width = tl.Width;
                }
                else
                {
                    tl.ForeColor = ForeColor;
                }
            }
            _SelectedIndex = tcc.SelectedIndex;
            if (this.SelectedIndexChanged != null)
                this.SelectedIndexChanged(this, new EventArgs());
        }
      

        /// <summary>
        /// Rebuilds every label from TabList. Old labels are removed and disposed, and new ones are
        /// laid out left to right, each sized to its measured text.
        /// </summary>
        private void ReDraw()
        {
            //移除所有的Lable
            for (int I = this.Controls.Count - 1; I > 0; I--)
            {
                Label lb = this.Controls[I] as Label;
                if (lb != null)
                {
                    this.Controls.Remove(lb);
                    lb.Dispose();
                }
            }
            list_ctl.Clear();

            // Split always returns at least one element, so an empty TabList still produces one
            // blank label.
            String[] list = _tab_list.Split('|');


          
            int TopX = 0;

            // A Graphics object for the control is used only to measure caption widths, and it is
            // disposed at the end.
            Graphics ds = this.CreateGraphics();

            
           



            for (int I = 0; I < list.Length; I++)
            {
                Label _lbl = new Label();
                _lbl.Parent=this;
                _lbl.Text = list[I];
                _lbl.AutoSize = false;
                // Each label takes the full bar height, and its text is centred vertically and
                // horizontally.
                _lbl.Height = this.Height;
                System.Drawing.SizeF ssize = ds.MeasureString(list[I], _lbl.Font);
                // Width is the measured text width plus 8 px of padding. TopX adds up these
                // widths, so a 40 px and a 60 px caption start at 0 and 48.
                _lbl.Width = (int)ssize.Width + 8;
                _lbl.Left = TopX;
                TopX += _lbl.Width;
                _lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                _lbl.Visible = true;
                _lbl.ForeColor = ForeColor;
                // The index is kept in Tag, and the click handler reads it back to choose the page
                // in the TabControlEx.
                _lbl.Tag = I;
                list_ctl.Add(_lbl);
                // After every rebuild, the tab at SelectedIndex is drawn as selected.
                if (I == _SelectedIndex)
                {

                    _lbl.ForeColor = Selected_Color;
                    PicTabSelect.Left = _lbl.Left;
                    PicTabSelect.Top = Height - PicTabSelect.Height;
                    PicTabSelect.BringToFront();
                    PicTabSelect.Width = _lbl.Width;
                    

                }

                // The handler captures this label. Each rebuild creates new labels, so handlers on
                // the old, disposed labels are not reused.
                _lbl.Click +=
                    (o, e) =>
                    {
                        int _J = _lbl.Tag.ToInt();
                        Label tl = (Label)o;
                        // Standalone: the clicked label is found by reference, highlighted, stored
                        // as selected, and the event is raised. All other labels are reset to
                        // ForeColor.
                        if (this.TabControlEx == null)
                        {
                            for (int J = 0; J < list_ctl.Count; J++)
                            {
                                if (list_ctl[J] == tl)
                                {
                                    tl.ForeColor = Selected_Color;
                                    PicTabSelect.Left = tl.Left;
                                    PicTabSelect.Top = Height - PicTabSelect.Height;
                                    PicTabSelect.BringToFront();
                                    PicTabSelect.Width = tl.Width;
                                    _SelectedIndex = J;
                                    if (this.SelectedIndexChanged != null)
                                        this.SelectedIndexChanged(this, new EventArgs());
                                }
                                else
                                {
                                    list_ctl[J].ForeColor = ForeColor;
                                }
                            }
                        }
                        else
                        {
                            // Linked: only the TabControlEx selection is changed, and only for an
                            // index inside its page range. The highlight follows from its
                            // SelectedIndexChanged.
                            if (_J.IsInRange(0, TabControlEx.TabCount))
                                this.TabControlEx.SelectedIndex = _J;
                        }
                    };

            }           
            ds.Dispose();
        }




        /// <summary>
        /// Labels copy ForeColor when they are created, so a colour change needs a full rebuild.
        /// </summary>
        private void TabBar_ForeColorChanged(object sender, EventArgs e)
        {
            ReDraw();
        }

        /// <summary>
        /// Label heights and the marker position depend on the bar height, so resizing rebuilds the
        /// labels.
        /// </summary>
        private void TabBar_SizeChanged(object sender, EventArgs e)
        {
            ReDraw();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabBar));
            this.PicTabSelect = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.PicTabSelect)).BeginInit();
            this.SuspendLayout();
            // 
            // PicTabSelect
            // 
            this.PicTabSelect.Image = ((System.Drawing.Image)(resources.GetObject("PicTabSelect.Image")));
            this.PicTabSelect.Location = new System.Drawing.Point(0, 24);
            this.PicTabSelect.Name = "PicTabSelect";
            this.PicTabSelect.Size = new System.Drawing.Size(50, 4);
            this.PicTabSelect.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicTabSelect.TabIndex = 47;
            this.PicTabSelect.TabStop = false;
            // 
            // TabBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PicTabSelect);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Name = "TabBar";
            this.Size = new System.Drawing.Size(472, 28);
            this.ForeColorChanged += new System.EventHandler(this.TabBar_ForeColorChanged);
            this.SizeChanged += new System.EventHandler(this.TabBar_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.PicTabSelect)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
