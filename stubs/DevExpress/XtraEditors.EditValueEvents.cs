// Stands in for the DevExpress editor events the schedule and restore wizards' designer parts wire: a date
// editor's EditValueChanging (raised as its text takes a new value) and a spin editor's EditValueChanged.
using System;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public partial class DateEdit
    {
        public event ChangingEventHandler EditValueChanging;

        protected override void OnTextChanged(EventArgs e)
        {
            EditValueChanging?.Invoke(this, new ChangingEventArgs(null, EditValue));
            base.OnTextChanged(e);
        }
    }

    public partial class SpinEdit
    {
        public event EventHandler EditValueChanged;

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            EditValueChanged?.Invoke(this, e);
        }
    }
}
