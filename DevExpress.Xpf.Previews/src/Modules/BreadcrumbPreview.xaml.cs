/*
 * Shows two breadcrumb controls over one shared tree of BCCTestData nodes. A static list of four
 * sample items, two of them with children and some with long captions or no image, is passed to a
 * single root node. The constructor gives each control an array holding only that root and
 * preselects the same node in both.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Controls;

namespace DevExpress.Xpf.Previews.Modules
{
    public partial class BreadcrumbPreview : PreviewModuleBase
    {
        /// <summary>
        /// Instance field that reads the static cars list; static initializers finish before any
        /// instance is created, so cars is already filled here.
        /// </summary>
        BCCTestData root = new BCCTestData("root", GetImage("SvgImages/Business Objects/BO_Address.svg"), cars);

        public BreadcrumbPreview()
        {
            InitializeComponent();
            bcc.ItemsSource = new BCCTestData[] { root };
            // Selects the first entry of root's ChildNodes1; the indexer throws if that list is
            // empty.
            bcc.SelectedItem = root.ChildNodes1[0];
            bcc2.ItemsSource = new BCCTestData[] { root };
            bcc2.SelectedItem = root.ChildNodes1[0];
        }
        /// <summary>
        /// Builds a pack URI into the images assembly by appending the given path, then renders
        /// that SVG to an ImageSource; new hides the base class GetImage.
        /// </summary>
        public static new ImageSource GetImage(string path)
        {
            string uriPath = @"pack://application:,,,/DevExpress.Images.v22.1;component/" + path;
            return WpfSvgRenderer.CreateImageSource(new Uri(uriPath), null, null, null, null, null, true);
        }
        static List<BCCTestData> cars = new List<BCCTestData>
        {
            new BCCTestData ("Item 1", GetImage("SvgImages/Business Objects/BO_Customer.svg"), new List<BCCTestData>
            {
                new BCCTestData ("Long Long Long Long Long Item 1.1", null, null),
                new BCCTestData ("Long Long Long Long Long Item 1.2", GetImage("SvgImages/Business Objects/BO_Customer.svg"), null),
            }),
            new BCCTestData ("Item 2(without children)", null, null),
            new BCCTestData ("Item 3", GetImage("SvgImages/Business Objects/BO_Customer.svg"), new List<BCCTestData>
            {
                new BCCTestData ("Item 3.1", null, null),
                new BCCTestData ("Item 3.2", null, null),
                new BCCTestData ("Item 3.3", GetImage("SvgImages/Business Objects/BO_Customer.svg"), null),
            }),
            new BCCTestData ("Long Long Long Long Long Item 4", null, null),
        };
    }
}
