/*
 * A WinForms control that wraps a Scintilla editor and adds syntax highlighting chosen by file
 * extension, a line-number margin that widens to fit the line count, automatic marking of other
 * whole-word occurrences of the selection, brace-pair and current-line indicators,
 * auto-indentation on Enter, and shortcut keys routed to save, find, replace and go-to-line
 * handlers. CharAdded only records the typed character; the following UpdateUI pass reads it to
 * insert indentation and then resets it. Indicator slots 16, 17 and 23 are shared between the
 * marking methods, so each of them sets IndicatorCurrent before it fills or clears a range.
 * GetNearestFunLineStr and GotoSameLocation read the caret of another HighlightEditor and scroll
 * this one to the matching function line.
 */
using quadaDex;
using ScintillaNETV2.AutocompleteMenuNS;
using ScintillaNETV2.Common;
using ScintillaNETV2.Highlight.Find;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VPKSoft2.ScintillaLexers;
using VPKSoft2.ScintillaLexers.HelperClasses;
using static VPKSoft2.ScintillaLexers.LexerEnumerations;

namespace ScintillaNETV2.Highlight
{
    /// <summary>
    /// Hosts the Scintilla instance as a child control and forwards read-only state, border, font,
    /// text and context menu to it.
    /// </summary>
    public class HighlightEditor : Control
    {
        /// <summary>
        /// The inner editor that every other member works on; the constructor docks it to fill this
        /// control.
        /// </summary>
        public Scintilla Editor { get; set; } = new Scintilla();
        /// <summary>
        /// Holds the last character reported by CharAdded so that HighlightEditor_UpdateUI can run
        /// auto-indentation once, after the editor has updated; zero means there is nothing
        /// pending.
        /// </summary>
        private int LastProcessedChar;

        /// <summary>
        /// Indicator slot 16, used both for brace-pair highlighting and for the occurrences found
        /// by MarkWord.
        /// </summary>
        private Indicator _indicator;
        /// <summary>
        /// Shows the built-in find and replace windows when UseCustomShowFindReplace is false.
        /// </summary>
        private readonly FindReplace MyFindReplace;

        /// <summary>
        /// When false, Scintilla_TextChanged leaves the line-number margin width unchanged.
        /// </summary>
        [Description("是否开启行号")]
        public bool LineNumberOn { get; set; } = true;

        /// <summary>
        /// 在自带菜单弹出前激发
        /// </summary>
        [Description("在自带菜单弹出前激发")]
        public event CancelEventHandler OnMenuOpening;
        /// <summary>
        /// Raised by ProcessCmdKey on Ctrl+S; the key is consumed whether or not a handler is
        /// attached.
        /// </summary>
        [Description("保存热键发生时")]
        public event EventHandler OnSaveKeyHappen;

        /// <summary>
        /// Raised instead of the built-in find window when UseCustomShowFindReplace is true.
        /// </summary>
        [Description("打开自定义查找窗口时发生")]
        public event EventHandler OnCustomShowFind;
        [Description("打开自定义替换窗口时发生")]
        public event EventHandler OnCustomShowReplace;
        [Description("打开自定义定位行窗口时发生")]
        public event EventHandler OnCustomShowGotoLine;

        /// <summary>
        /// Raised from HighlightEditor_UpdateUI each time the selection's start or length differs
        /// from the previous update.
        /// </summary>
        [Description("选定内容发生变化")]
        public event EventHandler OnSelectedChanged;

        /// <summary>
        /// Lexer chosen by the last SetHightlightText call, or Unknown when that lookup or lexer
        /// creation threw.
        /// </summary>
        public VPKSoft2.ScintillaLexers.LexerEnumerations.LexerType CurHighliteLang { get ; set; } = VPKSoft2.ScintillaLexers.LexerEnumerations.LexerType.Text;

        /// <summary>
        /// When true, a selection change marks the other whole-word occurrences of the selected
        /// text.
        /// </summary>
        [Description("开启自动标记功能")]
        public bool AutoMark { get; set; } = true;

        /// <summary>
        /// Key of the last seen selection in the form "start|length", for example "42|0" for a
        /// caret at position 42 with nothing selected; HighlightEditor_UpdateUI compares against it
        /// to detect a selection change.
        /// </summary>
        string last_selected = "";
        private readonly AutocompleteMenu AutoComplete = new AutocompleteMenu();
        private readonly ContextMenuStripHighlightText2 contextMenuStripHighlightText21 = new ContextMenuStripHighlightText2();
        /// <summary>
        /// Digit count of the line count when the margin was last sized; it starts at -1 so the
        /// first text change always sizes the margin.
        /// </summary>
        int mark = -1;
        public HighlightEditor()
        {
            // Adds the Scintilla editor as a docked child so it covers the whole control.
            if (!DesignMode)
            {
                Controls.Add(Editor);
                Editor.Parent = this;
                Editor.Dock = DockStyle.Fill;
            }

            // INITIAL VIEW CONFIG
            Editor.Font = new Font("Consolas", 12);
            // Initial caret-line colour; it is made translucent further down in the constructor.
            Editor.CaretLineBackColor = Color.FromArgb(255, 255, 192);
            Editor.AutoCAutoHide = true;
            Editor.TextChanged += Scintilla_TextChanged;
            // Installs the built-in menu; only this menu's Opening event is forwarded through
            // OnMenuOpening.
            Editor.ContextMenuStrip = contextMenuStripHighlightText21;
            contextMenuStripHighlightText21.Opening += ContextMenuStripRichText1_Opening;

            // EVENTS
            Editor.CharAdded += HighlightEditor_CharAdded;
            Editor.UpdateUI += HighlightEditor_UpdateUI;

            // New lines typed in the editor use CR LF.
            Editor.EolMode = Eol.CrLf;

            MyFindReplace = new FindReplace() { Scintilla = Editor };

            // The autocomplete menu attaches to the editor through a wrapper; its item list comes
            // from SetAutoCompleteList.
            AutoComplete.TargetControlWrapper = new ScintillaWrapper(Editor);

            Editor.DoubleClick += Editor_DoubleClick;

            // some custom indicators for QuickFindMarkerHighlight
            Indicator remark_ind= Editor.Indicators[17];
            // Slot 17 is filled over the caret line by HighlightEditor_UpdateUI and cleared over
            // the whole document by ClearAllMark.
            remark_ind.ForeColor = Color.FromArgb(232, 232, 255);
            remark_ind.Alpha = 100;
            remark_ind.Style = IndicatorStyle.RoundBox;
            remark_ind.Under = true;

            _indicator = Editor.Indicators[16];
            _indicator.ForeColor = Color.Red;
            _indicator.Alpha = 100;
            _indicator.Style = IndicatorStyle.RoundBox;
            _indicator.Under = true;
            // Slot 16 starts as the current indicator, so fills made without first switching slots
            // go there.
            Editor.IndicatorCurrent = _indicator.Index;

            // Slot 23 is written only by MarkText and is kept separate from the slots that
            // ClearAllMark clears.
            var find_ind = Editor.Indicators[23];
            find_ind.ForeColor = Color.Red;
            find_ind.Alpha = 150;
            find_ind.Style = IndicatorStyle.RoundBox;
            find_ind.Under = true;

            LostFocus += HighlightEditor_LostFocus;
            Editor.LostFocus += HighlightEditor_LostFocus;

            Editor.InternalFocusFlag = true;
            // Reuses the caret-line colour set above with alpha 60, so the highlighted line stays
            // translucent.
            Editor.CaretLineBackColor = Color.FromArgb(60, Editor.CaretLineBackColor);
            // A caret period of 0 stops the caret from blinking.
            Editor.CaretPeriod = 0;
            Editor.ZoomChanged += Editor_ZoomChanged;
        }

        /// <summary>
        /// Resets Zoom to 1 after every zoom change, so a zoom made from the keyboard or mouse
        /// wheel does not last.
        /// </summary>
        private void Editor_ZoomChanged(object sender, EventArgs e)
        {
            Editor.Zoom = 1;
        }

        private void HighlightEditor_LostFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Forwards to the inner editor; Text, SetText and SetHightlightText lift this flag for a
        /// moment so that code can still replace the content.
        /// </summary>
        [Description("是否开启只读模式")]
        public bool ReadOnly
        {
            get
            {
                return Editor.ReadOnly;
            }
            set
            {
                Editor.ReadOnly = value;
            }
        }

        /// <summary>
        /// The border belongs to the inner editor, not to this control.
        /// </summary>
        [DefaultValue(BorderStyle.Fixed3D)]
        [Category("Appearance")]
        [Description("编辑器边框.")]
        public BorderStyle BorderStyle
        {
            get
            {
                return Editor.BorderStyle;
            }
            set
            {
                Editor.BorderStyle = value;
            }
        }

        /// <summary>
        /// When true, ShowFind and ShowReplace only raise OnCustomShowFind or OnCustomShowReplace
        /// and do not open the built-in window.
        /// </summary>
        [Description("是否使用自定义搜索功能")]
        public bool UseCustomShowFindReplace{ get; set; }

        /// <summary>
        /// When true, ShowGotoLine only raises OnCustomShowGotoLine.
        /// </summary>
        [Description("是否使用自定义定位行功能")]
        public bool UseCustomGotoLine { get; set; }


        /// <summary>
        /// Setting the font updates the base control, the inner editor and every editor style
        /// except style 38, so lexer colouring keeps the same typeface and size.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(typeof(Font), "Consolas, 14pt")]
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;

                // Sync with inner scintilla
                Editor.Font = value;

                for (int i = 0; i < Editor.Styles.Count; i++)
                {
                    if (i == 38) continue;

                    SetStyleFont(i, value);
                }
            }
        }

        /// <summary>
        /// Copies name, point size, bold, italic and underline from a Font onto one Scintilla
        /// style; colours set by the lexer are not touched.
        /// </summary>
        private void SetStyleFont(int index, Font font)
        {
            Editor.Styles[index].Font = font.Name;
            Editor.Styles[index].SizeF = font.SizeInPoints;
            Editor.Styles[index].Bold = font.Bold;
            Editor.Styles[index].Italic = font.Italic;
            Editor.Styles[index].Underline = font.Underline;
        }

        /// <summary>
        /// Reads the editor selection with trailing NUL characters removed; setting it replaces the
        /// current selection with the given text.
        /// </summary>
        public string SelectedText
        {
            get
            {
                string selectstr = Editor.SelectedText.TrimEnd('\0');
                if (selectstr == "\0")
                    selectstr = "";
                return selectstr;
            }
            set
            {
                Editor.ReplaceSelection(value);
            }
        }
        /// <summary>
        /// The setter lifts ReadOnly for the assignment and restores it afterwards, because a
        /// read-only Scintilla document does not accept new text.
        /// </summary>
        public override string Text
        {
            get
            {
                return Editor.Text;
            }
            set
            {
                var need_restore_readonly = Editor.ReadOnly;
                if (need_restore_readonly)
                    Editor.ReadOnly = false;
                Editor.Text = value;
                if (need_restore_readonly)
                    Editor.ReadOnly = true;
            }
        }

        /// <summary>
        /// Re-raises the editor's double-click as this control's DoubleClick event.
        /// </summary>
        private void Editor_DoubleClick(object sender, DoubleClickEventArgs e)
        {
            this.OnDoubleClick(new EventArgs());
        }

        /// <summary>
        /// Passes the built-in menu's CancelEventArgs through, so a handler can set Cancel to stop
        /// the menu from opening.
        /// </summary>
        private void ContextMenuStripRichText1_Opening(object sender, CancelEventArgs e)
        {
            OnMenuOpening?.Invoke(sender, e);
        }

        /// <summary>
        /// Builds a string of len spaces; auto-indentation inserts it at the caret.
        /// </summary>
        string Indent(int len)
        {
            string str = "";
            for(int i = 0; i < len; i++) 
                str += " ";
            return str;
        }
        /// <summary>
        /// Runs after each editor UI update. For updates other than content changes it refreshes
        /// the selection marks, the brace pair and the current-line band. It then applies any
        /// pending auto-indentation recorded by HighlightEditor_CharAdded.
        /// </summary>
        private void HighlightEditor_UpdateUI(object sender, UpdateUIEventArgs e)
        {
            if (e.Change != UpdateChange.Content)
            {
                string selected = SelectedText;
                int nowlocation = Editor.SelectionStart;
                string a = nowlocation.ToString() + "|" + selected.Length.ToString();
                // Marks are cleared and rebuilt only when the selection's start or length has
                // changed, so scrolling alone keeps the existing marks.
                if (a != last_selected)
                {
                    ClearAllMark();
                    last_selected = a;
                    if (AutoMark)
                    {
                        MarkWord(selected);
                    }
                    OnSelectedChanged?.Invoke(this, EventArgs.Empty);
                }
                {
                    // Is there a brace at or just before the caret
                    if (selected.Length == 0)
                    {
                        // Switches back to slot 16, since MarkWord or ClearAllMark may have left a
                        // different slot current.
                        Editor.IndicatorCurrent = _indicator.Index;
                        // Checks the character at the caret first; if it is not part of a brace
                        // pair, it tries the character just before, so "(x)|" with the caret after
                        // ")" still marks both parentheses.
                        int bracePos = Editor.BraceMatch(nowlocation);

                        if (bracePos>=0)
                        {
                            Editor.IndicatorFillRange(bracePos, 1);
                            Editor.IndicatorFillRange(nowlocation, 1);
                        }
                        else if (nowlocation - 1 >= 0)
                        {
                            bracePos = Editor.BraceMatch(nowlocation - 1);
                            if (bracePos >= 0)
                            {
                                Editor.IndicatorFillRange(bracePos, 1);
                                Editor.IndicatorFillRange(nowlocation - 1, 1);
                            }
                        }
                    }

                    // Redraw the current line
                    int currentPos = Editor.CurrentPosition;
                    var currentLine = Editor.LineFromPosition(currentPos);
                    // Slot 17 is filled over the whole caret line on every non-content update; the
                    // earlier ClearAllMark on a selection change removed the band from the line
                    // the caret left.
                    Editor.IndicatorCurrent = 17;
                    Editor.IndicatorFillRange(Editor.Lines[currentLine].Position, Editor.Lines[currentLine].Length);
                }
            }
            if (LastProcessedChar != 0)
            {
                int currentPos = Editor.CurrentPosition;
                var cur_line = Editor.LineFromPosition(currentPos);
                if (cur_line >= 1 && LastProcessedChar == 10)
                {
                    string last_line = Editor.Lines[cur_line-1].Text.Trim();
                    if (last_line.Length >= 1)
                    {
                        // If the previous line, trimmed, ends with one of "{(<[", the new line is
                        // indented 4 spaces deeper, for example 8 spaces after "    if (x) {".
                        // When the new line already starts with "}", it keeps the outer level so
                        // the brace lines up.
                        if ("{(<[".IndexOfEx(last_line.Substring(last_line.Length - 1, 1)) >= 0)
                        {
                            if (Editor.Lines[cur_line].Text.Trim().StartsWith("}")) 
                            {
                                Editor.ReplaceSelection(Indent(Editor.Lines[cur_line - 1].Indentation));
                            }
                            else
                            {
                                Editor.ReplaceSelection(Indent(Editor.Lines[cur_line - 1].Indentation + 4));
                            }
                        }
                        else
                        {
                            // Any other non-blank previous line passes its own indentation on
                            // unchanged.
                            Editor.ReplaceSelection(Indent(Editor.Lines[cur_line-1].Indentation));
                        }
                    }
                    else
                    {//向后查找非空行
                        // The previous line is blank, so this walks further up to the nearest
                        // non-blank line and applies the same rule to it, down to line 0. If no
                        // non-blank line is found, no indentation is inserted.
                        for(int i = cur_line-2;i>=0;i--)
                        {
                            last_line = Editor.Lines[i].Text.Trim();
                            if (last_line.Length >= 1)
                            {
                                if ("{(<[".IndexOfEx(last_line.Substring(last_line.Length - 1, 1)) >= 0)
                                {
                                    if (Editor.Lines[cur_line].Text.Trim().StartsWith("}"))
                                    {
                                        Editor.ReplaceSelection(Indent(Editor.Lines[i].Indentation));
                                        break;
                                    }
                                    else
                                    {
                                        Editor.ReplaceSelection(Indent(Editor.Lines[i].Indentation + 4));
                                        break;
                                    }
                                }
                                else
                                {
                                    Editor.ReplaceSelection(Indent(Editor.Lines[i].Indentation));
                                    break;
                                }
                            }
                        }
                    }
                }
                // Reset
                LastProcessedChar = 0;
            }
        }
        /// <summary>
        /// Ctrl+S raises OnSaveKeyHappen and Ctrl+F opens find. The other Ctrl combinations listed
        /// here return true, which marks the key as handled so the base processing is skipped and
        /// they do nothing.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            if (keyData == (Keys.Control | Keys.S))
            {
                OnSaveKeyHappen?.Invoke(this,new EventArgs());
                return true;
            }//保存
            else if (keyData == (Keys.Control | Keys.F))
            {
                ShowFind();
                return true;
            }
            else if (keyData == (Keys.Control | Keys.B))
            {
                return true;
            }
            else if (keyData == (Keys.Control | Keys.M))
            {
                return true;
            }
            else if (keyData == (Keys.Control | Keys.N))
            {
                return true;
            }
            else if (keyData == (Keys.Control | Keys.J))
            {
                return true;
            }
            else if (keyData == (Keys.Control | Keys.Q))
            {
                return true;
            }
            else if (keyData == (Keys.Control | Keys.U))
            {
                return true;
            }
            else if (keyData == (Keys.Control | Keys.I))
            {
                return true;
            }
            else if (keyData == (Keys.Control | Keys.P))
            {
                return true;
            }
            else if (keyData == (Keys.Control | Keys.W))
            {
                return true;
            }
            else if (keyData == (Keys.Control | Keys.E))
            {
                return true;
            }
            // Any key not listed above goes through the normal Control handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Records the character only; the indentation that depends on it waits until the next
        /// UpdateUI, after the editor has placed the caret on the new line.
        /// </summary>
        private void HighlightEditor_CharAdded(object sender, CharAddedEventArgs e)
        {
            LastProcessedChar = e.Char;
        }
        #region Scroll and clipping frame

        /// <summary>
        /// Raises this control's TextChanged, then resizes the line-number margin, but only when
        /// the number of digits in the line count changes. With 120 lines the width is 3, so the
        /// margin is measured for "9999", one digit of headroom, plus 2 pixels.
        /// </summary>
        private void Scintilla_TextChanged(object sender, EventArgs e)
        {
            // Calling the base OnTextChanged lets subscribers to this control's TextChanged see
            // edits made inside the inner editor.
            base.OnTextChanged(e);
            if (LineNumberOn)
            {
                var s = (Scintilla)sender;
                var old_width = mark;
                var new_width = s.Lines.Count.ToString().Length;
                if (new_width == old_width)
                    return;

                // There must be a better way, but this allows for setting space a margin width
                // that supports the equivalent of 9999 because of the extra "9". 2 pixels padding are added for "safety".
                s.Margins[0].Width = s.TextWidth(Style.LineNumber, new string('9', new_width + 1)) + 2;
                mark = new_width;
            }
        }
        #endregion

        /// <summary>
        /// Treats a trimmed line as a function header when it starts with public, private,
        /// protected or const in any letter case, or when it contains "(" and ")" after the first
        /// character together with "function".
        /// </summary>
        private bool IsFunLine(string line)
        {
            //方法1
            if (line.StartsWith("public", StringComparison.OrdinalIgnoreCase)
                    || line.StartsWith("private", StringComparison.OrdinalIgnoreCase)
                    || line.StartsWith("protected", StringComparison.OrdinalIgnoreCase)
                    || line.StartsWith("const", StringComparison.OrdinalIgnoreCase))
                return true;
            //方法2
            if (line.IndexOfEx("(") > 0 && line.IndexOfEx(")") > 0 && line.IndexOfEx("function") >= 0) 
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Searches the whole document for the text using the editor's current search flags and
        /// scrolls so the first match is the top visible line; the selection and caret are left
        /// unchanged.
        /// </summary>
        public void FindText(string FindText)
        {
            // Find the word
            Editor.TargetStart = 0;
            Editor.TargetEnd = Editor.TextLength;
            int found = Editor.SearchInTarget(FindText);
            if (found >= 0)
            {
                Editor.FirstVisibleLine = Editor.LineFromPosition(found);
            }
        }

        /// <summary>
        /// Finds the function-like line closest to the caret of high_editor, which may be a
        /// different editor. It uses the first visible line when the caret is at position 0. It
        /// returns the trimmed line text and puts its line index in fun_line_num, or returns "" and
        /// -1 when none exists.
        /// </summary>
        public string GetNearestFunLineStr(HighlightEditor high_editor,out int fun_line_num)
        {
            var curline = high_editor.Editor.CurrentPosition==0?high_editor.Editor.FirstVisibleLine:high_editor.Editor.LineFromPosition(high_editor.Editor.CurrentPosition);
            var lines = high_editor.Editor.Lines;
            string pre_fun_str = "";
            var pre_fun_line = -1;
            // The upward scan includes the current line itself.
            for (int i = curline; i >= 0; i--)
            {
                var line = lines[i].Text.Trim();
                if (IsFunLine(line))
                {
                    pre_fun_str = line;
                    pre_fun_line = i;
                    break;
                }
            }
            string next_fun_line = "";
            int next_fun_line_num = -1;
            // Searches downward only when no header was found above or the one above is more than
            // 3 lines away; otherwise the header above wins.
            if (pre_fun_line==-1 || curline-pre_fun_line>3)
            {
                for (int i = curline+1; i < lines.Count; i++)
                {
                    var line = lines[i].Text.Trim();
                    if (IsFunLine(line))
                    {
                        next_fun_line = line;
                        next_fun_line_num = i;
                        break;
                    }
                }
            }
            string ret_str;

            if (next_fun_line_num==-1)
            {
                ret_str = pre_fun_str;
                fun_line_num= pre_fun_line;
            }
            else if (pre_fun_line == -1)
            {
                ret_str = next_fun_line;
                fun_line_num = next_fun_line_num;
            }
            else if(curline- pre_fun_line > next_fun_line_num - curline) 
            {
                ret_str = next_fun_line;
                fun_line_num = next_fun_line_num;
            }
            else
            {
                ret_str = pre_fun_str;
                fun_line_num = pre_fun_line;
            }
            return ret_str;
        }
        /// <summary>
        /// Scrolls this editor so that it shows the function where the caret of high_editor sits,
        /// by searching this document for the same header text. It returns the new first visible
        /// line, or 0 when nothing was found or high_editor is at the very top.
        /// </summary>
        public int GotoSameLocation(HighlightEditor high_editor)
        {
            if (high_editor.Editor.CurrentPosition == 0 && high_editor.Editor.FirstVisibleLine == 0)
                return 0;
            int firstshowline = 0;
            var curline = high_editor.Editor.CurrentPosition == 0 ? high_editor.Editor.FirstVisibleLine : high_editor.Editor.LineFromPosition(high_editor.Editor.CurrentPosition);
            var lines = high_editor.Editor.Lines;
            string fun_str;
            int fun_line_num;
            // The nearest header line is looked up in high_editor; only the search that follows
            // runs on this editor.
            fun_str = GetNearestFunLineStr(high_editor, out fun_line_num);
            if (fun_line_num >= 0)
            {
                Editor.TargetStart = 0;
                Editor.TargetEnd = Editor.TextLength;
                int found = Editor.SearchInTarget(fun_str);
                if (found >= 0)
                {
                    Editor.FirstVisibleLine = Editor.LineFromPosition(found);
                    firstshowline = Editor.FirstVisibleLine;
                }
                else
                {
                    // When the full header text is absent here, a shorter text built by GetStr
                    // with "(" as its end marker is searched instead, and an empty result skips
                    // that second search.
                    string fun_name_str = fun_str.GetStr("", "(");
                    if (fun_name_str.Length>0)
                    {
                        found = Editor.SearchInTarget(fun_name_str);
                        if (found >= 0)
                        {
                            Editor.FirstVisibleLine = Editor.LineFromPosition(found);
                            firstshowline = Editor.FirstVisibleLine;
                        }
                    }
                }
                
            }
            return firstshowline;
        }
        /// <summary>
        /// Fills slot 23 over every non-overlapping occurrence of search_text in the whole text,
        /// without the word-boundary checks that MarkWord applies. Earlier slot-23 marks are kept,
        /// and an empty search_text clears them all and restores the previously current indicator.
        /// </summary>
        public void MarkText(string search_text)
        {
            if (search_text.Length == 0)
            {
                var old_index = Editor.IndicatorCurrent;
                Editor.IndicatorCurrent = 23;
                Editor.IndicatorClearRange(0, Editor.TextLength);
                Editor.IndicatorCurrent = old_index;
                return;
            }
            string text = Editor.Text;
            int ms = search_text.Length;
            int mc = text.Length;

            int ic = text.IndexOfEx(search_text);

            // Scanning continues from the end of each match, so "aaaa" searched for "aa" is marked
            // twice, not three times.
            while (ic != -1)
            {
                Editor.IndicatorCurrent = 23;
                Editor.IndicatorFillRange(ic, ms);
                ic = text.IndexOfEx(search_text, ic + ms);
            }
        }
        /// <summary>
        /// Marks every whole-word occurrence of search_text with slot 16. Text that contains a line
        /// break, or that fails IsEngOrNum once underscores are removed, is not marked; a
        /// one-character selection of that kind marks its brace pair instead.
        /// </summary>
        public void MarkWord(string search_text)
        {
            if (search_text.Length == 0)
            {
                ClearAllMark();
                return;
            }
            if (search_text.IndexOfEx("\n") >= 0 || !search_text.Replace("_","").IsEngOrNum()) 
            {
                ClearAllMark();
                if (search_text.Length == 1)
                {
                    // A single non-word character is treated as a possible brace, and its pair is
                    // found from the selection start.
                    var bracepos = Editor.BraceMatch(Editor.SelectionStart);

                    if (bracepos >= 0)
                    {
                        Editor.IndicatorCurrent = _indicator.Index;
                        Editor.IndicatorFillRange(bracepos, 1);
                        Editor.IndicatorFillRange(Editor.SelectionStart, 1);
                    }
                }
                return;
            }
            int tcount = 0;
            string text = Editor.Text;
            int ms = search_text.Length;
            int mc = text.Length;
            int ic = text.IndexOf(search_text);
            while (ic != -1)
            {
                // The preceding character is checked only when it exists. A match at offset 0
                // therefore has a word start.
                if (ic > 0)
                {
                    // A letter, digit or underscore just before the match means it sits inside a
                    // longer identifier, so it is skipped. For example, selecting "id" in "pid +
                    // id" skips the match inside "pid".
                    var pre_char = text.Substring(ic - 1, 1)[0];
                    if((pre_char >= 'a' && pre_char <= 'z') ||
                        (pre_char >= 'A' && pre_char <= 'Z') ||
                        (pre_char >= '0' && pre_char <= '9') ||
                        pre_char == '_')
                    {
                        ic = text.IndexOf(search_text, ic + ms);
                        continue;
                    }
                }
                // The character after the match is checked only when one exists, so a match that
                // ends the text counts as having a word end.
                if (ic+ms <= mc-1)
                {
                    var end_char = text.Substring(ic + ms, 1)[0];
                    if ((end_char >= 'a' && end_char <= 'z') ||
                   (end_char >= 'A' && end_char <= 'Z') ||
                   (end_char >= '0' && end_char <= '9') ||
                   end_char == '_')
                    {
                        ic = text.IndexOf(search_text, ic + ms);
                        continue;
                    }
                }

                tcount++;
                Editor.IndicatorCurrent = _indicator.Index;
                Editor.IndicatorFillRange(ic, ms);
                ic = text.IndexOf(search_text, ic + ms);
            }
            // One match means only the selection itself was found, so nothing else is marked and
            // the fill is removed again.
            if (tcount == 1) 
            {
                ClearAllMark();
                return;
            }
        }
        /// <summary>
        /// Clears slots 17 and 16 over the whole document, which removes the caret-line band, brace
        /// marks and word marks but leaves MarkText's slot 23. The previously current indicator is
        /// then restored.
        /// </summary>
        public void ClearAllMark()
        {
            var old_index = Editor.IndicatorCurrent;
            Editor.IndicatorCurrent = 17;
            Editor.IndicatorClearRange(0, Editor.TextLength);
            Editor.IndicatorCurrent = _indicator.Index;
            Editor.IndicatorClearRange(0, Editor.TextLength);
            Editor.IndicatorCurrent = old_index;
        }

        /// <summary>
        /// Reapplies highlighting to the current text under a new format.
        /// </summary>
        public void SetHightlightText(string format)
        {
            SetHightlightText(Text, format);
        }
        /// <summary>
        /// Replaces the text, then chooses a lexer by treating format as a file extension on a
        /// placeholder file name; "c#" is mapped to "cs" first. Any exception from the lookup or
        /// lexer creation leaves the text uncoloured and sets CurHighliteLang to Unknown.
        /// </summary>
        public void SetHightlightText(string text,string format)
        {
            var restore_readonly = Editor.ReadOnly;
            if (restore_readonly)
                Editor.ReadOnly = false;
            Editor.Text = text;
            var temp_format = format;
            if (temp_format == "c#")
                temp_format = "cs";
            try
           {
                var a = LexerFileExtensions.LexerTypeFromFileName("1." + temp_format);
                CurHighliteLang = a;
                // CurHighliteLang was set just before this call; if the call throws, the catch
                // overwrites it with Unknown.
                ScintillaLexers.CreateLexer(Editor, a, true);
            }
            catch(Exception ) 
            {
                CurHighliteLang = LexerType.Unknown;
            }
            if (restore_readonly)
                Editor.ReadOnly = true;
            // Reapplies the control's font to the editor and to every style except 38 after the
            // lexer has set up its styles, so highlighted text keeps the control's typeface and
            // size.
            Editor.Font = Font;

            for (int i = 0; i < Editor.Styles.Count; i++)
            {
                if (i == 38) continue;

                SetStyleFont(i, Font);
            }
        }
        #region CustomShowAboutHandler

        /// <summary>
        /// Same as assigning Text: ReadOnly is lifted for the assignment and then restored.
        /// </summary>
        public void SetText(string text)
        {
            var restore_readonly = Editor.ReadOnly;
            if (restore_readonly)
                Editor.ReadOnly = false;
            Editor.Text = text;
            if (restore_readonly)
                Editor.ReadOnly = true;
        }

        #endregion

        #region Search
        /// <summary>
        /// 展示查找替换窗口
        /// </summary>
        public void ShowFind()
        {
            if (UseCustomShowFindReplace)
            {
                OnCustomShowFind?.Invoke(this, new EventArgs());
                return;
            }
            MyFindReplace.ShowFind(0);
        }
        /// <summary>
        /// 展示替换窗口
        /// </summary>
        public void ShowReplace()
        {
            if (UseCustomShowFindReplace)
            {
                OnCustomShowReplace?.Invoke(this, new EventArgs());
                return;
            }
            MyFindReplace.ShowFind(1);
        }
        #endregion

        /// <summary>
        /// 展示跳转行窗口
        /// </summary>
        public void ShowGotoLine()
        {
            if (UseCustomGotoLine)
            {
                OnCustomShowGotoLine?.Invoke(this, new EventArgs());
                return;
            }

            GoTo myform = new GoTo(Editor);
            myform.ShowGoToDialog();
        }

        /// <summary>
        /// Returns the first built-in menu item whose Tag, as a string, equals tag; items without a
        /// Tag are skipped, and null is returned when nothing matches.
        /// </summary>
        public ToolStripItem GetMenuItem(string tag)
        {
            for (int i = 0; i < contextMenuStripHighlightText21.Items.Count; i++) 
            {
                var item = contextMenuStripHighlightText21.Items[i];
                if (item.Tag != null && tag == item.Tag.ToString())
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Replaces the autocomplete menu's item list.
        /// </summary>
        public void SetAutoCompleteList(List<string> list)
        {
            AutoComplete.SetAutocompleteItems(list);
        }

        /// <summary>
        /// Both helpers add to the built-in menu, even after ContextMenuStrip has been set to a
        /// different menu.
        /// </summary>
        public ToolStripSeparator AddSeparatorMenu()
        {
            return contextMenuStripHighlightText21.AddSeparatorMenu();
        }
        public ToolStripMenuItem AddMenu(string name,string tag) 
        {
            return contextMenuStripHighlightText21.AddMenu(name, tag);
        }

        /// <summary>
        /// Reads and sets the inner editor's menu. A replacement menu is not wired to
        /// OnMenuOpening, which forwards only the built-in menu's Opening event.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return Editor.ContextMenuStrip;
            }
            set
            {
                Editor.ContextMenuStrip = value;
            }
        }
    }
}
