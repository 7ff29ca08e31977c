/*
 * Tests how FrmSticky stores notes in the Sticky table. A new note is inserted on its first edit
 * and updated afterwards, and closing it marks it off the desktop. LoadSticky restores text,
 * colour and position from a stored row. Rows reads matching notes back through DbTests.Read for
 * the assertions.
 */
using System;
using System.Data;
using System.Drawing;
using quadaDex;
using talveVik;
using TimeClock.DbOp;
using Xunit;

namespace TimeClock.Tests
{
    public class StickyTests
    {
        static DataSet Rows(string content)
        {
            RyQuickSQL quick = new RyQuickSQL("Sticky");
            quick.AddParameter("@Content", content);
            // Content is a LIKE pattern; callers append % to match the note's changing text.
            return DbTests.Read(Obvitec_Db.SQLConnStr, "select * from Sticky where Content like @Content", quick);
        }

        [Fact]
        public void New_note_is_stored_once_and_closing_takes_it_off_the_desktop()
        {
            Obvitec_Db.CreateTable();
            string text = "note " + Guid.NewGuid();
            // ProcUse true holds off saving while the form is set up, so the first text and Show
            // store no row.
            FrmSticky frm = new FrmSticky() { ProcUse = true, Id = -1, IsAdd = true };
            galreNo.TextBoxEx2 box = RestFormsTests.Find<galreNo.TextBoxEx2>(frm, "TxtContent");
            box.Text = text + " loading";
            frm.Show();
            Assert.Contains(frm, Obvitec_Info.StickyList);
            Assert.Equal(0, Rows(text + "%").Tables[0].Rows.Count);
            // Once saving is on, three edits yield one row: the first inserts it, records its id
            // and clears IsAdd, and the rest update it.
            frm.ProcUse = false;
            box.Text = text + "a";
            box.Text = text + "ab";
            box.Text = text + "abc";
            DataTable rows = Rows(text + "%").Tables[0];
            Assert.Single(rows.Rows);
            Assert.Equal(text + "abc", rows.Rows[0]["Content"].ToString());
            Assert.Equal(rows.Rows[0]["id"].ToInt(), frm.Id);
            Assert.False(frm.IsAdd);
            frm.Close();
            // Closing keeps the row but sets DeskShow to 0.
            Assert.Equal(0, Rows(text + "%").Tables[0].Rows[0]["DeskShow"].ToInt());
            Assert.DoesNotContain(frm, Obvitec_Info.StickyList);
        }

        [Fact]
        public void LoadSticky_applies_text_colour_and_place()
        {
            Obvitec_Db.CreateTable();
            string text = "load " + Guid.NewGuid();
            // The Setting column holds XML built by Storage; LoadSticky takes the back colour as
            // an ARGB integer and the location from Left and Top.
            Storage setting = new Storage();
            setting.SelectNodeBySet();
            setting.SetAttrValue("BackColor", Color.FromArgb(204, 255, 204).ToArgb());
            setting.SetAttrValue("Left", 300);
            setting.SetAttrValue("Top", 250);
            RyQuickSQL quick = new RyQuickSQL("Sticky");
            quick.AddField("Content", text);
            quick.AddField("DeskShow", 1);
            quick.AddField("Setting", setting.XMLText);
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            db.ConnDb(Obvitec_Db.SQLConnStr);
            db.Insert(quick);
            db.Free();
            int id = Rows(text).Tables[0].Rows[0]["id"].ToInt();

            FrmSticky frm = new FrmSticky() { IsAdd = false, Id = id, ProcUse = true };
            frm.LoadSticky();
            RyForm.ShowNoActiveWindow(frm);
            frm.ProcUse = false;
            Assert.Equal(text, RestFormsTests.Find<galreNo.TextBoxEx2>(frm, "TxtContent").Text);
            Assert.Equal(Color.FromArgb(204, 255, 204).ToArgb(), frm.StickyBackColor.ToArgb());
            Assert.Equal(new Point(300, 250), frm.Location);
            frm.Dispose();
        }
    }
}
