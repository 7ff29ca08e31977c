/*
 * Renders a page template onto a PrintDocument page by page, taking field text from constants, the
 * current time or data tables supplied by the caller. The constructors that take a document hook
 * its BeginPrint to StartPrint, which clears the per-job table cache and sizes the paper from the
 * template. They also hook PrintPage to the drawing method, which reads the template's print_xml
 * node list and draws each node's text at its position. Tables are requested through OnDataSet
 * once per job and cached in dt_list as HashItem entries. Their ReadEnd flags, together with
 * curPageIndex and MaxPage, decide whether another page follows. Preview goes through
 * frmPrintPreview, which shares this instance and sets the same page state before real printing.
 */
using eltaTia.ClsProperty;
using eltaTia.Mod;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using quadaDex;
using System.Collections.Generic;
namespace EltaTia
{
    /// <summary>
    /// 打印类，通过传入模版文件，进行模版打印操作
    /// </summary>
    public class SmartPrint
    {

        /// <summary>
        /// Document whose events are hooked by the two constructors that take one; the
        /// parameterless constructor leaves it unset.
        /// </summary>
        PrintDocument _Print_Doc;

        /// <summary>
        /// Zero-based page being drawn; it selects which slice of each paged data table is printed,
        /// and only the drawing method advances it, when another page follows.
        /// </summary>
        int _curPageIndex;

        #region 变量及属性

        /// <summary>
        /// Per-job cache from DataSource name to HashItem, cleared in StartPrint; an empty cache
        /// counts as every source finished, so a template without data fields prints one page.
        /// </summary>
        Hashtable dt_list = new Hashtable();
        /// <summary>
        /// 模板文件
        /// </summary>
        public string Mod_Xml { get; set; } = "";
        /// <summary>
        /// 字体名称
        /// </summary>
        public string FontName { get; set; } = "黑体";
        /// <summary>
        /// 纸张名称
        /// </summary>
        public string PaperName { get; set; } = "打印内容";
        /// <summary>
        /// When true (the default), StartPrint builds the paper with the template's Height as its
        /// width and its Width as its height.
        /// </summary>
        public bool Landscape { get; set; } = true;
        public bool PrintMorePages { get; set; } = true;

        /// <summary>
        /// -1 means no page limit; otherwise it is the last zero-based page index that may be
        /// drawn.
        /// </summary>
        private int _MaxPage = -1;


        #endregion

        /// <summary>
        /// The document's BeginPrint and PrintPage now drive StartPrint and page drawing with this
        /// template.
        /// </summary>
        public SmartPrint(string mod_xml, PrintDocument Print_Doc)
        {
            Mod_Xml = mod_xml;
            Print_Doc.BeginPrint += new PrintEventHandler(Print_Doc_BeginPrint);
            Print_Doc.PrintPage += new PrintPageEventHandler(Print_Doc_PrintPage);
            _Print_Doc = Print_Doc;
        }
        /// <summary>
        /// Mod_Xml must be assigned before printing starts, since StartPrint and every page read
        /// it.
        /// </summary>
        public SmartPrint(PrintDocument Print_Doc)
        {
            Print_Doc.BeginPrint += new PrintEventHandler(Print_Doc_BeginPrint);
            Print_Doc.PrintPage += new PrintPageEventHandler(Print_Doc_PrintPage);
            _Print_Doc = Print_Doc;
        }
        public SmartPrint()
        {
        }
        /// <summary>
        /// 显示预览界面
        /// </summary>
        public void ShowPreviewForm()
        {
            // Stops with a message before opening the preview when the document's printer settings
            // are not valid.
            if (!_Print_Doc.PrinterSettings.IsValid)
            {
                MessageBox.Show("当前打印机无效。请确认是否已安装打印机。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // IsPreview makes page drawing paint the background image and show NoPrint items in
            // blue; the preview form's print button turns it off again.
            IsPreview = true;
            frmPrintPreview form1 = new frmPrintPreview
            {
                _SmartPrint = this,
                PrintDoc = _Print_Doc,

            };

            form1.ShowDialog();
        }
        private void Print_Doc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Draws with the current Mod_Xml and IsPreview for each page the document requests;
            // HasMorePages is set inside.
            Print(Mod_Xml, e, IsPreview);
        }
        private void Print_Doc_BeginPrint(object sender, PrintEventArgs e)
        {
            // Runs once per print or preview job before the first page, so the table cache and
            // paper size are fresh each time.
            StartPrint();
        }

        /// <summary>
        /// 左边距，由IsInch决定
        /// </summary>
        public int MarginLeft { get; set; } = 0;
        /// <summary>
        /// 上边距，由IsInch决定
        /// </summary>
        public int MarginTop { get; set; } = 0;
        /// <summary>
        /// 坐标系统是否为英寸
        /// </summary>
        public bool IsInch { get; set; } = false;
        /// <summary>
        /// 打印是否为预览
        /// </summary>
        public bool IsPreview { get; set; } = false;
        /// <summary>
        /// 当前打印页码
        /// </summary>
        public int curPageIndex
        {
            get
            {
                return _curPageIndex;
            }
            set
            {
                // Negative values clamp to 0, so the preview form's FromPage - 1 never goes below
                // the first page.
                if (value < 0)
                {
                    _curPageIndex = 0;
                    return;
                }
                _curPageIndex = value;
            }
        }
        /// <summary>
        /// 最大页码，如果小于0，则没有上限
        /// </summary>
        public int MaxPage
        {
            get
            {
                return _MaxPage;
            }
            set
            {
                // Any negative value collapses to -1, the no-limit marker tested at the end of
                // page drawing.
                if (value < 0)
                {
                    _MaxPage = -1;
                    return;
                }
                _MaxPage = value;
            }
        }

        /// <summary>
        /// 获取数据表时激发
        /// </summary>
        /// <param name="DataSource"></param>
        /// <param name="ds"></param>
        public delegate void DataSetHandler(string DataSource, out DataTable ds);
        /// <summary>
        /// 获取数据表时激发
        /// </summary>
        [Description("获取数据表时激发")]
        public event DataSetHandler OnDataSet;
        #region 打印操作


        /// <summary>
        /// 启动打印
        /// </summary>
        public void StartPrint()
        {

            // Drops tables from the previous job so OnDataSet is asked again and every ReadEnd
            // flag starts false.
            dt_list.Clear();

            quadaDex.Storage storage_default = new quadaDex.Storage(Mod_Xml);
            storage_default.SelectNode2("id", "set");
            // The template size sits on the node whose id is set; a missing attribute reads as 0
            // and gives a zero-sized paper.
            double dx = storage_default.GetAttrValue("Width", 0d);
            double dy = storage_default.GetAttrValue("Height", 0d);

            // PaperSize takes hundredths of an inch, hence the factor of 100 before
            // IxdeVo.MMToInches; with Landscape, Width 210 and Height 297 make the paper width
            // derive from 297 and its height from 210.
            PaperSize ps = new PaperSize(PaperName
                , (int)IxdeVo.MMToInches(dy * 100)
                , (int)IxdeVo.MMToInches(dx * 100));

            if (!Landscape)
            {
                ps = new PaperSize(PaperName
                , (int)IxdeVo.MMToInches(dx * 100)
                , (int)IxdeVo.MMToInches(dy * 100));
            }
            _Print_Doc.DefaultPageSettings.PaperSize = ps;
        }
        /// <summary>
        /// 开始打印
        /// </summary>
        public void Print()
        {
            // Resets page state for a full run from page 0 with no limit; the document then raises
            // BeginPrint once and PrintPage until HasMorePages is false.
            curPageIndex = 0;
            MaxPage = -1;
            IsPreview = false;
            _Print_Doc.PrinterSettings.FromPage = 0;
            _Print_Doc.Print();
        }
        /// <summary>
        /// Draws one page: each node of the embedded template yields zero or more text rows, then
        /// the cache flags and page limit decide HasMorePages and advance curPageIndex.
        /// </summary>
        public void Print(string mod_xml, System.Drawing.Printing.PrintPageEventArgs e, bool isPreview)
        {
            try
            {
                // PageUnit sets the unit for all drawing; in inch mode every millimetre value read
                // below is passed through IxdeVo.MMToInches before use.
                if (IsInch)
                {
                    e.Graphics.PageUnit = GraphicsUnit.Inch;
                }
                else
                {
                    e.Graphics.PageUnit = GraphicsUnit.Millimeter;
                }
                quadaDex.Storage storage_default = new quadaDex.Storage(mod_xml);
                storage_default.SelectNode2("id", "set");
                double RealWidth = storage_default.GetAttrValue("Width", 0d);
                double RealHeight = storage_default.GetAttrValue("Height", 0d);
                if (IsInch)
                {
                    RealWidth = IxdeVo.MMToInches(RealWidth);
                    RealHeight = IxdeVo.MMToInches(RealHeight);
                }
                //获取背景图
                string PreviewPath = IxdeVo.GetTruePath(storage_default.GetAttrValue("PreviewPicPath", ""));

                //打印模板
                storage_default.SelectNode2("id", "print_xml");
                // The Value attribute of the print_xml node is itself loaded as a second template
                // whose node list holds the printable items.
                quadaDex.Storage storage_xml = new quadaDex.Storage(storage_default.GetAttrValue("Value"));
                //获取模板节点对象
                XmlNodeList xl = storage_xml.GetList();
                //设置背景图
                if (File.Exists(PreviewPath))
                {
                    using Image imgBackGround = Image.FromFile(PreviewPath);
                    // The background is painted only in preview, stretched to the template's full
                    // page size, so real output carries the fields alone.
                    if (isPreview)
                    {
                        Bitmap bitimg = (Bitmap)imgBackGround;
                        e.Graphics.DrawImage(bitimg, 0f, 0f, (float)RealWidth, (float)RealHeight);
                    }
                }
                //循环加载模板节点
                for (int i = 0; i < xl.Count; i++)
                {
                    storage_xml.SelectNode3(xl[i]);
                    //获取设置的字体 
                    using Font f = new Font(FontName, storage_xml.GetAttrValueByInt("FontSize", 10), FontStyle.Regular);
                    //获取自动换行项。如果不换行，超范围的字会显示不全
                    bool isAutoline = storage_xml.GetAttrValueByBool("Multiline", false);
                    //获取设置的宽高坐标
                    SizeF sf = new SizeF((float)storage_xml.GetAttrValue("Width", 100d), (float)storage_xml.GetAttrValue("Height", 21d));
                    // Margins are added before the inch conversion, so they are read in the same
                    // unit as Left and Top.
                    PointF pi = new PointF((float)storage_xml.GetAttrValue("Left", 0.0) + MarginLeft, (float)storage_xml.GetAttrValue("Top", 0.0) + MarginTop);
                    //重新换算宽高坐标
                    if (IsInch)
                    {
                        sf = new SizeF(IxdeVo.MMToInches(sf.Width), IxdeVo.MMToInches(sf.Height));
                        pi = new PointF(IxdeVo.MMToInches(pi.X), IxdeVo.MMToInches(pi.Y));
                    }
                    //获取Title
                    string Title = storage_xml.GetAttrValue("Title");

                    // Stays En_Type.自定义 if reading sType throws.
                    eltaTia.ClsProperty.En_Type st = En_Type.自定义;
                    try
                    {
                        //数据源类型
                        st = (En_Type)storage_xml.GetAttrValueByInt("sType", 0);
                    }
                    catch { }

                    // Rows to draw for this node, stacked downward from its Top.
                    List<string> YList = new List<string>();
                    switch (st)
                    {
                        case En_Type.自定义:
                            //加载格式化方法
                            string formatStr = storage_xml.GetAttrValue("format");
                            //判断类型
                            //时间格式
                            if (formatStr != "")
                            {
                                // A non-empty format makes the node a timestamp of the moment the
                                // page is drawn.
                                YList.Add(DateTime.Now.ToString(formatStr));
                            }
                            else
                            {
                                //如果节点没有value，则取Title
                                if (storage_xml.GetAttrValue("value") == "")
                                {
                                    YList.Add(Title);
                                }
                                else //取节点Value
                                {
                                    YList.Add(storage_xml.GetAttrValue("value"));
                                }
                            }
                            break;
                        case En_Type.数据字段:
                            //文本类型

                            string dataSource = storage_xml.GetAttrValue("DataSource");
                            if (dataSource != "")
                            {
                                // Remains this empty table if OnDataSet has no subscriber, which
                                // then fails the column check below.
                                DataTable dt = new DataTable();
                                HashItem hashItem = new HashItem();
                                if (!dt_list.ContainsKey(dataSource))
                                {
                                    // Each DataSource is requested only once per job; later nodes
                                    // and pages reuse the cached HashItem.
                                    OnDataSet?.Invoke(dataSource, out dt);

                                    hashItem.dt = dt;
                                    dt_list.Add(dataSource, hashItem);
                                }
                                else
                                {
                                    hashItem = (HashItem)dt_list[dataSource];
                                    if (hashItem.dt != null)
                                    {
                                        dt = hashItem.dt;
                                    }

                                }
                                //如果不包含列，说明取委托至窗口传的数据有错，直接跳过
                                if (!dt.Columns.Contains(storage_xml.GetAttrValue("value")))
                                {
                                    // A skipped source still counts as finished, so it cannot keep
                                    // further pages coming.
                                    hashItem.ReadEnd = true;
                                    continue;
                                }

                                //是否需要分页？
                                int pagesize = storage_xml.GetAttrValue("PageCount", 0);
                                // Rows run from curPageIndex * PageCount up to the next page's
                                // start, capped at the row count; with PageCount 10 and 25 rows,
                                // pages 0, 1 and 2 take rows 0-9, 10-19 and 20-24, and page 2 sets
                                // ReadEnd.
                                int c1 = curPageIndex * pagesize;
                                int c2 = dt.Rows.Count;
                                if (pagesize > 0)
                                {
                                    if ((curPageIndex + 1) * pagesize >= dt.Rows.Count)
                                    {
                                        c2 = dt.Rows.Count;
                                        hashItem.ReadEnd = true;
                                    }
                                    else
                                    {
                                        c2 = (curPageIndex + 1) * pagesize;
                                    }
                                }
                                else
                                {
                                    // Without PageCount, every row prints on each page and the
                                    // source is finished at once.
                                    hashItem.ReadEnd = true;
                                }
                                // HashItem is a class, so this stores the same cached object back;
                                // within a job, ReadEnd only ever goes from false to true.
                                dt_list[dataSource] = hashItem;
                                for (int j = c1; j < c2; j++)
                                {
                                    YList.Add(dt.Rows[j][storage_xml.GetAttrValue("value")].ToString());
                                }


                            }

                            break;
                    }

                    float start_y = pi.Y;
                    for (int j = 0; j < YList.Count; j++)
                    {
                        PointF p = new PointF(pi.X, start_y);
                        string s1 = YList[j];

                        // The extra character gives empty rows a full measured line height, so
                        // they still push later rows down.
                        float item_y = e.Graphics.MeasureString(s1 + "有", f).Height;
                        if (s1 != "")
                        {
                            //设置输出格式
                            using StringFormat strformat = new StringFormat();
                            Brush fbr = Brushes.Black;
                            // NoPrint items are blue in preview and skipped in real printing; the
                            // continue there also skips the start_y advance, so later rows move up
                            // into their place.
                            if (storage_xml.GetAttrValue("NoPrint", false))
                            {
                                if (isPreview) fbr = Brushes.Blue;
                                else continue;
                            }
                            if (isAutoline)
                            {
                                //自动换行方式打印

                                RectangleF rf = new RectangleF(p, sf);
                                // Wrapped rows advance by the node's full Height, whatever the
                                // text needs.
                                item_y = rf.Height;
                                e.Graphics.DrawString(s1, f, fbr, rf, strformat);
                            }
                            else
                            {
                                // Any other align value leaves the default near alignment.
                                switch (storage_xml.GetAttrValue("align"))
                                {
                                    case "Left": strformat.Alignment = StringAlignment.Near; break;
                                    case "Right": strformat.Alignment = StringAlignment.Far; break;
                                    case "Center": strformat.Alignment = StringAlignment.Center; break;
                                }
                                //如果是居中，要重新计算宽度
                                if (strformat.Alignment == StringAlignment.Center)
                                {
                                    // Centred text is widened to at least its measured size and
                                    // also centred vertically; the changed sf carries over to
                                    // later rows of this node.
                                    SizeF sf1 = e.Graphics.MeasureString(s1, f);
                                    if (sf.Width < sf1.Width) sf.Width = sf1.Width;
                                    sf.Height = sf1.Height;
                                    RectangleF rf = new RectangleF(p, sf);
                                    strformat.LineAlignment = strformat.Alignment;

                                    e.Graphics.DrawString(s1, f, fbr, rf, strformat);
                                }
                                else
                                {
                                    // Left and right alignment are applied relative to the point
                                    // rather than to a box.
                                    e.Graphics.DrawString(s1, f, fbr, p, strformat);
                                }
                            }
                        }
                        // LineSpace is read in millimetres and converted like the other template
                        // values.
                        if (IsInch)
                        {
                            start_y += item_y + IxdeVo.MMToInches(storage_xml.GetAttrValue("LineSpace", 0));
                        }
                        else
                        {
                            start_y += item_y + storage_xml.GetAttrValue("LineSpace", 0);
                        }
                    }
                }


            }
            catch
            {
                // A drawing error ends the job at the caller, before the page-continuation below.
                throw;
            }

            // A page is the last once every cached source has reached its end.
            bool IsOK = true;
            foreach (DictionaryEntry item in dt_list)
            {
                if (!((HashItem)item.Value).ReadEnd)
                {
                    IsOK = false;
                    break;
                }
            }
            if (IsOK)
            {
                e.HasMorePages = false;
                return;
            }
            // A page range set from the preview form stops at MaxPage even if data remains;
            // MaxPage 2 stops after drawing page index 2.
            if (MaxPage >= 0 && curPageIndex >= MaxPage)
            {
                e.HasMorePages = false;
                return;
            }
            // Advancing only here leaves curPageIndex on the last drawn page, which the preview
            // form treats as its page count minus one.
            e.HasMorePages = true;
            curPageIndex += 1;
        }
        #endregion
    }
    /// <summary>
    /// Cache entry for one DataSource: its table, and whether all its rows have been printed.
    /// </summary>
    class HashItem
    {
        public System.Data.DataTable dt = new System.Data.DataTable();

        /// <summary>
        /// 读取完毕标志
        /// </summary>
        public bool ReadEnd = false;
        public HashItem()
        {

        }
    }
}
