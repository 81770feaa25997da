/*
 * Shows an editable sample object in a property grid. The grid groups its properties into four
 * categories, and some of them are read-only. The CustomExpand handler opens every row when the
 * grid first initializes and leaves the user's later expand or collapse choices alone.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Xpf.PropertyGrid;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class PropertyGridTabbedView : PreviewModuleBase {
        public PropertyGridTabbedView() {
            // The DataContext is assigned before InitializeComponent, so the sample object is
            // already in place when the XAML bindings are created.
            DataContext = new PropertyGridEditableObject();
            InitializeComponent();
        }
        void PropertyGridControl_OnCustomExpand(object sender, CustomExpandEventArgs args) {
            // IsInitializing is true only during the grid's first setup, so rows start expanded
            // and later changes are not overridden.
            if(args.IsInitializing) args.IsExpanded = true;
        }

        /// <summary>
        /// Category attributes decide the grouping: five properties in Category 1, five in Category
        /// 2, and one each in Categories 3 and 4. ReadOnly(true) marks a property as not editable.
        /// </summary>
        public class PropertyGridEditableObject {
            public PropertyGridEditableObject() {
                // The collection is filled with three entries, so the collection row has items to
                // show.
                CollectionProperty = new ObservableCollection<string> { "First", "Second", "Third" };
            }

            [Category("Category 1")]
            public string StringProperty { get; set; }

            [Category("Category 1")]
            [ReadOnly(true)]
            public int IntegerProperty { get; set; }

            [Category("Category 1")]
            [ReadOnly(true)]
            public bool BooleanProperty { get; set; }

            [Category("Category 1")]
            public ObservableCollection<string> CollectionProperty { get; set; }

            [Category("Category 1")]
            public decimal DecimalProperty { get; set; }

            [Category("Category 2")]
            public int Prop1 { get; set; }

            [Category("Category 2")]
            public int Prop2 { get; set; }

            [Category("Category 2")]
            [ReadOnly(true)]
            public int Prop3 { get; set; }

            [Category("Category 2")]
            [ReadOnly(true)]
            public int Prop4 { get; set; }

            [Category("Category 2")]
            public int Prop5 { get; set; }

            [Category("Category 3")]
            public int Prop6 { get; set; }

            [Category("Category 4")]
            public int Prop7 { get; set; }
        }
    }
}
