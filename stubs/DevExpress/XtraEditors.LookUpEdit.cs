// Stands in for DevExpress.XtraEditors.LookUpEdit (the part 006's options use): EditValueChanged follows each
// change of the chosen item.
using System;

namespace DevExpress.XtraEditors
{
    public partial class LookUpEdit
    {
        public event EventHandler EditValueChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            EditValueChanged?.Invoke(this, e);
        }
    }
}
