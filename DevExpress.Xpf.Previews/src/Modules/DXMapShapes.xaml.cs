/*
 * Gives the map two bundled files: a shapefile for the shape adapter and XML for the pie data
 * provider.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using DevExpress.Xpf.Map;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class DXMapShapes : PreviewModuleBase {
        public DXMapShapes() {
            InitializeComponent();

            shapeAdapter.FileUri = CreateResourceUri("Countries.shp");
            pieDataProvider.Source = CreateResourceUri("EuropeEnergyStatictics.xml");
        }
        /// <summary>
        /// Builds a WPF pack URI for a file in the previews assembly's Data folder.
        /// </summary>
        Uri CreateResourceUri(string fileName) {
            return new Uri(string.Format("pack://application:,,,/DevExpress.Xpf.Previews.v{0};component/Data/{1}", "22.1", fileName));
        }
    }
}
