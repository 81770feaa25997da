/*
 * Tree node for preview data with text, optional image and child nodes; HasChildren1 is set once,
 * at construction, from whether children exist.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Previews.Modules {
    public class BCCTestData {
        public List<BCCTestData> ChildNodes1 { get; set; }
        public bool HasChildren1 { get; set; }
        public ImageSource Image1 { get; set; }
        public string Text1 { get; set; }
        public BCCTestData(string text, ImageSource image = null, List<BCCTestData> nodes = null) {
            Text1 = text;
            Image1 = image;
            // A null nodes argument becomes an empty list, so ChildNodes1 starts non-null.
            ChildNodes1 = nodes ?? EmptyArray<BCCTestData>.Instance.ToList();
            HasChildren1 = ChildNodes1.Any();
        }
    }
}
