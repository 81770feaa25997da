// Stands in for the DevExpress check edit's radio style, which the backup wizard's designer part sets: check
// edits of one RadioGroupIndex in the same container act as one group of radio buttons (checking one clears
// the others).
using System;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public enum CheckStyles { Standard, Radio }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemCheckEdit
    {
        public CheckStyles CheckStyle { get; set; }
        public int RadioGroupIndex { get; set; } = -1;
    }
}

namespace DevExpress.XtraEditors
{
    public partial class CheckEdit
    {
        protected override void OnCheckedChanged(EventArgs e)
        {
            if (Checked && Properties.RadioGroupIndex >= 0 && Parent != null)
            {
                foreach (var control in Parent.Controls)
                {
                    if (control is CheckEdit other && other != this && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex)
                        other.Checked = false;
                }
            }
            base.OnCheckedChanged(e);
        }

        protected override void OnClick(EventArgs e)
        {
            // A radio-style edit is not cleared by clicking it again.
            if (Properties.RadioGroupIndex >= 0 && Checked)
                return;
            base.OnClick(e);
        }
    }
}
