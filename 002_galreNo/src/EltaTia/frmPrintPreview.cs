/*
 * Shows a modal preview of a SmartPrint document with page navigation and a print button. On load
 * it binds the shared PrintDocument to the preview control and dialogs and listens for EndPrint.
 * After each preview render it takes the page count from the SmartPrint instance's final page
 * index. Printing from the dialog turns preview mode off and turns the chosen page range into
 * SmartPrint's zero-based curPageIndex and MaxPage before printing the same document.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EltaTia
{
    /// <summary>
    /// 打印预览界面
    /// </summary>
    public class frmPrintPreview : Form
    {
        private System.ComponentModel.Container components = null;
        private ToolStrip toolStrip1;
        private ToolStripButton BtnPrint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private PrintPreviewControl printPreviewControl1;
        private PrintDialog printDialog1;
        private PageSetupDialog pageSetupDialog1;
        /// <summary>
        /// 打印文档
        /// </summary>
        [Description("打印文档")]
        public System.Drawing.Printing.PrintDocument PrintDoc { get; set; }
        private ToolStripButton BtnSetting;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private ToolStripButton BtnPrev;
        private ToolStripButton BtnNext;
        /// <summary>
        /// Shared instance whose page state is read after previews and set before printing.
        /// </summary>
        public SmartPrint _SmartPrint;
        /// <summary>
        /// 总页数
        /// </summary>
        [Description("总页数")]
        public int TotalPageCount { get; set; }

        public frmPrintPreview()
        {
            InitializeComponent();
        }

        private void frmPrintPreview_Load(object sender, EventArgs e)
        {
            try
            {

                PrintDoc.PrinterSettings.FromPage = 0;
                // Detached again in FormClosed, so repeated previews on the same document do not
                // stack handlers.
                PrintDoc.EndPrint += new System.Drawing.Printing.PrintEventHandler(Print_Doc_EndPrint);
                printPreviewControl1.Document = PrintDoc;
                printDialog1.Document = PrintDoc;
                pageSetupDialog1.Document = PrintDoc;
                printPreviewControl1.Zoom = 1;
                Text = "打印预览";
            }
            catch
            {
                MessageBox.Show("没有安装打印机。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        public void Print_Doc_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            //打印所选页时不改总页数
            if (!_SmartPrint.IsPreview) return;
            // SmartPrint stops on the last drawn page, so its zero-based index plus one is the
            // total; three pages leave curPageIndex at 2.
            TotalPageCount = _SmartPrint.curPageIndex + 1;
            Text = "打印预览(共" + (_SmartPrint.curPageIndex + 1).ToString() + "页,当前第" + (printPreviewControl1.StartPage + 1).ToString() + "页)";

        }
        private void BtnPrint_Click(object sender, EventArgs e)
        {

            printPreviewControl1.Document.PrinterSettings.FromPage = 0;
            printDialog1.AllowSomePages = true;

            if (printDialog1.ShowDialog() == DialogResult.OK)
            {
                _SmartPrint.IsPreview = false;
                if (printDialog1.PrinterSettings.PrintRange == System.Drawing.Printing.PrintRange.SomePages)
                {
                    // The dialog's pages are 1-based; From 2 To 3 gives curPageIndex 1 and MaxPage
                    // 2, so SmartPrint draws indexes 1 and 2 and stops.
                    _SmartPrint.curPageIndex = printDialog1.PrinterSettings.FromPage - 1;
                    _SmartPrint.MaxPage = printDialog1.PrinterSettings.ToPage - 1;
                }
                else
                {
                    _SmartPrint.curPageIndex = 0;
                    _SmartPrint.MaxPage = -1;
                }
                //预览控件(Mono)不还原文档的PrintController,打印前换回标准打印
                printPreviewControl1.Document.PrintController = new System.Drawing.Printing.StandardPrintController();
                printPreviewControl1.Document.Print();
            }
        }

        private void BtnSetting_Click(object sender, EventArgs e)
        {
            // Forces landscape and re-renders the preview; the button is hidden in
            // InitializeComponent.
            printPreviewControl1.Document.DefaultPageSettings.Landscape = true;
            printPreviewControl1.InvalidatePreview();
        }

        private void BtnPrev_Click(object sender, EventArgs e)
        {
            // StartPage is kept between 0 and TotalPageCount - 1, and the title shows it 1-based.
            if (printPreviewControl1.StartPage > 0)
            {
                printPreviewControl1.StartPage -= 1;
            }
            Text = "打印预览(共" + TotalPageCount.ToString() + "页,当前第" + (printPreviewControl1.StartPage + 1).ToString() + "页)";
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            if (printPreviewControl1.StartPage < TotalPageCount - 1)
            {
                printPreviewControl1.StartPage += 1;
            }
            Text = "打印预览(共" + TotalPageCount.ToString() + "页,当前第" + (printPreviewControl1.StartPage + 1).ToString() + "页)";
        }

        private void frmPrintPreview_FormClosed(object sender, FormClosedEventArgs e)
        {
            PrintDoc.EndPrint -= new System.Drawing.Printing.PrintEventHandler(Print_Doc_EndPrint);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the blue label explains the blue brush SmartPrint uses for NoPrint
        /// items in preview.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPrintPreview));
            toolStrip1 = new ToolStrip();
            BtnPrint = new ToolStripButton();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            BtnSetting = new ToolStripButton();
            BtnPrev = new ToolStripButton();
            BtnNext = new ToolStripButton();
            toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            printPreviewControl1 = new PrintPreviewControl();
            printDialog1 = new PrintDialog();
            pageSetupDialog1 = new PageSetupDialog();
            toolStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // toolStrip1
            // 
            toolStrip1.Items.AddRange(new ToolStripItem[] { BtnPrint, toolStripSeparator1, BtnSetting, BtnPrev, BtnNext, toolStripLabel1 });
            toolStrip1.Location = new System.Drawing.Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new System.Drawing.Size(856, 25);
            toolStrip1.TabIndex = 3;
            toolStrip1.Text = "toolStrip1";
            // 
            // BtnPrint
            // 
            BtnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            BtnPrint.Image = (System.Drawing.Image)resources.GetObject("BtnPrint.Image");
            BtnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            BtnPrint.Name = "BtnPrint";
            BtnPrint.Size = new System.Drawing.Size(23, 22);
            BtnPrint.Text = "打印";
            BtnPrint.ToolTipText = "打印";
            BtnPrint.Click += new System.EventHandler(BtnPrint_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // BtnSetting
            // 
            BtnSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            BtnSetting.Image = (System.Drawing.Image)resources.GetObject("BtnSetting.Image");
            BtnSetting.ImageTransparentColor = System.Drawing.Color.Magenta;
            BtnSetting.Name = "BtnSetting";
            BtnSetting.Size = new System.Drawing.Size(23, 22);
            BtnSetting.Text = "打印设置";
            BtnSetting.ToolTipText = "打印设置";
            BtnSetting.Visible = false;
            BtnSetting.Click += new EventHandler(BtnSetting_Click);
            // 
            // BtnPrev
            // 
            BtnPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            BtnPrev.Image = (System.Drawing.Image)resources.GetObject("BtnPrev.Image");
            BtnPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            BtnPrev.Name = "BtnPrev";
            BtnPrev.Size = new System.Drawing.Size(23, 22);
            BtnPrev.Text = "上一页";
            BtnPrev.Click += new EventHandler(BtnPrev_Click);
            // 
            // BtnNext
            // 
            BtnNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            BtnNext.Image = (System.Drawing.Image)resources.GetObject("BtnNext.Image");
            BtnNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            BtnNext.Name = "BtnNext";
            BtnNext.Size = new System.Drawing.Size(23, 22);
            BtnNext.Text = "下一页";
            BtnNext.Click += new EventHandler(BtnNext_Click);
            // 
            // toolStripLabel1
            // 
            toolStripLabel1.ForeColor = System.Drawing.Color.Blue;
            toolStripLabel1.Name = "toolStripLabel1";
            toolStripLabel1.Size = new System.Drawing.Size(167, 22);
            toolStripLabel1.Text = "注意:蓝色表示只在预览中显示";
            // 
            // printPreviewControl1
            // 
            printPreviewControl1.AutoZoom = false;
            printPreviewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            printPreviewControl1.Location = new System.Drawing.Point(0, 25);
            printPreviewControl1.Name = "printPreviewControl1";
            printPreviewControl1.Size = new System.Drawing.Size(856, 483);
            printPreviewControl1.TabIndex = 4;
            printPreviewControl1.Zoom = 1D;
            // 
            // printDialog1
            // 
            printDialog1.AllowSelection = true;
            printDialog1.AllowSomePages = true;
            printDialog1.ShowHelp = true;
            printDialog1.UseEXDialog = true;
            // 
            // frmPrintPreview
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(856, 508);
            Controls.Add(printPreviewControl1);
            Controls.Add(toolStrip1);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "frmPrintPreview";
            StartPosition = FormStartPosition.CenterParent;
            Text = "预览";
            FormClosed += new FormClosedEventHandler(frmPrintPreview_FormClosed);
            Load += new EventHandler(frmPrintPreview_Load);
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
