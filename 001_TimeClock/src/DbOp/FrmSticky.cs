/*
 * A desktop note window backed by one row of the Sticky table, which writes its text, colour and
 * position back to that row on every text change and, once the row exists, on every move.
 * LoadSticky reads row Id and restores text, colour and location from the XML kept in the Setting
 * column. SaveSticky either inserts the row (while IsAdd is true) or updates it by Id.
 * LoadSticky's own assignments raise TextChanged and LocationChanged, which call SaveSticky, so
 * ProcUse set to true stops a load from writing back. The form is in Obvitec_Info.StickyList from
 * Load until FormClosed.
 */
using quadaDex;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using talveVik;
namespace TimeClock.DbOp
{
    /// <summary>
    /// 桌面便签(Sticky表的一行),内容改动即保存
    /// </summary>
    public class FrmSticky : Form
    {
        private galreNo.TextBoxEx2 TxtContent;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 新便签,第一次保存时插入
        /// </summary>
        public bool IsAdd { get; set; } = false;
        /// <summary>
        /// 便签id,新便签为-1
        /// </summary>
        public int Id { get; set; } = -1;
        /// <summary>
        /// 为true时(加载、显示中)不保存
        /// </summary>
        public bool ProcUse { get; set; } = false;
        /// <summary>
        /// Same colour the designer gives the form and text box, so the property and the visible
        /// colour agree before any load.
        /// </summary>
        private Color _StickyBackColor = Color.FromArgb(255, 255, 192);
        /// <summary>
        /// 便签颜色
        /// </summary>
        public Color StickyBackColor
        {
            get { return _StickyBackColor; }
            // Colours the form and the text box together; SaveSticky stores this value as an ARGB
            // integer.
            set
            {
                _StickyBackColor = value;
                BackColor = value;
                TxtContent.BackColor = value;
            }
        }
        public FrmSticky()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 读取id为Id的便签:内容、颜色与位置
        /// </summary>
        public void LoadSticky()
        {
            // A new provider per call, released at the end whether or not the connection
            // succeeded.
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            if (db.ConnDb(Obvitec_Db.SQLConnStr) == 1)
            {
                // When no row has this Id, dr is null and the form keeps its current text, colour
                // and location.
                DataRow dr = new DataProvider().GetData(db.ReadData("Sticky", Id));
                if (dr != null)
                {
                    TxtContent.Text = dr["Content"].ToString();
                    Storage setting = new Storage(dr["Setting"].ToString());
                    setting.SelectNodeBySet();
                    // The current colour and position are passed as fallbacks, so a Setting value
                    // lacking an attribute leaves that part unchanged.
                    StickyBackColor = Color.FromArgb(setting.GetAttrValue("BackColor", StickyBackColor.ToArgb()));
                    Location = new Point(setting.GetAttrValue("Left", Left), setting.GetAttrValue("Top", Top));
                }
            }
            db.Free();
        }
        /// <summary>
        /// 保存内容、颜色与位置;新便签第一次保存时插入
        /// </summary>
        private void SaveSticky()
        {
            if (ProcUse)
            {
                return;
            }
            // The Setting XML is rebuilt from scratch on each save rather than edited, so only
            // these three attributes are written.
            Storage setting = new Storage();
            setting.SelectNodeBySet();
            setting.SetAttrValue("BackColor", StickyBackColor.ToArgb());
            setting.SetAttrValue("Left", Left);
            setting.SetAttrValue("Top", Top);
            RyQuickSQL sql = new RyQuickSQL("Sticky");
            // The title is the first line, trimmed: "Buy milk\r\nand eggs" splits at '\n' into
            // "Buy milk\r", and Trim turns it into "Buy milk".
            sql.AddField("Title", TxtContent.Text.Split('\n')[0].Trim());
            sql.AddField("Content", TxtContent.Text);
            sql.AddField("Setting", setting.XMLText);
            sql.AddField("editTime", DateTime.Now);
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            if (db.ConnDb(Obvitec_Db.SQLConnStr) == 1)
            {
                // DeskShow and addTime are written only on insert; later updates leave them as
                // they are.
                if (IsAdd)
                {
                    sql.AddField("DeskShow", 1);
                    sql.AddField("addTime", DateTime.Now);
                    db.ExecuteNonQuery(sql.GetInsertSQL(), sql);
                    // The new row's Id is taken as the largest id in Sticky. Clearing IsAdd makes
                    // every later save an update and lets moves save.
                    Id = db.ReadData("select max(id) from Sticky").Tables[0].Rows[0][0].ToInt();
                    IsAdd = false;
                }
                else
                {
                    sql.AddParameter("@id", Id);
                    db.ExecuteNonQuery(sql.GetUpdateSQL() + " where id=@id", sql);
                }
            }
            db.Free();
        }
        private void TxtContent_TextChanged(object sender, EventArgs e)
        {
            // Runs on every keystroke, so for a new note the first character typed inserts the
            // row.
            SaveSticky();
        }
        private void FrmSticky_LocationChanged(object sender, EventArgs e)
        {
            // Moving a note that was never saved does not create it.
            if (!IsAdd)
            {
                SaveSticky();
            }
        }
        private void FrmSticky_Load(object sender, EventArgs e)
        {
            // Lets other code reach every open note; FormClosed removes it again.
            Obvitec_Info.StickyList.Add(this);
        }
        private void FrmSticky_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closed by the user, the note leaves the desktop; on program exit it stays for the next start.
            if (e.CloseReason == CloseReason.UserClosing && !IsAdd)
            {
                // Only DeskShow is cleared; the row and its content stay in the table.
                IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
                if (db.ConnDb(Obvitec_Db.SQLConnStr) == 1)
                {
                    RyQuickSQL sql = new RyQuickSQL("Sticky");
                    sql.AddField("DeskShow", 0);
                    sql.AddParameter("@id", Id);
                    db.ExecuteNonQuery(sql.GetUpdateSQL() + " where id=@id", sql);
                }
                db.Free();
            }
        }
        private void FrmSticky_FormClosed(object sender, FormClosedEventArgs e)
        {
            Obvitec_Info.StickyList.Remove(this);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            TxtContent = new galreNo.TextBoxEx2();
            SuspendLayout();
            // 
            // TxtContent
            // 
            TxtContent.BackColor = Color.FromArgb(255, 255, 192);
            TxtContent.Dock = DockStyle.Fill;
            TxtContent.EmptyText = "在此输入便签内容";
            TxtContent.Font = new Font("宋体", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            TxtContent.Multiline = true;
            TxtContent.Name = "TxtContent";
            TxtContent.TabIndex = 0;
            TxtContent.ToolTip = "";
            TxtContent.TextChanged += new EventHandler(TxtContent_TextChanged);
            // 
            // FrmSticky
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(255, 255, 192);
            ClientSize = new Size(220, 200);
            Controls.Add(TxtContent);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "FrmSticky";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "便签";
            FormClosed += new FormClosedEventHandler(FrmSticky_FormClosed);
            FormClosing += new FormClosingEventHandler(FrmSticky_FormClosing);
            Load += new EventHandler(FrmSticky_Load);
            LocationChanged += new EventHandler(FrmSticky_LocationChanged);
            ResumeLayout(false);
        }
    }
}
