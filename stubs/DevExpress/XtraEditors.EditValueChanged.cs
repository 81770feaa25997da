// Stands in for DevExpress.XtraEditors (DevExpress.XtraEditors.dll): when a text editor's EditValueChanged fires
// (at once, or once the typing has paused for EditValueChangedDelay), and its KeyDown.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public enum EditValueChangedFiringMode { Default, Buffered }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem
    {
        public string Name { get; set; }
    }

    public partial class RepositoryItemTextEdit
    {
        private Timer _buffer;
        private object _pendingEditor;

        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }

        /// <summary>How long (ms) the typing must pause before a buffered EditValueChanged fires.</summary>
        public int EditValueChangedDelay { get; set; }

        /// <summary>Enter fires a change still waiting in the buffer at once.</summary>
        public bool ValidateOnEnterKey { get; set; }

        public event EventHandler EditValueChanged;
        public event KeyEventHandler KeyDown;

        /// <summary>An editor of this item changed its value: fires now, or (buffered) restarts the wait.</summary>
        internal void OnEditValueChanging(object editor)
        {
            if (EditValueChangedFiringMode != EditValueChangedFiringMode.Buffered)
            {
                EditValueChanged?.Invoke(editor, EventArgs.Empty);
                return;
            }
            _pendingEditor = editor;
            if (_buffer == null)
            {
                _buffer = new Timer();
                _buffer.Tick += (s, e) => FirePending();
            }
            _buffer.Stop();
            _buffer.Interval = Math.Max(1, EditValueChangedDelay);
            _buffer.Start();
        }

        internal void OnKeyDown(object editor, KeyEventArgs e)
        {
            KeyDown?.Invoke(editor, e);
            if (e.KeyCode == Keys.Return && ValidateOnEnterKey) FirePending();
        }

        private void FirePending()
        {
            _buffer?.Stop();
            if (_pendingEditor == null) return;
            var editor = _pendingEditor;
            _pendingEditor = null;
            EditValueChanged?.Invoke(editor, EventArgs.Empty);
        }
    }
}
