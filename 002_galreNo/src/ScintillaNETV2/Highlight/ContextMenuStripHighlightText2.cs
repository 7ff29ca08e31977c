/*
 * Builds a right-click menu for a Scintilla editor with undo, redo, clipboard, delete, select-all,
 * find and web-search items. The constructor adds each item with a caption and a string tag, and
 * wires its Click handler. The Opening handler, attached in InitializeComponent, walks the items
 * and enables or disables each one by its tag, using the editor's selection, undo and redo state,
 * and read-only flag. Every click handler works on SourceControl, the control the menu was opened
 * over, and does nothing unless that control is a Scintilla.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using quadaDex;
using RyWeb;
using ScintillaNETV2.Highlight;

namespace ScintillaNETV2.Highlight
{
    public class ContextMenuStripHighlightText2 : ContextMenuStrip
    {
        private IContainer components;
        public ContextMenuStripHighlightText2()
            : base()
        {
            // InitializeComponent runs first so the Opening handler is attached before any item
            // exists; the items then appear in the order they are added.
            InitializeComponent();

            AddMenu("撤销", "undo").Click += Undo_Click;
            AddMenu("重做", "redo").Click += Redo_Click;
            AddSeparatorMenu();
            AddMenu("剪切","cut").Click += Cut_Click;
            AddMenu("复制", "copy").Click += Copy_Click;
            AddMenu("粘贴", "paste").Click += Paste_Click;
            AddMenu("删除", "del").Click += Del_Click;
            AddMenu("全选", "selectall").Click += SelectAll_Click;
            AddMenu("查找", "find").Click += Find_Click;
            AddSeparatorMenu();
            // Each tag passed here must match a case in the Opening handler, otherwise that item's
            // Enabled state is never updated.
            AddMenu("用百度搜索选中内容", "bdsearch").Click += BDSearch_Click;
        }

        private void BDSearch_Click(object sender, EventArgs e)
        {
            Scintilla textBox = SourceControl as Scintilla;
            if (textBox != null)
            {
                // The selected text is URL-encoded before it is appended to the search query, so
                // spaces, symbols and non-ASCII characters survive as a query parameter.
                RyFiles.OpenUrl("https://www.baidu.com/s?wd=" + WebDecode.UrlEncode(textBox.SelectedText));
            }
        }

        private void Find_Click(object sender, EventArgs e)
        {
            Scintilla textBox = SourceControl as Scintilla;
            if (textBox != null)
            {
                // Find only works when the editor's direct parent is a HighlightEditor; any other
                // parent makes the click a no-op.
                var he = textBox.Parent as HighlightEditor;
                if (he != null)
                {
                    he.ShowFind();
                }
            }
        }

        private void SelectAll_Click(object sender, EventArgs e)
        {
            if (!(SourceControl is Scintilla))
                return;
            ((Scintilla)SourceControl).SelectAll();
        }

        private void Undo_Click(object sender, EventArgs e)
        {
            if (!(SourceControl is Scintilla))
                return;
            ((Scintilla)SourceControl).Undo();
        }
        private void Redo_Click(object sender, EventArgs e)
        {
            if (!(SourceControl is Scintilla))
                return;
            ((Scintilla)SourceControl).Redo();
        }
        private void Cut_Click(object sender, EventArgs e)
        {
            if (!(SourceControl is Scintilla))
                return;
            ((Scintilla)SourceControl).Cut();
        }
        private void Copy_Click(object sender, EventArgs e)
        {
            if (!(SourceControl is Scintilla))
                return;
            ((Scintilla)SourceControl).Copy();
        }
        private void Paste_Click(object sender, EventArgs e)
        {
            if (!(SourceControl is Scintilla))
                return;
            ((Scintilla)SourceControl).Paste();
        }
        private void Del_Click(object sender, EventArgs e)
        {
            if (!(SourceControl is Scintilla))
                return;
            Scintilla rt = (Scintilla)SourceControl;
            // Removes as many characters as the selected text holds, starting at the selection
            // start.
            rt.DeleteRange(rt.SelectionStart, rt.SelectedText.Length);
        }
        public ToolStripSeparator AddSeparatorMenu()
        {
            ToolStripSeparator result = new ToolStripSeparator();
            Items.Add(result);
            return result;
        }
        /// <summary>
        /// The tag is what the Opening handler switches on, and the item is returned so the caller
        /// can attach its Click handler.
        /// </summary>
        public ToolStripMenuItem AddMenu(string name, string tag)
        {
            ToolStripMenuItem result = new ToolStripMenuItem(name);
            result.Tag = tag;
            Items.Add(result);
            return result;
        }

        //菜单被打开
        private void ContextMenuStripRichText_Opening(object sender, CancelEventArgs e)
        {
            if (!(SourceControl is Scintilla))
                return;
            Scintilla rt = (Scintilla)SourceControl;
            // Items are re-evaluated on every opening, so their state always reflects the editor
            // at that moment.
            for (int i = 0; i < Items.Count; i++)
            {
                ToolStripItem tsi = Items[i];
                // Separators carry no tag and are skipped here.
                if (tsi.Tag != null)
                {
                    switch (tsi.Tag.ToString())
                    {
                        case "undo":
                            // Undo, redo, cut, paste and delete are all disabled on a read-only
                            // editor, while copy stays available.
                            tsi.Enabled = rt.CanUndo && !rt.ReadOnly;
                            break;
                        case "redo":
                            tsi.Enabled = rt.CanRedo && !rt.ReadOnly;
                            break;
                        case "cut":
                            tsi.Enabled = rt.SelectedText != "" && !rt.ReadOnly;
                            break;
                        case "copy":
                            tsi.Enabled = rt.SelectedText != "";
                            break;
                        case "paste":
                            tsi.Enabled = !rt.ReadOnly;
                            break;
                        case "del":
                            tsi.Enabled = rt.SelectedText != "" && !rt.ReadOnly;
                            break;
                        case "bdsearch":
                            // A selection such as "hello world" (11 characters, one line) enables
                            // the search, while an empty, multi-line or 50-plus-character
                            // selection disables it.
                            tsi.Enabled = rt.SelectedText!="" && rt.SelectedText.IndexOfEx("\n") < 0 && rt.SelectedText.Length < 50;
                            break;
                        case "selectall":
                            // Disabled once everything is selected; an empty document also
                            // disables it, because both strings are then empty.
                            tsi.Enabled = rt.SelectedText != rt.Text;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Dispose pattern
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when disposing is true and it is set; the base class
            // always gets its own Dispose call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ContextMenuStripHighlightText2
            // 
            this.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStripRichText_Opening);
            this.ResumeLayout(false);

        }
    }
}
