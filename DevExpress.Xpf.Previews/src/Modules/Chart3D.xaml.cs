/*
 * Feeds a 3D chart a surface of points with z = 2·sin(x)·cos(y) sampled on a square grid, assigned
 * as DataContext before the XAML loads.
 */
using System.Collections.Generic;
using System.Windows.Media.Media3D;

namespace DevExpress.Xpf.Previews.Modules
{
    public partial class Chart3D : PreviewModuleBase
    {
        public Chart3D()
        {
            DataContext = CreatePoints();
            InitializeComponent();
        }

        private Point3D CalculateValue(double x, double y)
        {
            // size / 2 is integer division and gives 7, so inputs in [-1, 1) map to [-7, 7); e.g.
            // (0.5, 0) becomes (3.5, 0, 2·sin 3.5).
            int size = 15;
            x *= size / 2;
            y *= size / 2;
            double z = System.Math.Sin(x) * System.Math.Cos(y) * 2;
            return new Point3D(x, y, z);
        }
        List<Point3D> CreatePoints()
        {
            List<Point3D> points = new List<Point3D>();
            // About 118 steps per axis, so roughly 13,900 points in all.
            for (double i = -1; i < 1.0; i += 0.017)
                for (double j = -1; j < 1.0; j += 0.017)
                    points.Add(CalculateValue(i, j));
            return points;
        }
    }
}
