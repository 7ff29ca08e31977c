/*
 * Drives WinForms controls on shown forms and checks tab closing, password-box commit and cancel,
 * the undo and redo history of text boxes and combo boxes, and icon centring. Private handlers and
 * drawing methods are reached by reflection. Pump and Find come from RestFormsTests through the
 * static using.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using galreNo;
using PassWordManager;
using Xunit;

using static TimeClock.Tests.RestFormsTests;

namespace TimeClock.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Subclassed only to reach the protected GetTabRect and OnMouseUp.
        /// </summary>
        class Tabs : ChromeTabControl
        {
            public void ClickClose(int index)
            {
                Rectangle r = GetTabRect(index);
                // Releases the left button 12 pixels inside the tab's right edge at mid-height,
                // where the close button is expected.
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, r.Right - 12, r.Y + r.Height / 2, 0));
            }
        }

        [Fact]
        public void Closing_a_tab_asks_TabPageRemoving_which_can_keep_it()
        {
            Form frm = new Form { Width = 500 };
            Tabs tabs = new Tabs { Dock = DockStyle.Fill };
            frm.Controls.Add(tabs);
            ChromeTabPage keep = tabs.TabPages.Add("提醒");
            ChromeTabPage gone = tabs.TabPages.Add("日历");
            ChromeTabPage fixedPage = tabs.TabPages.Add("设置");
            // This page shows no close button, so a click on its close spot must not remove it.
            fixedPage.CloseButtomVisible = false;
            // Cancels the removal only for keep; gone may still be removed.
            tabs.TabPages.TabPageRemoving += (s, e) => e.Cancel = e.Page == keep;
            frm.Show();
            tabs.SelectedTab = gone;
            // Index 2 is fixedPage; with no close button, the click leaves it in place.
            tabs.ClickClose(2);
            // Removes gone, the selected tab, which moves fixedPage to index 1.
            tabs.ClickClose(1);
            Assert.True(fixedPage.Visible);
            // The handler cancels the removal of keep.
            tabs.ClickClose(0);
            Assert.Equal(new[] { keep, fixedPage }, tabs.TabPages.ToArray());
            frm.Close();
        }

        [Fact]
        public void PassWordText_Leave_after_an_Enter_commits_and_Escape_discards()
        {
            Form frm = new Form();
            PassWordText pwd = new PassWordText();
            TextBox other = new TextBox { Top = 40 };
            frm.Controls.AddRange(new Control[] { pwd, other });
            frm.Show();
            TextBox box = Find<TextBox>(pwd, "textBox1");
            void Call(string handler, System.EventArgs e)
            {
                // Passes the inner box as sender, as when the handler runs from its own event.
                typeof(PassWordText).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pwd, new object[] { box, e });
            }
            void Edit(string text)
            {
                // Clicking the label brings up the inner edit box.
                Call("label1_Click", System.EventArgs.Empty);
                Pump(() => box.Focused, 1000);
                box.Text = text;
            }
            void ClickElsewhere()
            {
                other.Select();
                Pump(() => other.Focused, 1000);
            }
            Edit("aaa");
            // Enter commits "aaa" before the next edit starts.
            Call("textBox1_KeyDown", new KeyEventArgs(Keys.Enter));
            Edit("bbb");
            // Leaving after an edit commits it and hides the box, so "bbb" is kept.
            ClickElsewhere();
            Assert.Equal(("bbb", false), (pwd.PassWord, box.Visible));
            Edit("ccc");
            // Escape discards "ccc", so the later leave keeps "bbb".
            Call("textBox1_KeyDown", new KeyEventArgs(Keys.Escape));
            ClickElsewhere();
            Assert.Equal(("bbb", false), (pwd.PassWord, box.Visible));
            frm.Close();
        }

        [Fact]
        public void TextBoxEx2_redo_resets_the_undo_baseline()
        {
            TextBoxEx2 box = new TextBoxEx2();
            // The inner TextBox is the first child control, and each change to its Text records a
            // history step.
            TextBox inner = (TextBox)box.Controls[0];
            inner.Text = "a";
            inner.Text = "ab";
            box.Undo();
            // Redo returns to "ab", so the new edit "abc" must undo back to "ab", not to "a".
            box.Redo();
            inner.Text = "abc";
            box.Undo();
            Assert.Equal("ab", box.Text);
        }

        [Fact]
        public void TextBoxEx2_keeps_the_focused_box_when_all_text_is_deleted()
        {
            Form frm = new Form();
            TextBoxEx2 box = new TextBoxEx2();
            TextBox other = new TextBox { Top = 40 };
            frm.Controls.AddRange(new Control[] { box, other });
            frm.Show();
            TextBox inner = (TextBox)box.Controls[0];
            box.Focus();
            Pump(() => inner.Focused, 1000);
            inner.Text = "a";
            // Clearing all text must neither hide nor unfocus the inner box.
            inner.Text = "";
            Pump(() => false, 200);
            Assert.Equal((true, true), (inner.Visible, inner.Focused));
            other.Select();
            Pump(() => other.Focused, 1000);
            // Only leaving the control hides the inner box.
            Assert.False(inner.Visible);
            frm.Close();
        }

        [Fact]
        public void RyComboBox_records_text_changes_for_undo()
        {
            RyComboBox combo = new RyComboBox { DropDownStyle = ComboBoxStyle.DropDown };
            combo.Text = "x";
            combo.Text = "y";
            combo.Undo();
            Assert.Equal("x", combo.Text);
            // Redo restores "y", so after "z" an undo must land on "y".
            combo.Redo();
            combo.Text = "z";
            combo.Undo();
            Assert.Equal("y", combo.Text);
        }

        [Fact]
        public void IconViewEx_centres_a_tall_image_across_the_icon_area()
        {
            Bitmap tile = new Bitmap(100, 100);
            Bitmap tall = new Bitmap(50, 100);
            using (Graphics g = Graphics.FromImage(tall))
            {
                g.Clear(Color.Green);
            }
            using (Graphics g = Graphics.FromImage(tile))
            {
                typeof(IconViewEx).GetMethod("DrawIcon", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(new IconViewEx(), new object[] { g, new Rectangle(0, 0, 100, 100), tall, Color.White, -1 });
            }
            // The 64-pixel icon area starts at 18; the 32-wide image is drawn from 34 to 66.
            Assert.Equal(0, tile.GetPixel(24, 40).A);
            // A new Bitmap starts fully transparent, so alpha 0 at x=24 shows that nothing was
            // drawn left of the image, while x=60 lies inside it.
            Assert.Equal(Color.Green.ToArgb(), tile.GetPixel(60, 40).ToArgb());
        }
    }
}
