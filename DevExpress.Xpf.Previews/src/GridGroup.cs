/*
 * Defines the Grid preview group and several of its wrappers. The constructor builds the list in
 * call order; two wrappers are added twice, the second copy with lightweight templates turned off
 * so the same module can be compared in both modes. Wrappers based on GridPreviewBase supply only
 * a header and a module, while the base class adds the template settings and header suffix; the
 * others derive straight from PreviewBase and return their header and a new module directly.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using DevExpress.Xpf.Grid;

namespace DevExpress.Xpf.Previews
{
    internal class GridGroup : PreviewGroupBase
    {
        public GridGroup() {
            Previews.Add(new GridTableViewPreview());
            // The object initializer sets the flag after construction and before Control is ever
            // read, so this copy is shown as "Table View (unoptimized)" with both template
            // properties set to None.
            Previews.Add(new GridTableViewPreview() { UseLightweightTemplates = false });
            Previews.Add(new GridCardViewPreview());
            Previews.Add(new TreeListPreview());
            Previews.Add(new GridBandedViewPreview());
            Previews.Add(new GridCompactModePreview());
            Previews.Add(new GridMasterDetailPreview());
            Previews.Add(new GridGroupingPreview());
            // Second grouping entry with the flag cleared, matching the table view pair above.
            Previews.Add(new GridGroupingPreview() { UseLightweightTemplates = false });
            Previews.Add(new GridSummaryPreview());
            Previews.Add(new GridGroupSummaryAlignByColumnsPreview());
            Previews.Add(new GridNewItemRowPreview());
            Previews.Add(new GridAutoFilterRowPreview());
            Previews.Add(new GridExcelStyleFilteringPreview());
            Previews.Add(new GridFilteringUIPreview());
            Previews.Add(new GridFixedPreview());
            Previews.Add(new GridScrollBarAnnotationsPreview());
            Previews.Add(new GridSearchPreview());
            Previews.Add(new GridConditionalFormattingPreview());
            Previews.Add(new GridInplaceEditorsPreview());
            Previews.Add(new ExpressionEditorPreview());
            Previews.Add(new GridFilterControlPreview());
            Previews.Add(new GridConditionalFormattingRulesManagerPreview());
            Previews.Add(new GridErrorsPreview());
            Previews.Add(new GridDesignerPreview());
            Previews.Add(new GridDesignerCardViewPreview());
        }

        public override string Header { get { return "Grid"; } }
    }

    class ExpressionEditorPreview : PreviewBase
    {
        public override string Header { get { return "Expression Editor"; } }
        public override System.Windows.Controls.UserControl Control
        {
            get { return new ExpressionEditor(); }
        }
    }

    class TreeListPreview : PreviewBase
    {
        public override string Header { get { return "TreeList View"; } }
        /// <summary>
        /// The fully qualified name is needed because this wrapper shares its simple name with the
        /// module; unqualified, it would refer to the wrapper itself, which is not a UserControl.
        /// </summary>
        public override System.Windows.Controls.UserControl Control { get { return new DevExpress.Xpf.Previews.Modules.TreeListPreview(); } }
    }

    class TreeViewControlPreview : PreviewBase
    {
        public override string Header { get { return "TreeView"; } }
        public override System.Windows.Controls.UserControl Control
        {
            // Modules.TreeView is resolved relative to the enclosing DevExpress.Xpf.Previews
            // namespace.
            get { return new Modules.TreeView(); }
        }
    }

    class GridDesignerPreview : PreviewBase
    {
        public override string Header { get { return "*DesignerPreview"; } }
        public override System.Windows.Controls.UserControl Control
        {
            get { return new DevExpress.Xpf.Previews.Modules.GridDesignerPreview(); }
        }
    }
    class GridDesignerCardViewPreview : PreviewBase
    {
        public override string Header { get { return "*DesignerCardViewPreview"; } }
        public override System.Windows.Controls.UserControl Control
        {
            get { return new DevExpress.Xpf.Previews.Modules.GridDesignerCardViewPreview(); }
        }
    }

    class GridTableViewPreview : GridPreviewBase
    {
        /// <summary>
        /// Base header text; GridPreviewBase appends the suffix when lightweight templates are off.
        /// </summary>
        protected override string GetHeader()
        {
            return "Table View";
        }

        /// <summary>
        /// Template properties set on the module here would be overwritten by GridPreviewBase right
        /// after this returns.
        /// </summary>
        protected override DataControlPreviewModuleBase GetControl()
        {
            return new DevExpress.Xpf.Previews.Modules.GridTableViewPreview();
        }
    }

    class GridCardViewPreview : PreviewBase
    {
        public override string Header { get { return "Card View"; } }

        public override System.Windows.Controls.UserControl Control { get { return new DevExpress.Xpf.Previews.Modules.GridCardViewPreview(); } }
    }

    class GridBandedViewPreview : PreviewBase
    {
        public override string Header { get { return "Banded View"; } }

        public override System.Windows.Controls.UserControl Control { get { return new DevExpress.Xpf.Previews.Modules.GridBandedViewPreview(); } }
    }
}
