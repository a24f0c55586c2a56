/*
 * Keeps undo and redo history of page states as identifier strings held as ZipString, each paired
 * with a saved flag. Update records a new state when its identifier differs from the current one,
 * pushing the previous current state onto the undo stack and discarding every redo entry. Undo and
 * Redo move the current state between the two stacks. Callers must check CanUndo or CanRedo first,
 * because the stacks are popped without a check.
 */
using System.Collections.Generic;
using LorsaZo.Controls;
using LorsaZo.Log;
using LorsaZo.Res;
using LorsaZo.Windows.Forms;
using FrameworkBase.Utils;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using System.Windows.Forms;
using System.Collections;
using OlapFormsFramework.Windows.Forms;
using FrameworkBase.Log;
using System.Globalization;
using FrameworkBase.Business;

namespace LorsaZo.Controls
{
    partial class ReportPage
    {
        #region inner classes

        internal sealed class myUndoRedoStack
        {
            /// <summary>
            /// Warning thresholds in MB, used in order: each is removed once exceeded, so at most
            /// three warnings are logged, and Clear does not restore them.
            /// </summary>
            readonly List<int> MAX_MEMORY_ALLOWED = new List<int>(new int[] { 32 /*Mb*/, 64, 128 });
            readonly Stack<Pair<ZipString, bool>> _undos = new Stack<Pair<ZipString, bool>>();
            readonly Stack<Pair<ZipString, bool>> _redos = new Stack<Pair<ZipString, bool>>();

            string _prevGUID;
            /// <summary>
            /// Sum of MemoryUsed plus one per entry; Undo and Redo only move entries, so only
            /// Update and Clear change it.
            /// </summary>
            int _memoryUsed = 0;
            myGuidComparer _comparer;

            //current data
            Pair<ZipString, bool> _prev_currentData = new Pair<ZipString, bool>(null, true);
            /// <summary>
            /// Returns the mutable current pair; Update edits it in place after installing a fresh
            /// one.
            /// </summary>
            Pair<ZipString, bool> _CurrentData
            {
                get
                {
                    return _prev_currentData;
                }
            }

            void UpdateCurrentData(Pair<ZipString, bool> pocitadlo)
            {
                _prev_currentData = pocitadlo;
                // Caches the current identifier as a string; a null pair gives null.
                _prevGUID = (string)_CurrentData?.First;
            }

            //constructor
            public myUndoRedoStack(myGuidComparer comp)
            {
                _comparer = comp;
            }

            public void Clear()
            {
                _undos.Clear();
                UpdateCurrentData(new Pair<ZipString, bool>(null, true));

                _redos.Clear();
                _memoryUsed = 0;
            }

            public void Update(string GUID, bool saved)
            {
                // myGuidComparer decides whether the identifier matches the previous one, so a
                // repeated or empty GUID leaves the history untouched.
                if (!string.IsNullOrEmpty(GUID) && !_comparer(GUID, _prevGUID))
                {
                    // After Clear the current pair holds no identifier, so the first state is not
                    // pushed and there is no undo back to an empty page.
                    if (_CurrentData.First != null)
                    {
                        _undos.Push(_CurrentData);
                        UpdateCurrentData(new Pair<ZipString, bool>());
                    }

                    _prevGUID = GUID;
                    _CurrentData.First = (ZipString)GUID;
                    _memoryUsed += (int)_CurrentData.First.MemoryUsed + 1;
                    _CurrentData.Second = saved;

                    while (_redos.Count > 0)
                    {
                        _memoryUsed -= (int)_redos.Pop().First.MemoryUsed + 1;
                    }

                    // 32 << 20 is 33,554,432 bytes; once that is exceeded the 32 entry is removed,
                    // so the next warning needs more than 64 MB.
                    if (MAX_MEMORY_ALLOWED.Count > 0 && _memoryUsed > (MAX_MEMORY_ALLOWED[0] << 20)) //1Mb = 1<<20
                    {
                        AlviRen.Instance.Write(new LogRecord("UndoRedoStack.Update()", LogLevel.Warning, string.Format(CultureInfo.InvariantCulture, "Undo/Redo Stack has exceeded {0} MB memory limit.", MAX_MEMORY_ALLOWED[0]), string.Format(CultureInfo.InvariantCulture, "{0} B of memory are used by {1} undo items.", _memoryUsed, _undos.Count + 1)));
                        MAX_MEMORY_ALLOWED.RemoveAt(0);
                    }
                }
            }

            public Pair<string, bool> Undo()
            {
                Pair<string, bool> result = new Pair<string, bool>();
                // The returned flag belongs to the state being left, while the identifier is that
                // of the restored state; Redo instead returns the restored state's flag.
                result.Second = _CurrentData.Second;

                _redos.Push(_CurrentData);
                // Stack.Pop throws InvalidOperationException on an empty stack, so CanUndo must be
                // true before this call.
                UpdateCurrentData(_undos.Pop());

                result.First = _prevGUID;
                return result;
            }

            public Pair<string, bool> Redo()
            {
                _undos.Push(_CurrentData);
                UpdateCurrentData(_redos.Pop());
                return new Pair<string, bool>(_prevGUID, _CurrentData.Second);
            }

            public bool CanUndo()
            {
                return (_undos.Count > 0);
            }

            public bool CanRedo()
            {
                return (_redos.Count > 0);
            }
        }
        #endregion inner classes
    }
}
