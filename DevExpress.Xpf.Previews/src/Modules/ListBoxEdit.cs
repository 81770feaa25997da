/*
 * Preview page for list box editors: binds the page to Countries and gives two of its lists a
 * starting selection.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Editors.Settings;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core.Native;
using DevExpress.Mvvm;
using DevExpress.Xpf.DemoBase.Controls;
using System.Windows.Controls;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.DemoBase;
using DevExpress.Xpf.PropertyGrid;
#region Using directives


#endregion Using directives

namespace DevExpress.Xpf.Previews.Modules
{
    /// <summary>
    /// Interaction logic for ListBoxEdit.xaml
    /// </summary>
    public partial class ListBoxEdit : PreviewModuleBase
    {
        public ListBoxEdit()
        {
            InitializeComponent();
            // Countries must hold at least seven items, because indices up to 6 are read below.
            DataContext = Countries;
            // The multi-select list starts with items 2, 5 and 6 chosen. These lines come after
            // InitializeComponent, which creates the named editors.
            lbMultiSelection.EditValue = new List<object> { Countries[2], Countries[5], Countries[6] };
            // The checked list starts with items 2, 4 and 6 ticked.
            lbChecked.EditValue = new List<object> { Countries[2], Countries[4], Countries[6] };
        }
    }
}
