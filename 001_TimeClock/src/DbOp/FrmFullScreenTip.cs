/*
 * Full-screen topmost reminder sized to the primary screen. Callers fill its public labels, may
 * set gif_path to show an image, start a sound with PlaySound, and list dated entries with
 * AddCustomShow. GetMeaning turns each entry into its age, anniversary or countdown on the
 * reminder day. The one SoundPlay instance is shared between the play thread and the form, and
 * closing the form stops it.
 */
using quadaDex;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
namespace TimeClock.DbOp
{
    /// <summary>
    /// 全屏显示的提醒
    /// </summary>
    public class FrmFullScreenTip : Form
    {
        public Label LblRunTimeStr;
        public Label LblState;
        public galreNo.TextBoxEx2 TxtTitle;
        private galreNo.PanelEx panelEx1;
        private Panel panel1;
        public galreNo.LabelTx labelTx1;
        private galreNo.LabelTx LblCustomShow;
        private PictureBox pictureBox1;
        private galreNo.ButtonEx BtnOK;
        private System.ComponentModel.IContainer components = null;
        public int Id { get; set; } = 0;
        public int isTemp { get; set; } = 0;
        public string RunTimeStr { get; set; } = "";
        TimeClock.API.SoundPlay sound { get; set; } = new API.SoundPlay();
        private string _gif_path = "";
        /// <summary>
        /// 显示的图片(gif动画)路径
        /// </summary>
        public string gif_path
        {
            get { return _gif_path; }
            set
            {
                _gif_path = value;
                // A missing file leaves the picture hidden, but the path is still stored.
                if (File.Exists(value))
                {
                    // Read through the managed file API, which resolves the program's \ paths under Mono too.
                    pictureBox1.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(value)));
                    pictureBox1.Visible = true;
                }
            }
        }
        public FrmFullScreenTip()
        {
            InitializeComponent();
            Bounds = Screen.PrimaryScreen.Bounds;
            // MusicVolume runs 0..100 and is scaled to 0..1, e.g. 60 becomes 0.6.
            sound.Volume = Obvitec_Info.MusicVolume / 100f;
        }
        /// <summary>
        /// 播放声音
        /// </summary>
        public void PlaySound(string path)
        {
            string file_path = RyFiles.GetRealPath(path);
            // A name with no backslash is taken from the program's animation\sound folder, e.g.
            // ding.wav becomes SysDbFolder\animation\sound\ding.wav.
            if (file_path.IndexOf("\\") == -1)
            {
                file_path = Obvitec_Info.SysDbFolder + "\\animation\\sound\\" + file_path;
            }
            // Play blocks until the sound ends or Stop is called, so it runs on its own thread to
            // keep the form responsive.
            System.Threading.Thread t2 = new System.Threading.Thread(() =>
            {
                sound.Play(file_path);
            });
            t2.Start();
        }
        /// <summary>
        /// 显示提醒的自定义日期(生日、纪念日、倒计时)在提醒时间的含义。
        /// customShow是Storage的XML:根下每个item节点是一项,如
        /// &lt;root&gt;&lt;item Name="妈妈" IsLunar="1" Type="0" Year="1960" Month="8" Day="15" /&gt;&lt;/root&gt;
        /// (Type:0出生日期,1纪念日,2倒计时;IsLunar为1时Year/Month/Day是农历)
        /// </summary>
        public void AddCustomShow(string customShow, DateTime nextTipTime)
        {
            Storage storage = new Storage(customShow);
            string text = "";
            foreach (System.Xml.XmlNode node in storage.GetList())
            {
                storage.SelectNode3(node);
                CustomShowInfo info = new CustomShowInfo()
                {
                    Name = storage.GetAttrValue("Name"),
                    IsLunar = storage.GetAttrValue("IsLunar", false),
                    Type = storage.GetAttrValue("Type", 0),
                    Year = storage.GetAttrValue("Year", 2019),
                    Month = storage.GetAttrValue("Month", 1),
                    Day = storage.GetAttrValue("Day", 1)
                };
                // Each item adds one line: name, type text, date text and its meaning on the tip
                // date.
                text += (text == "" ? "" : "\n") + info.Name + " " + info.TypeStr + ":" + info.DateStr + " " + GetMeaning(info, nextTipTime.Date);
            }
            LblCustomShow.Text = text;
            LblCustomShow.Visible = text != "";
        }
        private static string GetMeaning(CustomShowInfo info, DateTime dt)
        {
            int year = dt.Year, month = dt.Month, day = dt.Day;
            // A lunar entry is compared with the tip date converted to lunar year, month and day.
            if (info.IsLunar)
            {
                ChinaDate.GetLunarFromDay(dt.Year, dt.Month, dt.Day, out year, out month, out day, out bool leap);
            }
            // Whole years since the date, in its own calendar; the year only counts once its day has come.
            int years = year - info.Year - (month * 100 + day < info.Month * 100 + info.Day ? 1 : 0);
            // E.g. born 1960-8-15 with the tip on 2024-8-14: 814 < 815, so years = 2024 - 1960 - 1
            // = 63; a day later it is 64.
            switch (info.Type)
            {
                case 0:
                    return "满" + years + "岁";
                case 1:
                    return years + "周年";
                case 2:
                    // The target is the entry's own date, converted to solar when lunar, and days
                    // count from the tip date. E.g. 10 days ahead gives 还有10天, and 3 days past
                    // gives 已过3天.
                    int y = info.Year, m = info.Month, d = info.Day;
                    if (info.IsLunar)
                    {
                        ChinaDate.GetDayFromLunar(info.Year, info.Month, info.Day, false, out y, out m, out d);
                    }
                    int days = (new DateTime(y, m, d) - dt).Days;
                    return days >= 0 ? "还有" + days + "天" : "已过" + (-days) + "天";
            }
            return "";
        }
        private void BtnOK_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void FrmFullScreenTip_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any way of closing stops playback, and the play thread leaves its loop within about
            // 100 ms.
            sound.Stop();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Controls with Anchor None keep their place relative to the center, so the 1024×768
        /// layout stays centered when Bounds enlarges the form.
        /// </summary>
        private void InitializeComponent()
        {
            LblRunTimeStr = new Label();
            LblState = new Label();
            TxtTitle = new galreNo.TextBoxEx2();
            panelEx1 = new galreNo.PanelEx();
            panel1 = new Panel();
            labelTx1 = new galreNo.LabelTx();
            LblCustomShow = new galreNo.LabelTx();
            pictureBox1 = new PictureBox();
            BtnOK = new galreNo.ButtonEx();
            panelEx1.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // LblRunTimeStr
            // 
            LblRunTimeStr.Anchor = AnchorStyles.None;
            LblRunTimeStr.Font = new Font("宋体", 20F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            LblRunTimeStr.ForeColor = Color.White;
            LblRunTimeStr.Location = new Point(112, 110);
            LblRunTimeStr.Name = "LblRunTimeStr";
            LblRunTimeStr.Size = new Size(800, 50);
            LblRunTimeStr.TabIndex = 0;
            LblRunTimeStr.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LblState
            // 
            LblState.Anchor = AnchorStyles.None;
            LblState.BorderStyle = BorderStyle.FixedSingle;
            LblState.ForeColor = Color.White;
            LblState.Location = new Point(112, 170);
            LblState.Name = "LblState";
            LblState.Size = new Size(120, 30);
            LblState.TabIndex = 1;
            LblState.Text = "正常提醒";
            LblState.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // TxtTitle
            // 
            TxtTitle.Anchor = AnchorStyles.None;
            TxtTitle.BackColor = Color.White;
            TxtTitle.EmptyText = "";
            TxtTitle.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            TxtTitle.Location = new Point(238, 170);
            TxtTitle.MaxLength = 999999999;
            TxtTitle.Multiline = false;
            TxtTitle.Name = "TxtTitle";
            TxtTitle.ReadOnly = true;
            TxtTitle.Size = new Size(674, 30);
            TxtTitle.TabIndex = 2;
            TxtTitle.ToolTip = "";
            // 
            // panelEx1
            // 
            panelEx1.Anchor = AnchorStyles.None;
            panelEx1.BackColor = Color.White;
            panelEx1.BorderColor = Color.FromArgb(213, 216, 223);
            panelEx1.Controls.Add(panel1);
            panelEx1.Controls.Add(pictureBox1);
            panelEx1.Controls.Add(LblCustomShow);
            panelEx1.Location = new Point(112, 208);
            panelEx1.Name = "panelEx1";
            panelEx1.Padding = new Padding(4);
            panelEx1.Size = new Size(800, 420);
            panelEx1.TabIndex = 3;
            // 
            // panel1
            // 
            panel1.AutoScroll = true;
            panel1.Controls.Add(labelTx1);
            panel1.Dock = DockStyle.Fill;
            panel1.Name = "panel1";
            panel1.Size = new Size(792, 412);
            panel1.TabIndex = 0;
            // 
            // labelTx1
            // 
            labelTx1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelTx1.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            labelTx1.LineDistance = 5;
            labelTx1.Location = new Point(4, 4);
            labelTx1.Name = "labelTx1";
            labelTx1.Size = new Size(784, 21);
            labelTx1.TabIndex = 0;
            labelTx1.Text = "暂无..";
            // 
            // pictureBox1
            // 
            pictureBox1.Dock = DockStyle.Right;
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(220, 220);
            pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox1.TabStop = false;
            pictureBox1.Visible = false;
            // 
            // LblCustomShow
            // 
            LblCustomShow.Dock = DockStyle.Bottom;
            LblCustomShow.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            LblCustomShow.ForeColor = Color.FromArgb(0, 102, 204);
            LblCustomShow.LineDistance = 8;
            LblCustomShow.Name = "LblCustomShow";
            LblCustomShow.TabIndex = 1;
            LblCustomShow.Visible = false;
            // 
            // BtnOK
            // 
            BtnOK.Anchor = AnchorStyles.None;
            BtnOK.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            BtnOK.Location = new Point(792, 645);
            BtnOK.Name = "BtnOK";
            BtnOK.Size = new Size(120, 35);
            BtnOK.TabIndex = 4;
            BtnOK.Text = "我知道了";
            BtnOK.Click += new EventHandler(BtnOK_Click);
            // 
            // FrmFullScreenTip
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(32, 48, 64);
            ClientSize = new Size(1024, 768);
            Controls.Add(BtnOK);
            Controls.Add(panelEx1);
            Controls.Add(TxtTitle);
            Controls.Add(LblState);
            Controls.Add(LblRunTimeStr);
            FormBorderStyle = FormBorderStyle.None;
            Name = "FrmFullScreenTip";
            StartPosition = FormStartPosition.Manual;
            Text = "新的提醒";
            TopMost = true;
            FormClosing += new FormClosingEventHandler(FrmFullScreenTip_FormClosing);
            panelEx1.ResumeLayout(false);
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
