/*
 * Code-behind for the Carousel preview module; its constructor does nothing beyond loading the
 * XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;

using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Previews.Modules
{
    public partial class Carousel : PreviewModuleBase
    {
        public Carousel()
        {
            InitializeComponent();
        }
    }
}
