/*
 * Code-behind for an accordion designer preview; the constructor only loads its XAML.
 */
using DevExpress.Xpf.Accordion;
using DevExpress.Xpf.Docking;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class AccordionDesignerPreview : PreviewModuleBase {
        public AccordionDesignerPreview() {
            InitializeComponent();
        }
    }
}
