/*
 * A WinForms paging bar in which four link labels and a page spinner move a 1-based current page
 * index. Each move first raises OnBeforePageChange, which may cancel it, and then goes through
 * OnPage. OnPage refreshes RecordCount from CountSQL through db whenever the target is page 1,
 * then raises OnPageChange. RecordCount and PageSize together fix the page count, and ChangeState
 * turns that state into the tip text and into which links are enabled. GetSQLText fills the
 * template built by SetPageSQL or its helpers with numbers for the current page. With
 * Multithreading on, the count query and OnPageChange run on a new thread while the control is
 * disabled.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using talveVik;
using quadaDex;
namespace MyPage
{
    /// <summary>
    /// 分页控件
    /// </summary>

    [Description("分页控件"),
    DefaultEvent("OnPageChange")]
    public partial class ctlMyPage : UserControl
    {
        /// <summary>
        /// Template for lblTip; GetTipCaption swaps in the live numbers, so on page 2 of 3 with 120
        /// records and a size of 50 the four placeholders become 2, 3, 120 and 50.
        /// </summary>
        private string m_TipCaption = "{pageindex}/{pagecount} 页,共 {recordcount} 条记录,每页 {pagesize} 条";

        /// <summary>
        /// 页面信息文本
        /// </summary>
        [Description("页面信息文本")]
        public string T_TipCaption
        {
            get
            {
                return this.m_TipCaption;
            }
            set
            {
                this.m_TipCaption = value;
                // ChangePosition both lays out the row again and rewrites lblTip from the new
                // template, so the change shows at once.
                ChangePosition();
            }
        }

        /// <summary>
        /// 首页文本
        /// </summary>
        [Description("首页文本")]
        public string T_FirstCaption
        {
            get
            {
                return LblStartPage.Text;
            }
            set
            {
                this.LblStartPage.Text = value;
                // Under AutoSize a new caption changes this link's width, so ChangePosition moves
                // every control to its right; the other caption setters below do the same.
                ChangePosition();
            }
        }
        /// <summary>
        /// 上一页文本
        /// </summary>
        [Description("上一页文本")]
        public string T_PreCaption
        {
            get
            {
                return LblPre.Text;
            }
            set
            {
                this.LblPre.Text = value;
                ChangePosition();
            }
        }
        /// <summary>
        /// 下一页文本
        /// </summary>
        [Description("下一页文本")]
        public string T_NextCaption
        {
            get
            {
                return LblNext.Text;
            }
            set
            {
                this.LblNext.Text = value;
                ChangePosition();
            }
        }
        /// <summary>
        /// 末页文本
        /// </summary>
        [Description("末页文本")]
        public string T_LastCaption
        {
            get
            {
                return LblLast.Text;
            }
            set
            {
                this.LblLast.Text = value;
                ChangePosition();
            }
        }

        /// <summary>
        /// 跳页文本
        /// </summary>
        [Description("跳页文本")]
        public string T_SkipCaption
        {
            get
            {
                return this.label1.Text;
            }
            set
            {
                this.label1.Text = value;
                ChangePosition();
            }
        }

        /// <summary>
        /// 计算记录总数的SQL语句
        /// </summary>
        public string CountSQL { get; set; } = "";


        /// <summary>
        /// Passed as it stands, together with CountSQL, to db.ReadData whenever the record count is
        /// refreshed; it stays null until set.
        /// </summary>
        private object[] m_Parameters = null;
        /// <summary>
        /// 存储SQL参数
        /// </summary>
        [Description("存储SQL参数")]
        public object[] T_Parameters
        {
            get
            {
                return this.m_Parameters;
            }
            set
            {
                this.m_Parameters = value;
            }
        }


        public ctlMyPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The four links call the public Goto methods, so a click runs the same cancel check and
        /// paging as a call from code.
        /// </summary>
        private void LblStartPage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GotoFirst();
        }

        private void LblLast_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GotoLast();
        }

        private void LblPre_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GotoPrev();
        }

        private void LblNext_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GotoNext();
        }

        /// <summary>
        /// 以多线程的方式翻页
        /// </summary>
        public bool Multithreading { get; set; }
        /// <summary>
        /// 控件是否处于正在分页的状态
        /// </summary>
        public bool OnPaging { get; private set; } = false;


        /// <summary>
        /// Runs whenever NumPage.Value changes, whether the user or the code below changes it; it
        /// raises OnBeforePageChange, clamps a number past the last page, and otherwise loads the
        /// chosen page.
        /// </summary>
        private void NumPage_ValueChanged(object sender, EventArgs e)
        {

            CancelEventArgs myce = new CancelEventArgs(false);
            if (OnBeforePageChange != null)
            {
                OnBeforePageChange(this, myce);
            }
            if (myce.Cancel == true)
            {
                return;
            }

            // Any exception, including one from an OnPageChange handler on the non-threaded path,
            // is raised again on the UI thread once this handler has returned.
            try
            {
                m_CurrPageIndex = Convert.ToInt32(NumPage.Value);
                // A number past the last page is pulled back: with 3 pages and 7 typed, the index
                // becomes 3 and NumPage.Value is set to 3, which raises ValueChanged again, and
                // that second call takes the else branch and loads page 3.
                if (this.m_CurrPageIndex > this.m_PageCount)
                {
                    this.m_CurrPageIndex = this.m_PageCount;
                    // With no pages the index becomes 0 and the spinner goes to its minimum of 1;
                    // a second ValueChanged lands here again without changing the value, so OnPage
                    // is not reached.
                    if (this.m_PageCount == 0)
                    {
                        this.NumPage.Value = 1;
                    }
                    else if (this.m_PageCount > this.NumPage.Maximum)
                    {
                        // NumPage cannot go above its Maximum of 1000000, so a larger page count
                        // leaves the spinner at that ceiling.
                        this.NumPage.Value = this.NumPage.Maximum;
                    }
                    else
                    {
                        this.NumPage.Value = this.m_PageCount;
                    }
                }
                else
                {
                    this.m_CurrPageIndex = Convert.ToInt32(NumPage.Value);
                    this.OnPage();
                }
                // Runs after either branch; on the threaded path it runs before the worker
                // finishes, and the worker's finally block calls ChangeState again.
                this.ChangeState();
            }
            catch (Exception ex)
            { this.BeginInvoke(new Action(System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex).Throw)); }
        }


        /// <summary>
        /// 在翻页
        /// </summary>
        private void OnPage()
        {
            // With Multithreading on, the count query and OnPageChange run on a new thread;
            // otherwise every step runs on the calling thread.
            if (this.Multithreading == true)
            {
                // A request that arrives while another is still running is dropped, not queued.
                // The flag is checked and set here, on the caller's thread, before a thread starts.
                if (this.OnPaging == true)
                    return;
                this.OnPaging = true;
                System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                {
                    try
                    {
                        // Invoke blocks the worker until the UI thread has disabled the control,
                        // so links and the spinner take no input while the page loads.
                        this.Invoke(new Action(() =>
                        {this.Enabled = false; }));
                        // The record count is read again only when the target is page 1, db is set
                        // and CountSQL is not empty; every other page keeps the count from the
                        // last such query.
                        if (this.GetCurrPageIndex() == 1 && this.db != null && this.CountSQL.Length > 0)
                        {
                            // The query runs on the worker thread; only the RecordCount assignment
                            // is marshalled, because its setter updates labels through
                            // ChangeState.
                            int recordCount = DbExtension.GetFirstRowCellValue(db.ReadData(this.CountSQL, this.T_Parameters));
                            this.Invoke(new Action(() =>
                            {
                                this.RecordCount = recordCount;
                            }));
                        }
                        // OnPageChange handlers run on this worker thread, so a handler that
                        // touches controls has to marshal that access itself.
                        if (this.OnPageChange != null) { this.OnPageChange(this, new EventArgs()); }
                    }
                    catch (Exception ex)
                    {
                        // A failed count query or handler is raised again on the UI thread, as on
                        // the single-threaded path.
                        this.BeginInvoke(new Action(System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex).Throw));
                    }
                    finally
                    {
                        // ChangeState and re-enabling run on the UI thread before OnPaging is
                        // cleared, so a new request is still dropped until the links have been
                        // refreshed.
                        this.Invoke(new Action(() =>
                        {
                            this.ChangeState();
                            this.Enabled = true;
                        }));
                        this.OnPaging = false;
                    }
                }));
                th.Start();
            }
            else
            {

                // The same page-1 rule as on the threaded path decides whether the count is
                // refreshed.
                if (this.GetCurrPageIndex() == 1 && this.db != null && this.CountSQL.Length > 0)
                {
                    this.RecordCount = DbExtension.GetFirstRowCellValue(db.ReadData(this.CountSQL, this.T_Parameters));
                }
                // Here OnPageChange runs on the caller's thread, which for link clicks and the
                // spinner is the UI thread.
                if (this.OnPageChange != null) { this.OnPageChange(this, new EventArgs()); }
                this.ChangeState();
            }

        }

        /// <summary>
        /// 数据库连接
        /// </summary>
        public IDbInterface db { get; set; }
        /// <summary>
        /// 到指定页
        /// </summary>
        /// <param name="mPageIndex"></param>
        public void GotoPageIndex(int mPageIndex)
        {

            // Every navigation method raises OnBeforePageChange first; a handler that sets Cancel
            // stops the move before the index changes.
            CancelEventArgs myce = new CancelEventArgs(false);
            if (this.OnBeforePageChange != null)
            {
                this.OnBeforePageChange(this, myce);
            }
            if (myce.Cancel == true)
            {
                return;
            }

            // An index at or past the last page becomes the last page, or 1 when there are no
            // pages, and a smaller index is stored as given: with 3 pages, 5 gives 3 and 2 stays
            // 2.
            if (mPageIndex >= this.m_PageCount)
            {
                this.m_CurrPageIndex = this.m_PageCount;
                if (this.m_PageCount == 0)
                {
                    this.m_CurrPageIndex = 1;
                }
            }
            else
            {
                this.m_CurrPageIndex = mPageIndex;
            }
            // OnPage runs even when the index did not change, so OnPageChange fires again for the
            // same page.
            OnPage();
        }

        /// <summary>
        /// 下一页
        /// </summary>
        public void GotoNext()
        {

            CancelEventArgs myce = new CancelEventArgs(false);
            if (this.OnBeforePageChange != null)
            {
                this.OnBeforePageChange(this, myce);
            }
            if (myce.Cancel == true)
            {
                return;
            }

            // On the last page the index stays where it is, yet OnPage still runs and reloads that
            // page; with no pages the index becomes 0.
            if (this.m_CurrPageIndex >= this.m_PageCount)
            {
                this.m_CurrPageIndex = this.m_PageCount;
            }
            else
            {
                this.m_CurrPageIndex += 1;
            }

            OnPage();
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public void GotoPrev()
        {

            CancelEventArgs myce = new CancelEventArgs(false);
            if (this.OnBeforePageChange != null)
            {
                this.OnBeforePageChange(this, myce);
            }
            if (myce.Cancel == true)
            {
                return;
            }
            // An index of 1 or below becomes 1, so with no pages GotoPrev sets 1, whereas
            // GotoFirst and GotoLast set 0.
            if (this.m_CurrPageIndex <= 1)
            {
                this.m_CurrPageIndex = 1;
            }
            else
            {
                this.m_CurrPageIndex -= 1;
            }
            this.OnPage();
        }

        /// <summary>
        /// 到末页
        /// </summary>
        public void GotoLast()
        {

            CancelEventArgs myce = new CancelEventArgs(false);
            if (this.OnBeforePageChange != null)
            {
                this.OnBeforePageChange(this, myce);
            }
            if (myce.Cancel == true)
            {
                return;
            }

            // With no pages the index is 0; ChangeState then disables all four links.
            if (this.m_PageCount == 0)
            {
                this.m_CurrPageIndex = 0;
            }
            else
            {
                this.m_CurrPageIndex = this.m_PageCount;
            }

            OnPage();
        }

        /// <summary>
        /// 到首页
        /// </summary>
        public void GotoFirst()
        {


            CancelEventArgs myce = new CancelEventArgs(false);
            if (this.OnBeforePageChange != null)
            {
                this.OnBeforePageChange(this, myce);
            }
            if (myce.Cancel == true)
            {
                return;
            }
            

            // The same zero-page rule as GotoLast applies; otherwise the index goes to page 1,
            // which also makes OnPage refresh the record count.
            if (this.m_PageCount == 0)
            {
                this.m_CurrPageIndex = 0;
            }
            else
            {
                this.m_CurrPageIndex = 1;
            }

            OnPage();
        }

        private void CtlMyPage_Resize(object sender, EventArgs e)
        {
            // The height is held at 26 whatever size the host or designer sets, matching the
            // single row of controls.
            this.Height = 26;
        }

        /// <summary>
        /// 在控件大小变化，或者计算数据库里总的记录、设置每页大小的时候需要调用，让文本显示更新
        /// </summary>
        private void ChangePosition()
        {
            // Each control is placed 5 pixels to the right of the one before it, using its current
            // width, which AutoSize has already fitted to its caption; lblTip gets a 10-pixel gap
            // after NumPage.
            this.LblPre.Left = this.LblStartPage.Left + this.LblStartPage.Width + 5;
            this.LblNext.Left = this.LblPre.Left + this.LblPre.Width + 5;
            this.LblLast.Left = this.LblNext.Left + this.LblNext.Width + 5;

            this.label1.Left = this.LblLast.Left + this.LblLast.Width + 5;
            this.NumPage.Left = this.label1.Left + this.label1.Width + 5;
            this.lblTip.Left = this.NumPage.Left + this.NumPage.Width + 10;


            this.lblTip.Text = GetTipCaption(this.m_TipCaption);
        }

        private string GetTipCaption(string sText)
        {
            // Only these four placeholders are replaced; any other braces in the template are
            // shown as written.
            return sText.Replace("{pagecount}", this.m_PageCount.ToString())
                             .Replace("{recordcount}", this.m_RecordCount.ToString())
                             .Replace("{pagesize}", this.m_PageSize.ToString())
                             .Replace("{pageindex}", this.m_CurrPageIndex.ToString());
        }

        private void CtlMyPage_Load(object sender, EventArgs e)
        {
            // Run on load so the tip text and link states match any record count or page size set
            // before the control was shown.
            ChangeState();
        }

        /// <summary>
        /// The current page, counted from 1; it is 0 when GotoFirst or GotoLast ran with no pages,
        /// and it can exceed the page count after RecordCount or PageSize shrinks it.
        /// </summary>
        private int m_CurrPageIndex = 0;
        private int m_RecordCount = 0;
        /// <summary>
        /// Changed only by the PageSize and RecordCount setters, which derive it from the other two
        /// fields.
        /// </summary>
        private int m_PageCount = 0;
        private int m_PageSize = 50;

        /// <summary>
        /// 改变文字显示的控件状态
        /// </summary>
        private void ChangeState()
        {
            // Rewrites the tip text, then enables links by position: with 3 pages, page 1 enables
            // only next and last, page 3 only first and previous, and page 2 all four.
            this.lblTip.Text = GetTipCaption(this.m_TipCaption);

            if (this.m_CurrPageIndex == 1)
            {
                this.LblStartPage.Enabled = false;
                this.LblPre.Enabled = false;
                if (this.m_PageCount > 1)
                {
                    this.LblNext.Enabled = true;
                }
                else
                {
                    this.LblNext.Enabled = false;
                }

                if (this.m_PageCount > 1)
                {
                    this.LblLast.Enabled = true;
                }
                else
                {
                    this.LblLast.Enabled = false;
                }
            }
            else if (this.m_CurrPageIndex == this.m_PageCount)
            {
                // This branch is also reached when both the index and the page count are 0; all
                // four links then end up disabled, because the page count is not above 1.
                this.LblNext.Enabled = false;
                this.LblLast.Enabled = false;
                if (this.m_PageCount > 1)
                {
                    this.LblStartPage.Enabled = true;
                }
                else
                {
                    this.LblStartPage.Enabled = false;
                }
                if (this.m_PageCount > 1)
                {
                    this.LblPre.Enabled = true;
                }
                else
                {
                    this.LblPre.Enabled = false;
                }
            }
            else if (this.m_CurrPageIndex <= 0)
            {
                // Reached only for an index of 0 or less that differs from the page count.
                this.LblStartPage.Enabled = false;
                this.LblPre.Enabled = false;
                this.LblNext.Enabled = false;
                this.LblLast.Enabled = false;

            }
            else
            {
                // Any middle page lands here, and so does an index above the page count, which
                // enables all four links.
                this.LblStartPage.Enabled = true;
                this.LblPre.Enabled = true;
                this.LblNext.Enabled = true;
                this.LblLast.Enabled = true;
            }
        }

        /// <summary>
        /// 最后一页的页码
        /// </summary>
        [Description("最后一页的页码")]
        public int T_LastPageIndex
        {
            get
            {
                // The last page number is the page count itself, so it is 0 when there are no
                // records.
                return this.m_PageCount;
            }
        }

        /// <summary>
        /// 在发生页码变化时激发
        /// </summary>
        [Description("在发生页码变化时激发")]
        public event EventHandler OnPageChange;
        /// <summary>
        /// 在发生页码变化前激发
        /// </summary>
        [Description("在发生页码变化前激发")]
        public event CancelEventHandler OnBeforePageChange;



        /// <summary>
        /// 设置/返回每页显示的量大小
        /// </summary>
        [Description("设置/返回每页显示的量大小")]
        public int PageSize
        {
            get
            {
                // A size of 0 or less is replaced by 50 on read; because the setter works out the
                // page count through this getter, setting 0 stores 50 at once.
                if (m_PageSize <= 0)
                {
                    m_PageSize = 50;
                }
                return m_PageSize;
            }
            set
            {
                if (m_PageSize != value)
                {
                    m_PageSize = value;
                    // The page count is the record count divided by the size, rounded up: 101
                    // records at 50 a page gives 2.02, so 3 pages, while 0 records gives 0 pages.
                    m_PageCount = Convert.ToInt32(Math.Ceiling(m_RecordCount / (float)PageSize));
                    // The current index is not adjusted here, so it can stay above the new page
                    // count until the next move.
                    ChangeState();
                }
            }
        }

        /// <summary>
        /// 设置/返回记录总数
        /// </summary>
        [Description("设置/返回记录总数")]
        public int RecordCount
        {
            get { return m_RecordCount; }
            set
            {
                // Setting the same value again skips the recount and ChangeState; the rounding is
                // the same as in PageSize.
                if (m_RecordCount != value)
                {
                    m_RecordCount = value;
                    m_PageCount = Convert.ToInt32(Math.Ceiling(m_RecordCount / (float)PageSize));
                    ChangeState();
                }
            }
        }

        /// <summary>
        /// Paging templates that GetSQLText fills in; m_SQLText2 replaces m_SQLText only on the
        /// first page and only when it is not empty.
        /// </summary>
        private string m_SQLText = "";
        private string m_SQLText2 = "";

        /// <summary>
        /// 设置/返回分页SQL语句,{pagecount}表示页数,{recordcount}表示记录总数,{pagesize}表示页面大小,{pageindex}表示当前页数,{recordnum}表示当前页记录数,{pageendnum}表示当前页最后一条记录的记录数
        /// </summary>
        [Description("设置/返回分页SQL语句,{pagecount}表示页数,{recordcount}表示记录总数,{pagesize}表示页面大小,{pageindex}表示当前页数,{recordnum}表示当前页记录数,{pageendnum}表示当前页最后一条记录的记录数")]
        public string SQLText { get { return m_SQLText; } set { m_SQLText = value; } }
        /// <summary>
        /// 设置/返回当{recordnum}小于等于0时的分页SQL语句,如果为空，则默认使用SQLText值。{pagecount}表示页数,{recordcount}表示记录总数,{pagesize}表示页面大小,{pageindex}表示当前页数,{recordnum}表示当前页记录数,{pageendnum}表示当前页最后一条记录的记录数
        /// </summary>
        [Description("设置/返回当{recordnum}小于等于0时的分页SQL语句,如果为空，则默认使用SQLText值。{pagecount}表示页数,{recordcount}表示记录总数,{pagesize}表示页面大小,{pageindex}表示当前页数,{recordnum}表示当前页记录数,{pageendnum}表示当前页最后一条记录的记录数")]
        public string SQLText2 { get { return m_SQLText2; } set { m_SQLText2 = value; } }

        /// <summary>
        /// 返回当前页
        /// </summary>
        /// <returns></returns>
        public int GetCurrPageIndex()
        {
            return m_CurrPageIndex;
        }

        /// <summary>
        /// 设置数据库分页语句
        /// </summary>
        /// <param name="dp">数据库类型</param>
        /// <param name="tableName">表名,多个表用空格分开</param>
        /// <param name="whereSQL">除去首部的where加上条件语句的where条件</param>
        /// <param name="OrderBySQL">除去首部的order by加上对应条件的排序条件</param>
        /// <returns></returns>
        public int SetPageSQL(DataProvider.DataProviderType dp, string tableName, string whereSQL, string OrderBySQL)
        {
            // Chooses the builder by provider type and returns 1; for any other type it returns -1
            // and leaves SQLText as it was.
            switch (dp)
            {
                case DataProvider.DataProviderType.MySqlDataProvider:
                    SetPageSQLByMySQL(tableName, whereSQL, OrderBySQL);
                    break;
                case DataProvider.DataProviderType.SQLiteDataProvider:
                    SetPageSQLBySQLite(tableName, whereSQL, OrderBySQL);
                    break;
                case DataProvider.DataProviderType.SqlDataProvider:
                    SetPageSQLByMSSQL(tableName, whereSQL, OrderBySQL);
                    break;
                default:
                    return -1;

            }
            return 1;
        }

        /// <summary>
        /// 获得相应数据类型查询总记录数的SQL语句
        /// </summary>
        /// <param name="tableName">表名,多个表用空格分开</param>
        /// <param name="whereSQL">除去首部的where加上条件语句的where条件</param>
        /// <returns></returns>
        public string GetPageCountSQL(string tableName, string whereSQL)
        {
            string str = "";
            // Chooses by the runtime type of db rather than by a type passed in; when db is null
            // or of another type the result is an empty string.
            switch (this.db)
            {
                case MySqlDataProvider m:
                    str = GetPageCountSQLByMySQL(tableName, whereSQL);
                    break;
                case SQLiteDataProvider m:
                    str = GetPageCountSQLBySQLite(tableName, whereSQL);
                    break;
                case SqlDataProvider m:
                    // The MSSQL count query is given no ORDER BY, so its inner ROW_NUMBER orders
                    // by id.
                    str = GetPageCountSQLByMSSQL(tableName, whereSQL, "");
                    break;
                default:

                    break;
            }

            return str;
        }
        /// <summary>
        /// 获得相应数据类型查询总记录数的SQL语句
        /// </summary>
        /// <param name="dp">数据库类型</param>
        /// <param name="tableName">表名,多个表用空格分开</param>
        /// <param name="whereSQL">除去首部的where加上条件语句的where条件</param>
        /// <returns></returns>
        public string GetPageCountSQL(DataProvider.DataProviderType dp, string tableName, string whereSQL)
        {
            string str = "";
            // Works like the overload above but takes the provider type as an argument, so it
            // needs no db to be set.
            switch (dp)
            {
                case DataProvider.DataProviderType.MySqlDataProvider:
                    str = GetPageCountSQLByMySQL(tableName, whereSQL);
                    break;
                case DataProvider.DataProviderType.SQLiteDataProvider:
                    str = GetPageCountSQLBySQLite(tableName, whereSQL);
                    break;
                case DataProvider.DataProviderType.SqlDataProvider:
                    str = GetPageCountSQLByMSSQL(tableName, whereSQL, "");
                    break;
                default:

                    break;
            }

            return str;
        }

        /// <summary>
        /// 设置MySQL的分页查询语句
        /// </summary>
        /// <param name="tableName">表名,多个表用空格分开</param>
        /// <param name="whereSQL">除去首部的where加上条件语句的where条件</param>
        /// <param name="OrderBySQL">除去首部的order by加上对应条件的排序条件</param>
        /// <returns></returns>
        public int SetPageSQLByMySQL(string tableName, string whereSQL, string OrderBySQL)
        {
            string whereSql2 = "";
            if (whereSQL.Length > 0)
            {
                whereSql2 = " where " + whereSQL;
            }
            string orderBySql2 = "";
            if (OrderBySQL.Length > 0)
            {
                orderBySql2 = " order by " + OrderBySQL;
            }
            // Builds a LIMIT/OFFSET template: on page 3 with a size of 50, GetSQLText turns the
            // tail into limit 50 offset 100.
            this.m_SQLText = "select * from " + tableName + whereSql2 + orderBySql2
                + " limit {pagesize} offset {recordnum}";
            // Clearing SQLText2 makes the first page use this same template.
            this.m_SQLText2 = "";

            return 1;
        }

        /// <summary>
        /// 获取MySQL查询总记录数的SQL语句
        /// </summary>
        /// <param name="tableName">表名,多个表用空格分开</param>
        /// <param name="whereSQL">除去首部的where加上条件语句的where条件</param>
        /// <returns></returns>
        public string GetPageCountSQLByMySQL(string tableName, string whereSQL)
        {
            string whereSql = "";
            if (whereSQL.Length > 0)
            {
                whereSql = " where " + whereSQL;
            }

            // Uses the same table list and condition as the paging template, so the count covers
            // the same rows.
            return "select count(*) from " + tableName + whereSql;
        }
        /// <summary>
        /// 设置MSSQL的分页查询语句
        /// </summary>
        /// <param name="tableName">表名,多个表用空格分开</param>
        /// <param name="whereSQL">除去首部的where加上条件语句的where条件</param>
        /// <param name="OrderBySQL">除去首部的order by加上对应条件的排序条件</param>
        /// <returns></returns>
        public int SetPageSQLByMSSQL(string tableName, string whereSQL, string OrderBySQL)
        {
            string whereSql2 = "";
            if (whereSQL.Length > 0)
            {
                whereSql2 = " where " + whereSQL;
            }
            // ROW_NUMBER needs an ORDER BY inside OVER, so id is used when none is given, and the
            // tables must then expose an id column.
            string orderBySql2 = "(order by id)";
            if (OrderBySQL.Length > 0)
            {
                orderBySql2 = "(order by " + OrderBySQL + ")";
            }
            // ROW_NUMBER counts from 1, so the filter uses the 1-based bounds, and page 3 at a
            // size of 50 becomes between 101 and 150. SQLText2 is not cleared here, so a value set
            // earlier still replaces this text on the first page.
            this.m_SQLText = "select * from (select *,(ROW_NUMBER() OVER" + orderBySql2 + ")as myrow from " + tableName + whereSql2 + ") as t" +
                " where t.myrow between {recordnum1} and {pageendnum1}";

            return 1;
        }

        /// <summary>
        /// 获取MSSQL查询总记录数的SQL语句
        /// </summary>
        /// <param name="tableName">表名,多个表用空格分开</param>
        /// <param name="whereSQL">除去首部的where加上条件语句的where条件</param>
        /// <param name="OrderBySQL">除去首部的order by加上对应条件的排序条件</param>
        /// <returns></returns>
        public string GetPageCountSQLByMSSQL(string tableName, string whereSQL, string OrderBySQL)
        {
            string whereSql2 = "";
            if (whereSQL != "")
            {
                whereSql2 = " where " + whereSQL;
            }

            string orderBySql2 = "(order by id)";
            if (OrderBySQL != "")
            {
                orderBySql2 = "(order by " + OrderBySQL + ")";
            }
            // Counts the rows of the same numbered subquery that the paging template filters.
            return "select count(*) from (select *,(ROW_NUMBER() OVER" + orderBySql2 + ") as myrow from " + tableName + whereSql2 + ") as t";
        }


        /// <summary>
        /// 设置SQLite的分页查询语句
        /// </summary>
        /// <param name="tableName">表名,多个表用空格分开</param>
        /// <param name="whereSQL">除去首部的where加上条件语句的where条件</param>
        /// <param name="OrderBySQL">除去首部的order by加上对应条件的排序条件</param>
        /// <returns></returns>
        public int SetPageSQLBySQLite(string tableName, string whereSQL, string OrderBySQL)
        {

            string whereSql2 = "";
            if (whereSQL.Length > 0)
            {
                whereSql2 = " where " + whereSQL;
            }
            string orderBySql2 = "";
            if (OrderBySQL.Length > 0)
            {
                orderBySql2 = " order by " + OrderBySQL;
            }
            // SQLite takes the same LIMIT/OFFSET form, so this matches the MySQL template.
            this.m_SQLText = "select * from " + tableName + whereSql2 + orderBySql2
                + " limit {pagesize} offset {recordnum}";
            this.m_SQLText2 = "";

            return 1;
        }

        /// <summary>
        /// 设置SQLite的分页查询语句
        /// </summary>
        /// <param name="tableName">表名,多个表用空格分开</param>
        /// <param name="whereSQL">除去首部的where加上条件语句的where条件</param>
        /// <returns></returns>
        public int SetPageSQLBySQLite(string tableName, string whereSQL)
        {

            string whereSql2 = "";
            if (whereSQL.Length > 0)
            {
                whereSql2 = " where " + whereSQL;
            }
            // This overload adds no ORDER BY, so the order of rows within a page is whatever order
            // SQLite returns.
            this.m_SQLText = "select * from " + tableName + whereSql2
                + " limit {pagesize} offset {recordnum}";
            this.m_SQLText2 = "";

            return 1;
        }


        /// <summary>
        /// 获取SQLite查询总记录数的SQL语句
        /// </summary>
        /// <param name="tableName">表名,多个表用空格分开</param>
        /// <param name="whereSQL">除去首部的where加上条件语句的where条件</param>
        /// <returns></returns>
        public string GetPageCountSQLBySQLite(string tableName, string whereSQL)
        {
            string whereSql = "";
            if (whereSQL.Length > 0)
            {
                whereSql = " where " + whereSQL;
            }

            return "select count(*) from " + tableName + whereSql;
        }

        /// <summary>
        /// 返回分页SQL语句
        /// </summary>
        [Description("返回分页SQL语句")]
        public string GetSQLText
        {
            get
            {
                // Reading this property also moves an index of 0 up to 1, so after GotoFirst on an
                // empty result the SQL is built for page 1.
                if (this.m_CurrPageIndex == 0)
                {
                    this.m_CurrPageIndex = 1;
                }

                // The offset of the page's first row, counted from 0: page 3 at a size of 50 gives
                // 100, so {recordnum1} is 101, {pageendnum} is 149 and {pageendnum1} is 150.
                int RecordNum = this.m_PageSize * (m_CurrPageIndex - 1);
                // A negative index would give a negative offset, so the offset is floored at 0.
                if (RecordNum < 0)
                {
                    RecordNum = 0;
                }
                // An offset of 0 means the first page, the only case in which a non-empty SQLText2
                // is used.
                if (RecordNum > 0 || m_SQLText2 == "")
                {
                    // The shorter {recordnum} and {pageendnum} replacements cannot touch
                    // {recordnum1} or {pageendnum1}, because each placeholder ends with its
                    // closing brace.
                    return this.m_SQLText.Replace("{pagecount}", this.m_PageCount.ToString())
                                         .Replace("{recordcount}", this.m_RecordCount.ToString())
                                         .Replace("{pagesize}", this.m_PageSize.ToString())
                                         .Replace("{pageindex}", this.m_CurrPageIndex.ToString())
                                         .Replace("{recordnum}", RecordNum.ToString())
                                         .Replace("{recordnum1}", (RecordNum + 1).ToString())
                                         .Replace("{pageendnum}", (RecordNum + this.m_PageSize - 1).ToString())
                                         .Replace("{pageendnum1}", (RecordNum + this.m_PageSize).ToString());
                }
                else
                {
                    return this.m_SQLText2.Replace("{pagecount}", this.m_PageCount.ToString())
                                          .Replace("{recordcount}", this.m_RecordCount.ToString())
                                          .Replace("{pagesize}", this.m_PageSize.ToString())
                                          .Replace("{pageindex}", this.m_CurrPageIndex.ToString())
                                          .Replace("{recordnum}", RecordNum.ToString())
                                          .Replace("{recordnum1}", (RecordNum + 1).ToString())
                                          .Replace("{pageendnum}", (RecordNum + this.m_PageSize - 1).ToString())
                                          .Replace("{pageendnum1}", (RecordNum + this.m_PageSize).ToString());

                }
            }
        }

    }
}
