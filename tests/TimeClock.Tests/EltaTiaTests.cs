/*
 * Drives SmartPrint by drawing a small XML template page by page onto bitmaps and checking their
 * pixels. Template builds the item list as one Storage and embeds its XML text in a second Storage
 * next to the page size. NewPrint answers every data request through OnDataSet with 25 rows.
 * PrintPages calls Print again until HasMorePages turns false. The remaining tests cover an error
 * from the data handler, a print range of the first page only, a preview with no usable printer,
 * and the preview form's icon.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using EltaTia;
using quadaDex;
using Xunit;

namespace TimeClock.Tests
{
    public class EltaTiaTests
    {
        // 模板:固定文字、日期、数据字段(每页10行)、仅预览项(蓝色)
        static string Template()
        {
            var items = new Storage();
            // The SetAttrValue calls that follow a SelectNode2 are expected to apply to the node
            // it selected, so the order of these calls decides which item gets each attribute.
            items.SelectNode2("id", "title"); items.SetAttrValue("Title", "入库单");
            items.SelectNode2("id", "date"); items.SetAttrValue("format", "yyyy-MM-dd"); items.SetAttrValue("Left", 60);
            items.SelectNode2("id", "name"); items.SetAttrValue("sType", 1); items.SetAttrValue("DataSource", "goods");
            // PageCount 10 with 25 goods rows gives pages of 10, 10 and 5 rows. That is why the
            // first test expects three results.
            items.SetAttrValue("value", "名称"); items.SetAttrValue("PageCount", 10); items.SetAttrValue("Top", 25);
            items.SelectNode2("id", "tip"); items.SetAttrValue("Title", "仅预览可见"); items.SetAttrValue("NoPrint", true); items.SetAttrValue("Top", 135);
            var s = new Storage();
            s.SelectNode2("id", "set"); s.SetAttrValue("Width", 100); s.SetAttrValue("Height", 150);
            // The item list is carried as the text value of print_xml, so the outer XML holds the
            // inner XML as a string.
            s.SelectNode2("id", "print_xml"); s.SetAttrValue("Value", items.XMLText);
            return s.XMLText;
        }

        static SmartPrint NewPrint()
        {
            var sp = new SmartPrint();
            // The handler ignores the source name and fills a new table every time it is raised.
            sp.OnDataSet += (string src, out DataTable dt) =>
            {
                dt = new DataTable();
                dt.Columns.Add("名称");
                for (int i = 1; i <= 25; i++) dt.Rows.Add("物品" + i);
            };
            return sp;
        }

        // 逐页打印到位图,返回各页是否有蓝色(仅预览)内容
        static List<bool> PrintPages(SmartPrint sp, bool preview)
        {
            var blue = new List<bool>();
            // The cap of 10 pages ends the loop if HasMorePages never turns false.
            for (bool more = true; more && blue.Count < 10;)
            {
                using (var page = new Bitmap(400, 600))
                using (var g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    // Empty bounds are passed. The only drawing surface is the 400 by 600 bitmap
                    // behind g.
                    var e = new PrintPageEventArgs(g, Rectangle.Empty, Rectangle.Empty, new PageSettings());
                    // Template() is rebuilt for each page while the same SmartPrint is reused, so
                    // which page comes next is carried by sp between calls.
                    sp.Print(Template(), e, preview);
                    more = e.HasMorePages;
                    bool b = false;
                    for (int x = 0; x < page.Width && !b; x++)
                        for (int y = 0; y < page.Height && !b; y++)
                        {
                            Color c = page.GetPixel(x, y);
                            // A pixel counts as blue when its blue channel is above 150 and its
                            // red channel is below 100. The scan stops at the first such pixel.
                            b = c.B > 150 && c.R < 100;
                        }
                    blue.Add(b);
                }
            }
            return blue;
        }

        [Fact]
        public void Template_pages_through_all_rows_and_NoPrint_shows_only_in_preview()
        {
            // Preview is expected to show the blue item on all three pages. Printing is expected
            // to show it on none.
            Assert.Equal(new[] { true, true, true }, PrintPages(NewPrint(), true));
            Assert.Equal(new[] { false, false, false }, PrintPages(NewPrint(), false));
        }

        [Fact]
        public void Drawing_error_reaches_the_caller()
        {
            var sp = new SmartPrint();
            // The handler hands back a null table. The exception this causes in Print is expected
            // to leave PrintPages and reach the test.
            sp.OnDataSet += (string src, out DataTable dt) => dt = null;
            Assert.ThrowsAny<System.Exception>(() => PrintPages(sp, true));
        }

        [Fact]
        public void Print_range_of_first_page_only_prints_one_page()
        {
            // 打印对话框的第1-1页,按frmPrintPreview换算为从0开始的页序
            var sp = NewPrint();
            // A start index of 0 and a maximum of 0 select a one-page range, so PrintPages is
            // expected to stop after a single page.
            sp.curPageIndex = 0;
            sp.MaxPage = 0;
            Assert.Single(PrintPages(sp, false));
        }

        [Fact]
        public void Preview_without_valid_printer_says_so_and_returns()
        {
            var doc = new PrintDocument();
            try { doc.PrinterSettings.PrinterName = "无此打印机"; }
            catch { } // 没有CUPS时Mono在此抛出异常,本就没有有效打印机
            string seen = "";
            // The timer ticks inside the message loop that the modal preview runs. On each tick it
            // records the caption of every open form and closes that form. Only a 提示 box is
            // expected, so the preview window itself should never open.
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                // OpenForms is copied to a list first, so closing forms does not change the
                // collection being walked.
                foreach (Form f in new List<Form>(System.Linq.Enumerable.OfType<Form>(Application.OpenForms)))
                {
                    seen += f.Text + ";";
                    f.Close();
                }
            };
            timer.Start();
            new SmartPrint(Template(), doc).ShowPreviewForm();
            timer.Stop();
            Assert.Equal("提示;", seen);
        }

        [Fact]
        public void Preview_form_loads_its_images()
        {
            // Building the form loads its resources, and a non-null Icon shows that the image
            // loaded.
            using (var f = new frmPrintPreview())
                Assert.NotNull(f.Icon);
        }
    }
}
