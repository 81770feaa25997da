/*
 * Loads a bundled shapefile into the map's shape adapter and selects one shape once loading
 * finishes.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using DevExpress.Xpf.Map;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class DXMapEditor : PreviewModuleBase {
        public DXMapEditor() {
            InitializeComponent();

            shapeAdapter.FileUri = CreateResourceUri("Countries.shp");
            shapeAdapter.ShapesLoaded += (object o, ShapesLoadedEventArgs e) => {
                // Runs after the adapter finishes loading; index 45 assumes the file holds at
                // least 46 shapes.
                layer.SelectedItem = e.Shapes[45];
            };
        }

        Uri CreateResourceUri(string fileName) {
            return new Uri(string.Format("pack://application:,,,/DevExpress.Xpf.Previews.v{0};component/Data/{1}", "22.1", fileName));
        }
    }
}
