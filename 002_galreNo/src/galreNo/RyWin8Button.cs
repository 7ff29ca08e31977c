/*
 * A flat button whose colours come from SkinHelp. The constructor applies the skin's back, border,
 * mouse-over and text colours and removes the border width. ButtonColor and ButtonMouseOverColor
 * ignore the value assigned to them whenever the global skin or this button's UseGlobalSkin is on.
 * Id is a free string carried beside the text, set together with it by SetValue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace galreNo
{
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    [System.ComponentModel.Description("Win8风格的按钮控件")]
    public  class RyWin8Button:Button
    {
        /// <summary>
        /// The backing field for Id, also written directly by SetValue.
        /// </summary>
        private String _id;
        /// <summary>
        /// 使用全局皮肤
        /// </summary>
        public bool UseGlobalSkin { get; set; }

        /// <summary>
        /// The colours are read from SkinHelp once, here. Later changes in SkinHelp reach the
        /// button only when a colour property is set again while a skin flag is on.
        /// </summary>
        public RyWin8Button()
        {
            this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FlatAppearance.BorderColor = SkinHelp.ButtonColor;
            FlatAppearance.BorderColor = SkinHelp.ButtonColor;
            FlatAppearance.MouseOverBackColor = SkinHelp.ButtonMouseOverColor;
            BackColor = SkinHelp.ButtonColor;
            ForeColor = SkinHelp.ButtonForeColor;          
            FlatAppearance.BorderSize = 0;
        }

        /// <summary>
        /// 按钮的背景颜色
        /// </summary>
        public System.Drawing.Color ButtonColor
        {
            get { return this.BackColor; }
            set
            {
                // When either skin flag is set, the assigned value is discarded and the skin
                // colour is applied again.
                if (SkinHelp.UseGlobalSkin || UseGlobalSkin)
                {
                    BackColor = SkinHelp.ButtonColor;
                    FlatAppearance.BorderColor = SkinHelp.ButtonColor;                    
                    return;
                }
                // The border is kept the same colour as the fill, so the button reads as one
                // block.
                BackColor = value;
                FlatAppearance.BorderColor = value;               
            }
        }

        /// <summary>
        /// 鼠标经过时颜色
        /// </summary>
        public System.Drawing.Color ButtonMouseOverColor
        {
            get { return this.FlatAppearance.MouseOverBackColor; }
            set {                
                if (SkinHelp.UseGlobalSkin || UseGlobalSkin)
                {
                    FlatAppearance.MouseOverBackColor = SkinHelp.ButtonMouseOverColor;
                    return;
                }
                FlatAppearance.MouseOverBackColor = value;
            }
        }

        public String Id
        {
            get {
                return _id;
            }
            set {
                _id = value;
            }
        }

        /// <summary>
        /// 设置主文本与ID
        /// </summary>
        /// <param name="id"></param>
        /// <param name="text"></param>
        public void SetValue(string id,string text)
        {
            this.Text = text;
            _id = id;
        }

        /// <summary>
        /// Returning false stops the dotted focus rectangle from being drawn.
        /// </summary>
        protected  override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }
    }
}
