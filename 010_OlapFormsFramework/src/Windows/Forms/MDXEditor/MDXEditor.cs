/*
 * Extends RichTextBox into an MDX editor that re-highlights its text as RTF after each change and
 * keeps its own undo and redo stacks of RTF snapshots. OnTextChanged passes the plain text through
 * the highlighter, which works through an RtfParser built over this control. It then restores the
 * caret, selection and scroll position and records a snapshot through AddUndoState. Texts over
 * 25000 characters skip highlighting. The flags mRtfParsing, mMakingUndo and mUpdatedByCode keep
 * the control's own Rtf assignments from going through that path again, and BeginUpdate and
 * EndUpdate nest through a counter that stops redrawing and control events. Mouse and drag
 * overrides either move selected text within the editor or insert identifiers dropped from
 * metadata and MDX item sources.
 */
#region Using directives

using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using OlapFormsFramework.Common;

using FrameworkBase.Utils.Highlight;

#endregion

// ReSharper disable once CheckNamespace
namespace OlapFormsFramework.Windows.Forms.MDXEditor
{
    /// <summary>
    /// MDXEditor control based to RichTextBox
    /// </summary>
    public sealed class MDXEditor : RichTextBox
    {
        #region Fields

        //CanUndo method was gone away without saying of good morning,
        //  thus have to use custom stack for Undo operations.
        private bool mUpdatedByCode;
        /// <summary>
        /// Text selected at mouse-down; while it is non-null, the next mouse move with the left
        /// button held starts a drag with it.
        /// </summary>
        private string mDraggedTextBuffer;
        /// <summary>
        /// True while MakeUndo or MakeRedo assigns a snapshot's Rtf, so OnTextChanged lets that
        /// change pass without highlighting or recording it.
        /// </summary>
        private bool mMakingUndo;
        /// <summary>
        /// Start and length of the selection captured at mouse-down; OnDragDrop removes this range
        /// when an internal drag lands outside it.
        /// </summary>
        private int mDraggedItemLength;
        private int mDraggedItemStart;
        /// <summary>
        /// Receives states popped by MakeUndo; AddUndoState empties it whenever a new state is
        /// recorded.
        /// </summary>
        private Stack<State> mRedoBuffer;
        /// <summary>
        /// Its top is always the state currently shown, which is why MakeUndo and UndoEnabled
        /// require at least two entries.
        /// </summary>
        private Stack<State> mUndoBuffer;

        /// <summary>
        /// Overload used with EM_GETSCROLLPOS and EM_SETSCROLLPOS, which read and write the scroll
        /// offset through the point.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref Point lParam);

        /// <summary>
        /// Overload used for WM_SETREDRAW and EM_SETEVENTMASK, where the result of EM_SETEVENTMASK
        /// is the previous mask.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        private readonly MdxHighlighter mMdxHighlighter;
        /// <summary>
        /// Event mask saved by the outermost BeginUpdate and restored by the matching EndUpdate.
        /// </summary>
        private int mUpdateLockEventMask;
        private readonly RtfParser mRtfParser;
        /// <summary>
        /// True while the control itself assigns highlighted Rtf, so OnTextChanged does not parse
        /// the same text a second time.
        /// </summary>
        private bool mRtfParsing;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; only the transitions between 0 and 1 touch redraw
        /// and the event mask.
        /// </summary>
        private int mUpdateLocks;
        /// <summary>
        /// True when a drag starts inside the editor; OnDragEnter sets it false for recognised
        /// external objects, and OnMouseMove sets it false once DoDragDrop returns.
        /// </summary>
        private bool mInternalDrag = true;
        /// <summary>
        /// Once true, AddUndoState stops pushing the empty base state below the recorded one.
        /// </summary>
        private bool mClearUndoBuffer;
        /// <summary>
        /// Ratio of the Y last sent to the target Y, learned by SetScrollPosition and used as the
        /// next starting guess. Example: if sending 220 landed on a target of 200, the ratio is
        /// 1.1, and the next target of 400 starts by sending 440.
        /// </summary>
        private double mPositionMoveCoefficient = 1d;

        #endregion

        #region Constructor/Destructor

        public MDXEditor()
        {
            InitControl();
            AllowDrop = true;
            InitObjects();
            GiveFeedback += FormsFramework.Utils.DragCursorHelper.SetCursorFeedback;
            // The highlighter reads through the parser, which is built over this control;
            // OnTextChanged and the Text setter both use the highlighter.
            mRtfParser = new RtfParser(this);
            mMdxHighlighter = new MdxHighlighter(mRtfParser);
        }

        public MDXEditor(IContainer aContainer) : this()
        {
            aContainer.Add(this);
        }

        #endregion

        #region Methods

        private void InitControl()
        {
            // Layout is suspended around the font change and resumed without forcing a layout
            // pass.
            SuspendLayout();

            try
            {
                // hardcoded mdx font\size
                Font = FormsFramework.Utils.FontUtils.FontCreate("Courier New", 8.0f, FontStyle.Regular);
                WordWrap = false;
            }
            finally
            {
                ResumeLayout(false);
            }
        }

        private void InitObjects()
        {
            mUndoBuffer = new Stack<State>();
            mRedoBuffer = new Stack<State>();
        }

        /// <summary>
        /// Replaces the selection with clipboard text only, preferring Unicode over plain text, so
        /// any rich formatting on the clipboard is not pasted. If the clipboard cannot be read or
        /// holds neither format, nothing changes.
        /// </summary>
        private void PasteNative()
        {
            try
            {
                IDataObject vData = Clipboard.GetDataObject();

                if (vData == null)
                    return;

                // Attempt to retrieve Unicode text from the clipboard
                if (vData.GetDataPresent(DataFormats.UnicodeText))
                    SelectedText = vData.GetData(DataFormats.UnicodeText).ToString();
                else if (vData.GetDataPresent(DataFormats.Text))
                    SelectedText = vData.GetData(DataFormats.Text).ToString();
            }
            catch (ExternalException)
            {
            }
        }

        /// <summary>
        /// Выбрать скобки, внутри которых курсор
        /// Select parentheses, which inside cursor
        /// </summary>
        /// <param name="aCursorIndex"></param>
        private void SelectParenthesesIndex(int aCursorIndex)
        {
            // Selects the whole '<<...>>' token around the cursor, delimiters included. Example:
            // in 'a <<X>> b' with the cursor at 4, the backward scan finds '<<' at 2, so start is
            // 2; the forward scan finds '>>' at 5, so close is 6; Select(2, 5) picks '<<X>>'.
            var vStringStartIndex = 0;
            var vStringCloseIndex = 0;
            int vStringCounter = 0;
            var vStrChars = Text.ToCharArray();
            // Backward scan: a '<<' found first fixes the start, while a '>>' met first means the
            // cursor is outside any open token, and the method returns without selecting.
            for (var vMIdxStart = aCursorIndex; vMIdxStart > 0; vMIdxStart--)
            {
                // With the cursor at the very end of the text nothing is matched, the counter
                // stays 0 and no selection is made.
                if (aCursorIndex != vStrChars.Length)
                {
                    if (vStrChars[vMIdxStart].Equals('<') && vStrChars[vMIdxStart - 1].Equals('<'))
                    {
                        vStringStartIndex = vMIdxStart - 1;
                        vStringCounter++;
                        break;
                    }

                    if (vMIdxStart >= 2 && vStrChars[vMIdxStart - 1].Equals('>') && vStrChars[vMIdxStart - 2].Equals('>'))
                    {
                        // founded closed '>>' without open '<<'
                        return;
                    }
                }
            }

            // Forward scan starts one character before the cursor so that a '>>' straddling the
            // caret is found; a new '<<' met before any '>>' ends the search without selecting.
            if (vStringCounter == 1)
            {
                for (var vMIdx = aCursorIndex - 1; vMIdx < (vStrChars.Length - 1); vMIdx++)
                {
                    if (vStrChars[vMIdx].Equals('>') && vStrChars[vMIdx + 1].Equals('>'))
                    {
                        vStringCloseIndex = vMIdx + 1;
                        vStringCounter++;
                        break;
                    }

                    if (vMIdx < (vStrChars.Length - 2) && vStrChars[vMIdx + 1].Equals('<') && vStrChars[vMIdx + 2].Equals('<'))
                    {
                        // founded new open '<<' without closed '>>'
                        return;
                    }
                }
            }

            // Both delimiters were found, so the selection runs from the first '<' to the last '>'
            // inclusive.
            if (vStringCounter == 2)
                Select(vStringStartIndex, vStringCloseIndex - vStringStartIndex + 1);
        }

        private void AddUndoState(object sender, EventArgs e)
        {
            // Nothing is recorded while the editor cannot be edited.
            if (ReadOnly || !Enabled)
                return;

            // Blocks nested entry while this method itself changes the colour and the selection
            // below.
            if (mUpdatedByCode) 
                return;

            mUpdatedByCode = true;
            try
            {
                BeginUpdate();
                // With an empty selection, SelectionColor sets the colour for newly typed text, so
                // typing at the caret starts in black rather than in a highlighted token's colour;
                // the caret is then put back with zero length.
                int vChecked = SelectionStart;
                Refresh();
                this.SelectionColor = Color.Black;
                SelectionStart = vChecked;
                SelectionLength = 0;
                // Only on the first recording since construction is an empty base state pushed
                // beneath the current one, so undo can return to an empty editor. Text and
                // LoadFile set the flag beforehand, which makes their content the bottom state
                // instead.
                if (!mClearUndoBuffer)
                {
                    //add atleast one state to stack
                    mClearUndoBuffer = true;
                    mUndoBuffer.Push(new State(String.Empty, 0, 0));
                }
                // The current RTF and caret become the stack top, and any new edit discards the
                // redo history.
                mUndoBuffer.Push(new State(Rtf, vChecked, 0));
                mRedoBuffer.Clear();
            }
            finally
            {
                EndUpdate();
                mUpdatedByCode = false;
            }
        }

        private Point GetScrollPosition()
        {
            var vPosition = new Point();
            SendMessage(Handle, EM_GETSCROLLPOS, 0, ref vPosition);
            return vPosition;
        }

        private void SetScrollPosition(Point aPosition)
        {
            // The target is clamped to non-negative values, while X is sent exactly as passed;
            // only Y is corrected.
            var vPosition = aPosition;
            // minimal adjust
            if (vPosition.Y < 0)
                vPosition.Y = 0;
            if (vPosition.X < 0)
                vPosition.X = 0;
            var wScrollContainer = aPosition;
            // The first attempt scales the target by the learned coefficient, because the control
            // may settle on a different Y than the one requested.
            wScrollContainer.Y = (int)(vPosition.Y * mPositionMoveCoefficient);
            Point vNewPosition;
            // keep original
            vNewPosition = aPosition;
            SendMessage(Handle, EM_SETSCROLLPOS, 0, ref wScrollContainer);
            SendMessage(Handle, EM_GETSCROLLPOS, 0, ref vNewPosition);
            var vIterationsCount = 0;
            var vIterationsLimit = 100;
            // Each round moves the sent Y by about half of the remaining error, plus one. Example:
            // target 200 reported as 180 raises the sent Y by 11. The loop stops once the reported
            // Y matches the target or after 100 rounds.
            while (vNewPosition.Y != vPosition.Y)
            {
                if (vNewPosition.Y > vPosition.Y)
                    wScrollContainer.Y -= ((vNewPosition.Y - vPosition.Y) / 2) - 1;
                else if (vNewPosition.Y < vPosition.Y)
                    wScrollContainer.Y += ((vPosition.Y - vNewPosition.Y) / 2) + 1;

                SendMessage(Handle, EM_SETSCROLLPOS, 0, ref wScrollContainer);
                SendMessage(Handle, EM_GETSCROLLPOS, 0, ref vNewPosition);

                vIterationsCount++;
                if (vIterationsCount >= vIterationsLimit || vNewPosition.Y == vPosition.Y)
                {
                    // The ratio is updated only when correction was needed; if the first attempt
                    // lands exactly, the old coefficient is kept.
                    mPositionMoveCoefficient = (double)wScrollContainer.Y / (double)vPosition.Y;
                    return;
                }
            }
        }

        #region Events

        protected override void OnClick(EventArgs aEventArgs)
        {
            base.OnClick(aEventArgs);
            // Clicking inside a '<<...>>' token selects the whole token.
            SelectParenthesesIndex(SelectionStart);
        }

        protected override void OnDragDrop(DragEventArgs aEventArgs)
        {
            // For an internal drag, the captured range moves to the caret unless the drop lands
            // inside it or on its edges. Example: in 'abcdef', moving start 1 length 2 ('bc') to 5
            // removes the range to give 'adef', then inserts at 5-2=3, giving 'adebcf'.
            var vItem = aEventArgs.Data.GetData(typeof(string)) as string;
            if (!string.IsNullOrEmpty(vItem))
                if (mInternalDrag)
                {
                    var vCursor = SelectionStart;
                    if (vCursor < mDraggedItemStart || vCursor > (mDraggedItemStart + mDraggedItemLength))
                    {
                        var vTextWithoutSelectedItem = Text.Remove(mDraggedItemStart, mDraggedItemLength);
                        // base.Text bypasses this class's Text setter, so undo history survives,
                        // and the change is highlighted and recorded through OnTextChanged.
                        base.Text = vTextWithoutSelectedItem.Insert(vCursor < mDraggedItemStart ? vCursor : vCursor - mDraggedItemLength, vItem);
                    }
                }
                else
                {
                    // An external drop first selects an enclosing '<<...>>' token if the caret is
                    // inside one, so the dropped text replaces it; otherwise the text is inserted
                    // at the caret.
                    SelectParenthesesIndex(SelectionStart);
                    SelectedText = vItem;
                }
            base.OnDragDrop(aEventArgs);
        }

        protected override void OnDragEnter(DragEventArgs aEventArgs)
        {
            base.OnDragEnter(aEventArgs);

            if (ReadOnly)
                return;

            aEventArgs.Effect = DragDropEffects.Move;
            // The drag data is rewritten as the text that OnDragDrop reads as a string. IDs that
            // start with '[', 'KPI' or '<<HIERARCHY.', and the two listed MEASURE forms, stay as
            // they are; any other ID is wrapped in brackets, so 'Sales' becomes '[Sales]'.
            if (aEventArgs.Data.GetData(typeof(OlapDragDropObject)) is OlapDragDropObject vOlapDragDropObject)
            {
                mInternalDrag = false;
                var vMetadataID = vOlapDragDropObject.MetadataObject.ID;
                if (!string.IsNullOrEmpty(vMetadataID))
                {
                    aEventArgs.Effect = DragDropEffects.Move;
                    aEventArgs.Data.SetData(
                        vMetadataID.StartsWith("[") || vMetadataID.StartsWith("KPI") || vMetadataID.StartsWith("<<HIERARCHY.") || vMetadataID == "<<MEASURE.First>>" || vMetadataID == "<<MEASURE.Last>>"
                            ? vMetadataID
                            : "[" + vMetadataID + "]");
                }
            }
            else
            {
                // An MDX item contributes its Value as the dropped text; any other data leaves
                // mInternalDrag unchanged.
                if (aEventArgs.Data.GetData(typeof(MDXItemDragDropObject)) is MDXItemDragDropObject vMdxItemDragDropObject)
                {
                    mInternalDrag = false;
                    aEventArgs.Effect = DragDropEffects.Move;
                    aEventArgs.Data.SetData(vMdxItemDragDropObject.Item.Value);
                }
            }
        }

        protected override void OnDragOver(DragEventArgs aEventArgs)
        {
            if (!ReadOnly)
                aEventArgs.Effect = DragDropEffects.Move;

            base.OnDragOver(aEventArgs);
        }

        protected override void OnKeyDown(KeyEventArgs aEventArgs)
        {
            // Ctrl+E and Ctrl+L are marked handled so the control does not act on them. Paste,
            // redo and undo go to this class's plain-text paste and custom stacks instead of the
            // control's own handling.
            if (aEventArgs.Modifiers == Keys.Control)
                switch (aEventArgs.KeyCode)
                {
                    case Keys.E:
                    case Keys.L:
                        aEventArgs.Handled = true;
                        break;

                    case Keys.V:
                        PasteNative();
                        aEventArgs.Handled = true;
                        break;

                    case Keys.Y:
                        MakeRedo();
                        aEventArgs.Handled = true;
                        break;

                    case Keys.Z:
                        MakeUndo();
                        aEventArgs.Handled = true;
                        break;
                }
            else
                // macbook weird Command+NumLock+Backspace thing that caused this mdx editor internal loop through undo/redo
                if (aEventArgs.Modifiers == Keys.Alt && aEventArgs.KeyCode == Keys.Back)
            {
                // Alt+Backspace is treated as undo on the custom stack.
                MakeUndo();
                aEventArgs.Handled = true;
            }
            base.OnKeyDown(aEventArgs);
        }

        protected override void OnMouseDown(MouseEventArgs aEventArgs)
        {
            base.OnMouseDown(aEventArgs);

            // Every press assumes an internal drag and captures the current selection as the drag
            // source; an empty selection clears any earlier capture.
            mInternalDrag = true;
            if (string.IsNullOrEmpty(SelectedText))
            {
                mDraggedTextBuffer = null;
                mDraggedItemStart = 0;
                mDraggedItemLength = 0;
            }
            else
            {
                mDraggedTextBuffer = SelectedText;
                mDraggedItemStart = SelectionStart;
                mDraggedItemLength = SelectionLength;
                // The drag cursor label is cut to 30 characters plus '...' when the text exceeds
                // 32 characters.
                FormsFramework.Utils.DragCursorHelper.SetDragCursor(mDraggedTextBuffer.Length > 32 ? mDraggedTextBuffer.Substring(0, 30) + "..." : mDraggedTextBuffer);
            }
        }

        protected override void OnMouseMove(MouseEventArgs aEventArgs)
        {
            base.OnMouseMove(aEventArgs);

            // The captured text starts a drag on a move with the left button held; a move with any
            // other button state discards it.
            if (!string.IsNullOrEmpty(mDraggedTextBuffer))
            {
                if (aEventArgs.Button != MouseButtons.Left)
                {
                    mDraggedTextBuffer = null;
                    return;
                }
                if (!ReadOnly)
                {
                    DoDragDrop(mDraggedTextBuffer, DragDropEffects.Move);
                    mInternalDrag = false;
                }
            }
        }

        protected override void OnTextChanged(EventArgs aEventArgs)
        {
            // Changes made by the highlighter, the Text setter, undo or redo pass straight
            // through, without being highlighted again or recorded.
            if (mRtfParsing || mMakingUndo)
            {
                base.OnTextChanged(aEventArgs);
                return;
            }

            // Above 25000 characters the text is recorded as it is, without highlighting.
            if (Text.Length > 25000)
            {
                AddUndoState(null, null);
                base.OnTextChanged(aEventArgs);
                return;
            }

            BeginUpdate();

            // Selection and scroll are saved because replacing Rtf moves them, and the finally
            // block restores them even if parsing throws.
            var vLastStartSelection = SelectionStart;
            var vLastSelectionLength = SelectionLength;
            var vScrollPosition = GetScrollPosition();

            try
            {
                mRtfParsing = true;
                Rtf = mMdxHighlighter.Parse(Text);
            }
            finally
            {
                SelectionStart = vLastStartSelection;
                SelectionLength = vLastSelectionLength;

                SetScrollPosition(vScrollPosition);

                mRtfParsing = false;
                EndUpdate();
            }

            // Recording happens only after mRtfParsing is reset and redrawing has resumed.
            AddUndoState(null, null);
        }

        protected override bool ProcessCmdKey(ref Message aMessage, Keys aKeyData)
        {
            // For Ctrl+V and Shift+Insert, a clipboard that cannot be read or holds no text
            // consumes the key, so nothing is pasted; otherwise the clipboard is rewritten with
            // only its text before normal processing continues.
            if (aKeyData == (Keys.Control | Keys.V) || aKeyData == (Keys.Shift | Keys.Insert))
            {
                IDataObject vData = null;
                try
                {
                    vData = Clipboard.GetDataObject();
                }
                catch (ExternalException)
                {
                }

                if (vData == null || !vData.GetDataPresent(DataFormats.Text))
                    return true;

                // keep plain text only in the clipboard before pasting
                try
                {
                    Clipboard.SetData(DataFormats.Text, Clipboard.GetData(DataFormats.Text));
                }
                catch (ExternalException)
                {
                }
            }
            return base.ProcessCmdKey(ref aMessage, aKeyData);
        }

        #endregion

        #endregion

        #region API

        /// <summary>
        /// Is redo enabled
        /// </summary>
        public bool RedoEnabled
        {
            get { return mRedoBuffer.Count > 0; }
        }

        /// <summary>
        /// Update switcher
        /// </summary>
        public void BeginUpdate()
        {
            // Only the outermost call saves and clears the event mask and stops redrawing; nested
            // calls just count.
            mUpdateLocks++;
            if (mUpdateLocks > 1)
                return;
            mUpdateLockEventMask = SendMessage(Handle, EM_SETEVENTMASK, 0, 0);
            SendMessage(Handle, WM_SETREDRAW, 0, 0);
        }

        /// <summary>
        /// Update switcher
        /// </summary>
        public void EndUpdate()
        {
            // Only when the count returns to zero are redrawing and the saved event mask restored,
            // so every BeginUpdate needs exactly one matching EndUpdate.
            mUpdateLocks--;
            if (mUpdateLocks > 0)
                return;
            
            SendMessage(Handle, WM_SETREDRAW, 1, 0);
            SendMessage(Handle, EM_SETEVENTMASK, 0, mUpdateLockEventMask);
        }

        /// <summary>
        /// Load MDX-file specified by the file name
        /// </summary>
        public new void LoadFile(string aFileName)
        {
            base.LoadFile(aFileName);
            // Fresh stacks replace the history, and the loaded content is recorded as the bottom
            // state, so undo cannot go back past the load.
            InitObjects();
            mClearUndoBuffer = true;
            AddUndoState(null, null);
        }

        /// <summary>
        /// Load MDX-file specified by the file name
        /// </summary>
        public new void LoadFile(string aFileName, RichTextBoxStreamType aFileType)
        {
            base.LoadFile(aFileName, aFileType);
            // Same reset as the file-name overload: new stacks, with the loaded content as the
            // only state.
            InitObjects();
            mClearUndoBuffer = true;
            AddUndoState(null, null);
        }

        /// <summary>
        /// Load MDX-file specified from a stream
        /// </summary>
        public new void LoadFile(Stream aStream, RichTextBoxStreamType aStreamType)
        {
            base.LoadFile(aStream, aStreamType);
            // Same reset as the other overloads: new stacks, with the loaded content as the only
            // state.
            InitObjects();
            mClearUndoBuffer = true;
            AddUndoState(null, null);
        }

        /// <summary>
        /// Сделать Redo
        /// </summary>
        public void MakeRedo()
        {
            if (mRedoBuffer.Count <= 0)
                return;
            try
            {
                BeginUpdate();
                mMakingUndo = true;
                // The popped state goes back on the undo stack as the new current state.
                var vRedoState = mRedoBuffer.Pop();
                mUndoBuffer.Push(vRedoState);
                Rtf = vRedoState.Rtf;
                SelectionStart = vRedoState.Position;
                SelectionLength = 0;
            }
            finally
            {
                mMakingUndo = false;
                EndUpdate();
                Refresh();
            }
        }

        /// <summary>
        /// Сделать Undo
        /// </summary>
        public void MakeUndo()
        {
            // The top of the stack is what is shown, so undo moves it to redo and shows the state
            // below, which stays on the stack. Example: undo [empty, A, B] becomes undo [empty, A]
            // and redo [B], with A shown.
            if (mUndoBuffer.Count <= 1)
                return;
            try
            {
                mMakingUndo = true;
                BeginUpdate();
                //current state to redo
                mRedoBuffer.Push(mUndoBuffer.Pop());
                // previuos state is now current
                var vUndoState = mUndoBuffer.Peek();
                Rtf = vUndoState.Rtf;
                SelectionStart = vUndoState.Position;
                SelectionLength = 0;
            }
            finally
            {
                EndUpdate();
                mMakingUndo = false;
                Refresh();
            }
        }

        /// <summary>
        /// Is undo enabled
        /// </summary>
        public bool UndoEnabled
        {
            get { return mUndoBuffer.Count > 1; }
        }

        /// <summary>
        /// RichTextBox Text
        /// </summary>
        public new string Text
        {
            get { return base.Text; }
            set
            {
                // Assigning Text discards all undo and redo history.
                if (mRedoBuffer != null)
                    mRedoBuffer.Clear();
                if (mUndoBuffer != null)
                    mUndoBuffer.Clear();
                mRtfParsing = true;
                BeginUpdate();

                try
                {
                    // Long text is stored unhighlighted, using the same 25000-character limit as
                    // OnTextChanged.
                    if (value.Length > 25000)
                        base.Text = value;
                    else
                        Rtf = mMdxHighlighter.Parse(value);

                    // Outside undo, the assigned text becomes the only state, with no empty state
                    // beneath it.
                    if (mMakingUndo == false)
                    {
                        mClearUndoBuffer = true;
                        AddUndoState(null, null);
                    }
                }
                finally
                {
                    mRtfParsing = false;
                    EndUpdate();
                }
            }
        }

        #endregion

        private const int WM_SETREDRAW = 11;
        private const int EM_GETSCROLLPOS = 1245;
        private const int EM_SETSCROLLPOS = 1246;
        private const int EM_SETEVENTMASK = 1093;

        #region State

        /// <summary>
        /// One entry of the undo and redo stacks: the editor's RTF and the caret position.
        /// </summary>
        private sealed class State
        {
            public readonly string Rtf;
            public readonly int Position;
            public readonly int ScrollPosition;

            public State(string aRtf, int aPosition, int aScrollPosition)
            {
                Rtf = aRtf;
                Position = aPosition;
                ScrollPosition = aScrollPosition;
            }
        }

        #endregion
    }
}
