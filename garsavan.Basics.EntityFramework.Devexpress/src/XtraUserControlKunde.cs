/*
 * Shows one client's customer rows from a database view in a read-only grid that loads rows in the
 * background, and hands the caller the focused row's key. A host calls Initialize once after
 * construction. It stores the client id, wires double-click to the host's OK action, focuses the
 * Matchcode filter cell and returns this control together with GetKeyValue. When the grid queries,
 * GetQueryable creates a fresh entity context filtered by the stored client id and keeps it in the
 * event Tag. DismissQueryable later takes it from the Tag and disposes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using garsavan.Basics.EntityFramework.Devexpress.Data;
using garsavan.Basics.EntityFramework.Devexpress.Helpers;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Data.Linq;
using DevExpress.XtraEditors;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    public class XtraUserControlKunde
        : XtraUserControlBase
    {
        /// <summary>
        /// Read lazily by GetQueryable whenever the grid requeries, so it stays 0 until Initialize
        /// sets it.
        /// </summary>
        private short _mandantId;
        private Action _invokeOkButtonParent;
        private IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraEditors.PanelControl panelControlMain;
        private DevExpress.Data.Linq.EntityInstantFeedbackSource entityInstantFeedbackSource;
        private DevExpress.XtraGrid.Columns.GridColumn colKeyValue;
        private DevExpress.XtraGrid.Columns.GridColumn colMandant;
        private DevExpress.XtraGrid.Columns.GridColumn colKundennummer;
        private DevExpress.XtraGrid.Columns.GridColumn colAdresse;
        private DevExpress.XtraGrid.Columns.GridColumn colMatchcode;
        private DevExpress.XtraGrid.Columns.GridColumn colName1;
        private DevExpress.XtraGrid.Columns.GridColumn colName2;
        private DevExpress.XtraGrid.Columns.GridColumn colAktiv;
        private DevExpress.XtraGrid.Columns.GridColumn colEULand;
        private DevExpress.XtraGrid.Columns.GridColumn colReferenznummer;
        private DevExpress.XtraGrid.Columns.GridColumn colLand;
        private DevExpress.XtraGrid.Columns.GridColumn colPLZ;
        private DevExpress.XtraGrid.Columns.GridColumn colOrt;
        private DevExpress.XtraGrid.Columns.GridColumn colStrasse;
        private DevExpress.XtraGrid.Columns.GridColumn colAdresszusatz;

        /// <summary>
        /// Initialize reads this, so set it beforehand; when false the auto-filter row is replaced
        /// by the find panel.
        /// </summary>
        public bool AllowFilterChanges { get; internal set; }

        public XtraUserControlKunde()
        {
            InitializeComponent();

            gridView.Name = "gridViewXtraUserControlKunde";
            if (ParentForm != null)
            {
                ParentForm.FormClosed += (_, __) => { SaveLayout(true, false); };
            }
            entityInstantFeedbackSource.GetQueryable += entityInstantFeedbackSource_GetQueryable;
            entityInstantFeedbackSource.DismissQueryable += entityInstantFeedbackSource_DismissQueryable;
        }

        public Tuple<Control, Func<string>> Initialize(short mandantId, Action invokeOkButton, string activeFilterString)
        {
            _mandantId = mandantId;
            _invokeOkButtonParent = invokeOkButton;
            gridView.ActiveFilterString = activeFilterString;
            // Each call to Initialize adds another handler. The action runs only when the click
            // lands on a data row that already has focus, so a click that merely moves focus does
            // not confirm it. Non-mouse args fall back to Point.Empty.
            gridView.DoubleClick += (sender, args) =>
            {
                if (gridView.CalcHitInfo((args as DXMouseEventArgs)?.Location ?? Point.Empty) is GridHitInfo info)
                {
                    if (info.InRow && info.RowHandle == gridView.FocusedRowHandle)
                    {
                        _invokeOkButtonParent?.Invoke();
                    }
                }
            };
            // Focusing the auto-filter row's Matchcode cell and opening its editor lets the user
            // type a search at once.
            gridView.FocusedRowHandle = DevExpress.XtraGrid.GridControl.AutoFilterRowHandle;
            gridView.FocusedColumn = colMatchcode;
            gridView.ShowEditor();
            if (!AllowFilterChanges)
            {
                gridView.OptionsView.ShowAutoFilterRow = false;
                gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
                gridView.ShowFindPanel();
                gridView.OptionsFilter.AllowAutoFilterConditionChange = DefaultBoolean.False;
                gridView.OptionsFilter.AllowColumnMRUFilterList = false;
                gridView.OptionsFilter.AllowFilterEditor = false;
                gridView.OptionsFilter.AllowMRUFilterList = false;
                gridView.OptionsCustomization.AllowFilter = false;
                // The filter row may still receive focus, so its editor is disabled each time it
                // is shown.
                gridView.ShownEditor += (o, e) => { if (gridView.IsFilterRow(gridView.FocusedRowHandle)) gridView.ActiveEditor.Enabled = false; };
            }
            // Rows load asynchronously, so column widths are fitted once the first focused row
            // arrives. The handler then unsubscribes itself so it runs only once.
            void GridViewOnFocusedRowLoaded(object sender, DevExpress.XtraGrid.Views.Base.RowEventArgs e)
            {
                gridView.FocusedRowLoaded -= GridViewOnFocusedRowLoaded;
                gridView.BestFitColumns(allowShrink: true);
            }
            gridView.FocusedRowLoaded += GridViewOnFocusedRowLoaded;
            LoadLayout(true, false);
            return Tuple.Create<Control, Func<string>>(this, GetKeyValue);
        }

        /// <summary>
        /// Returns the focused row's KeyValue when it is a string. It returns null for any other
        /// value and when the lookup throws.
        /// </summary>
        internal string GetKeyValue()
        {
            try
            {
                return gridView.GetFocusedRowCellValue(colKeyValue) as string;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Each query gets its own context. Storing it in Tag lets DismissQueryable dispose exactly
        /// that instance.
        /// </summary>
        private void entityInstantFeedbackSource_GetQueryable(object sender, GetQueryableEventArgs e)
        {
            var entities = EfHelper.GetEntities();
            e.QueryableSource = entities.iskVwCustomSuchklasseKunde.Where(x => x.Mandant == _mandantId);
            e.Tag = entities;
        }

        /// <summary>
        /// Expects the Tag set by GetQueryable; it is cast without a check.
        /// </summary>
        private void entityInstantFeedbackSource_DismissQueryable(object sender, GetQueryableEventArgs e)
        {
            ((garsavanEntities)e.Tag).Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// KeyValue, Mandant and Adresse are bound but never made visible. Kundennummer serves as
        /// the row key, and rows are sorted by Matchcode.
        /// </summary>
        private void InitializeComponent()
        {
            gridControl = new DevExpress.XtraGrid.GridControl();
            entityInstantFeedbackSource = new DevExpress.Data.Linq.EntityInstantFeedbackSource();
            gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            colKeyValue = new DevExpress.XtraGrid.Columns.GridColumn();
            colMandant = new DevExpress.XtraGrid.Columns.GridColumn();
            colKundennummer = new DevExpress.XtraGrid.Columns.GridColumn();
            colAdresse = new DevExpress.XtraGrid.Columns.GridColumn();
            colMatchcode = new DevExpress.XtraGrid.Columns.GridColumn();
            colName1 = new DevExpress.XtraGrid.Columns.GridColumn();
            colName2 = new DevExpress.XtraGrid.Columns.GridColumn();
            colAktiv = new DevExpress.XtraGrid.Columns.GridColumn();
            colEULand = new DevExpress.XtraGrid.Columns.GridColumn();
            colReferenznummer = new DevExpress.XtraGrid.Columns.GridColumn();
            colLand = new DevExpress.XtraGrid.Columns.GridColumn();
            colPLZ = new DevExpress.XtraGrid.Columns.GridColumn();
            colOrt = new DevExpress.XtraGrid.Columns.GridColumn();
            colStrasse = new DevExpress.XtraGrid.Columns.GridColumn();
            colAdresszusatz = new DevExpress.XtraGrid.Columns.GridColumn();
            panelControlMain = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)gridControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelControlMain).BeginInit();
            panelControlMain.SuspendLayout();
            SuspendLayout();
            // 
            // gridControl
            // 
            gridControl.DataSource = entityInstantFeedbackSource;
            gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            gridControl.EmbeddedNavigator.Buttons.Append.Visible = false;
            gridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
            gridControl.EmbeddedNavigator.Buttons.Edit.Visible = false;
            gridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            gridControl.EmbeddedNavigator.Buttons.First.Visible = false;
            gridControl.EmbeddedNavigator.Buttons.Last.Visible = false;
            gridControl.EmbeddedNavigator.Buttons.Next.Visible = false;
            gridControl.EmbeddedNavigator.Buttons.NextPage.Visible = false;
            gridControl.EmbeddedNavigator.Buttons.Prev.Visible = false;
            gridControl.EmbeddedNavigator.Buttons.PrevPage.Visible = false;
            gridControl.EmbeddedNavigator.Buttons.Remove.Visible = false;
            gridControl.Location = new System.Drawing.Point(2, 2);
            gridControl.LookAndFeel.SkinName = "Office 2016 Colorful";
            gridControl.LookAndFeel.UseDefaultLookAndFeel = false;
            gridControl.MainView = gridView;
            gridControl.Name = "gridControl";
            gridControl.Size = new System.Drawing.Size(796, 596);
            gridControl.TabIndex = 2;
            gridControl.UseEmbeddedNavigator = true;
            gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView });
            // 
            // entityInstantFeedbackSource
            // 
            entityInstantFeedbackSource.DefaultSorting = "Matchcode ASC";
            entityInstantFeedbackSource.DesignTimeElementType = typeof(iskVwCustomSuchklasseKunde);
            entityInstantFeedbackSource.KeyExpression = "Kundennummer";
            // 
            // gridView
            // 
            gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colKeyValue, colMandant, colKundennummer, colAdresse, colMatchcode, colName1, colName2, colAktiv, colEULand, colReferenznummer, colLand, colPLZ, colOrt, colStrasse, colAdresszusatz });
            gridView.GridControl = gridControl;
            gridView.Name = "gridView";
            gridView.OptionsBehavior.Editable = false;
            gridView.OptionsBehavior.ReadOnly = true;
            gridView.OptionsView.ColumnAutoWidth = false;
            gridView.OptionsView.ShowAutoFilterRow = true;
            gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] { new DevExpress.XtraGrid.Columns.GridColumnSortInfo(colMatchcode, DevExpress.Data.ColumnSortOrder.Ascending) });
            // 
            // colKeyValue
            // 
            colKeyValue.FieldName = "KeyValue";
            colKeyValue.Name = "colKeyValue";
            // 
            // colMandant
            // 
            colMandant.FieldName = "Mandant";
            colMandant.Name = "colMandant";
            // 
            // colKundennummer
            // 
            colKundennummer.FieldName = "Kundennummer";
            colKundennummer.Name = "colKundennummer";
            colKundennummer.Visible = true;
            colKundennummer.VisibleIndex = 1;
            colKundennummer.Width = 104;
            // 
            // colAdresse
            // 
            colAdresse.FieldName = "Adresse";
            colAdresse.Name = "colAdresse";
            // 
            // colMatchcode
            // 
            colMatchcode.FieldName = "Matchcode";
            colMatchcode.Name = "colMatchcode";
            colMatchcode.Visible = true;
            colMatchcode.VisibleIndex = 0;
            colMatchcode.Width = 130;
            // 
            // colName1
            // 
            colName1.FieldName = "Name1";
            colName1.Name = "colName1";
            colName1.Visible = true;
            colName1.VisibleIndex = 2;
            colName1.Width = 112;
            // 
            // colName2
            // 
            colName2.FieldName = "Name2";
            colName2.Name = "colName2";
            colName2.Visible = true;
            colName2.VisibleIndex = 3;
            colName2.Width = 139;
            // 
            // colAktiv
            // 
            colAktiv.FieldName = "Aktiv";
            colAktiv.Name = "colAktiv";
            colAktiv.Visible = true;
            colAktiv.VisibleIndex = 4;
            colAktiv.Width = 57;
            // 
            // colEULand
            // 
            colEULand.FieldName = "EULand";
            colEULand.Name = "colEULand";
            colEULand.Visible = true;
            colEULand.VisibleIndex = 5;
            // 
            // colReferenznummer
            // 
            colReferenznummer.FieldName = "Referenznummer";
            colReferenznummer.Name = "colReferenznummer";
            colReferenznummer.Visible = true;
            colReferenznummer.VisibleIndex = 6;
            colReferenznummer.Width = 95;
            // 
            // colLand
            // 
            colLand.FieldName = "Land";
            colLand.Name = "colLand";
            colLand.Visible = true;
            colLand.VisibleIndex = 7;
            colLand.Width = 63;
            // 
            // colPLZ
            // 
            colPLZ.FieldName = "PLZ";
            colPLZ.Name = "colPLZ";
            colPLZ.Visible = true;
            colPLZ.VisibleIndex = 8;
            // 
            // colOrt
            // 
            colOrt.FieldName = "Ort";
            colOrt.Name = "colOrt";
            colOrt.Visible = true;
            colOrt.VisibleIndex = 9;
            colOrt.Width = 110;
            // 
            // colStrasse
            // 
            colStrasse.FieldName = "Strasse";
            colStrasse.Name = "colStrasse";
            colStrasse.Visible = true;
            colStrasse.VisibleIndex = 10;
            colStrasse.Width = 147;
            // 
            // colAdresszusatz
            // 
            colAdresszusatz.FieldName = "Adresszusatz";
            colAdresszusatz.Name = "colAdresszusatz";
            colAdresszusatz.Visible = true;
            colAdresszusatz.VisibleIndex = 11;
            colAdresszusatz.Width = 128;
            // 
            // panelControlMain
            // 
            panelControlMain.Controls.Add(gridControl);
            panelControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            panelControlMain.Location = new System.Drawing.Point(0, 0);
            panelControlMain.Name = "panelControlMain";
            panelControlMain.Size = new System.Drawing.Size(800, 600);
            panelControlMain.TabIndex = 4;
            // 
            // XtraUserControlKunde
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(panelControlMain);
            Name = "XtraUserControlKunde";
            Size = new System.Drawing.Size(800, 600);
            ((System.ComponentModel.ISupportInitialize)gridControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView).EndInit();
            ((System.ComponentModel.ISupportInitialize)panelControlMain).EndInit();
            panelControlMain.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
