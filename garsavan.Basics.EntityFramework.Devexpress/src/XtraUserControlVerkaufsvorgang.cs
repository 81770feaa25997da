/*
 * Shows a read-only grid of iskVwCustomSuchklasseVerkaufsvorgang records that match one Mandant
 * value, so that the user can pick one row. The constructor builds the grid and hooks the
 * instant-feedback source. That source asks GetQueryable for a new entity context and query each
 * time it needs data, and hands the same context back to DismissQueryable for disposal. The caller
 * calls Initialize once to supply the filter value, the confirm callback and a start filter. It
 * gets back the control and GetKeyValue, which it calls later to read the KeyValue of the focused
 * row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils;
using System.Linq.Expressions;
using DevExpress.XtraGrid.Columns;
using DevExpress.LookAndFeel;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    public class XtraUserControlVerkaufsvorgang : XtraUserControlBase
    {

        /// <summary>
        /// Value that GetQueryable compares with each row's Mandant; it stays zero until Initialize
        /// assigns it.
        /// </summary>
        private short _mandantId;
        
        /// <summary>
        /// Callback from Initialize that a double-click on the focused row runs; the
        /// null-conditional call means a null callback makes the double-click do nothing.
        /// </summary>
        private System.Action _invokeOkButtonParent;
        
        private System.ComponentModel.IContainer components;
        
        private DevExpress.XtraGrid.GridControl gridControl;
        
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        
        private DevExpress.XtraEditors.PanelControl panelControlMain;
        
        private DevExpress.Data.Linq.EntityInstantFeedbackSource entityInstantFeedbackSource;
        
        private DevExpress.XtraGrid.Columns.GridColumn colKeyValue;
        
        private DevExpress.XtraGrid.Columns.GridColumn colMandant;
        
        private DevExpress.XtraGrid.Columns.GridColumn colVorID;
        
        private DevExpress.XtraGrid.Columns.GridColumn colJahr;
        
        private DevExpress.XtraGrid.Columns.GridColumn colVorgangErfuellt;
        
        private DevExpress.XtraGrid.Columns.GridColumn colMatchcode;
        
        private DevExpress.XtraGrid.Columns.GridColumn colProjektnummer;
        
        private DevExpress.XtraGrid.Columns.GridColumn colErstanlage;
        
        private DevExpress.XtraGrid.Columns.GridColumn colKundennummer;
        
        private DevExpress.XtraGrid.Columns.GridColumn colKundenmatchcode;
        
        private DevExpress.XtraGrid.Columns.GridColumn colWertEW;

        /// <summary>
        /// Read only inside Initialize. When it is false, which is the default, the auto-filter
        /// row, the filter editor and the MRU filter lists are switched off and the find panel is
        /// shown. Changing the value after Initialize leaves those options as they are.
        /// </summary>
        public bool AllowFilterChanges { get; internal set; } = false;

        private DevExpress.XtraGrid.Columns.GridColumn colVorPosAnzahl;

        private DevExpress.XtraGrid.Columns.GridColumn colBestellt;
        
        private DevExpress.XtraGrid.Columns.GridColumn colGeliefert;
        
        private DevExpress.XtraGrid.Columns.GridColumn colBerechnet;
        
        public XtraUserControlVerkaufsvorgang()
        {
            this.InitializeComponent();
            // The view name is set after InitializeComponent, so any name the designer assigns
            // there is replaced before layout load and save run.
            this.gridView.Name = "gridViewXtraUserControlVerkaufsvorgang";
            // In the constructor the control has no parent yet, so ParentForm is null here and
            // this handler is never attached; layout saving has to be triggered elsewhere.
            if (ParentForm != null)
                ParentForm.FormClosed +=
                    delegate (object _, FormClosedEventArgs __) { this.SaveLayout(true, false); };
            this.entityInstantFeedbackSource.GetQueryable += this.entityInstantFeedbackSource_GetQueryable;
            this.entityInstantFeedbackSource.DismissQueryable += this.entityInstantFeedbackSource_DismissQueryable;
        }

        /// <summary>
        /// Each call attaches new DoubleClick, ShownEditor and FocusedRowLoaded handlers, so
        /// calling it twice would run the callback twice per double-click. The start filter string
        /// is applied before the saved layout is loaded.
        /// </summary>
        public Tuple<Control, Func<string>> Initialize(short mandantId, Action invokeOkButton, string activeFilterString)
        {
            _mandantId = mandantId;
            _invokeOkButtonParent = invokeOkButton;
            this.gridView.ActiveFilterString = activeFilterString;
            // When the event args are not DXMouseEventArgs, the hit test falls back to
            // Point.Empty, the view's top-left corner, which is not a data row, so nothing is
            // invoked.
            this.gridView.DoubleClick += (sender, args) =>
            {
                // A double-click confirms only when it lands on the row that already has focus, so
                // a click on a header, the filter row or a row that is not focused does nothing.
                GridHitInfo hitInfo = this.gridView.CalcHitInfo((args as DXMouseEventArgs)?.Location ?? Point.Empty);
                if (hitInfo == null)
                    return;
                if (hitInfo.InRow && hitInfo.RowHandle == this.gridView.FocusedRowHandle)
                    _invokeOkButtonParent?.Invoke();
            };
            // Focus starts in the Matchcode cell of the auto-filter row with its editor open, so
            // typing filters at once.
            this.gridView.FocusedRowHandle = DevExpress.XtraGrid.GridControl.AutoFilterRowHandle;
            this.gridView.FocusedColumn = this.colMatchcode;
            this.gridView.ShowEditor();
            // Everything in this block runs only when filter changes are not allowed; with
            // AllowFilterChanges true, the designer settings stay in effect.
            if (!AllowFilterChanges)
            {
                {
                    this.gridView.OptionsView.ShowAutoFilterRow = false;
                    this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
                    this.gridView.ShowFindPanel();
                    this.gridView.OptionsFilter.AllowAutoFilterConditionChange = DefaultBoolean.True;
                    this.gridView.OptionsFilter.AllowColumnMRUFilterList = false;
                    this.gridView.OptionsFilter.AllowFilterEditor = false;
                    this.gridView.OptionsFilter.AllowMRUFilterList = false;
                    this.gridView.OptionsCustomization.AllowFilter = false;
                    // While filter changes are not allowed, any editor opened in the filter row is
                    // disabled, and the find panel is the only way to search.
                    this.gridView.ShownEditor += (o, e) =>
                    {
                        if (!this.gridView.IsFilterRow(this.gridView.FocusedRowHandle))
                            return;
                        this.gridView.ActiveEditor.Enabled = false;
                    };
                }
            }

            void GridViewOnFocusedRowLoaded(object sender, DevExpress.XtraGrid.Views.Base.RowEventArgs e)
            {
                // The handler removes itself, so column best-fit runs once, on the first focused
                // row that loads, not on every reload.
                this.gridView.FocusedRowLoaded -= GridViewOnFocusedRowLoaded;
                this.gridView.BestFitColumns(true);
            }
            this.gridView.FocusedRowLoaded += GridViewOnFocusedRowLoaded;
            // The saved per-user layout is loaded after these options are set, so stored settings
            // can override them.
            this.LoadLayout(true, false);
            // The second item is a delegate and not a value, so the caller reads the selection at
            // the moment it calls it, for example when OK is pressed.
            return new Tuple<Control, System.Func<string>>(this, this.GetKeyValue);
        }

        /// <summary>
        /// The focused row is read on each call, so the result follows whichever row has focus at
        /// that moment.
        /// </summary>
        internal string GetKeyValue()
        {
            try
            {
                // Returns null when no row is focused or the row's value is not a string; any
                // exception from the grid also yields null.
                return this.gridView.GetFocusedRowCellValue("KeyValue") as string;
            }
            catch
            {
                return null;
            }
        }
        private void entityInstantFeedbackSource_GetQueryable(object sender, DevExpress.Data.Linq.GetQueryableEventArgs e)
        {
            // A new context is created for every query request rather than held in a field,
            // because the grid may ask for and dismiss queries several times.
            var entities = Helpers.EfHelper.GetEntities();

            // Only rows of the branch passed to Initialize are queried; the query runs when the
            // grid asks for data, so Initialize must set _mandantId first.
            e.QueryableSource = (from x in entities.iskVwCustomSuchklasseVerkaufsvorgang
                                 where x.Mandant == _mandantId
                                 select x).AsQueryable();
            // The context is kept in Tag so DismissQueryable can dispose the same instance once
            // the grid is done with the query.
            e.Tag = entities;
        }
        /// <summary>
        /// Tag holds the context stored by GetQueryable for this same request, so each context is
        /// disposed exactly once, after the grid releases its query.
        /// </summary>
        private void entityInstantFeedbackSource_DismissQueryable(object sender, DevExpress.Data.Linq.GetQueryableEventArgs e)
        {
            ((Data.garsavanEntities)e.Tag).Dispose();
        }

        /// <summary>
        /// The component container is disposed only when it exists and disposal is explicit;
        /// base.Dispose always runs afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Binds the grid to the instant-feedback source with KeyValue as the row key and Matchcode
        /// ascending as the source's default sort, while the view itself sorts by VorID descending.
        /// KeyValue and Mandant are columns with no VisibleIndex, so they hold data but are not
        /// shown. The WertEW format "#,###,##0.00##" always keeps two decimals and allows up to
        /// four, so 1234.5 appears as 1,234.50 and 1.23456 as 1.2346, with separators set by the
        /// culture. The quantity format "#,###,##0.####" drops trailing zeros, so 3 appears as 3
        /// and 2.5 as 2.5.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.entityInstantFeedbackSource = new DevExpress.Data.Linq.EntityInstantFeedbackSource();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colKeyValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMandant = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colVorID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colJahr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colVorgangErfuellt = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMatchcode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProjektnummer = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colErstanlage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colKundennummer = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colKundenmatchcode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colWertEW = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colVorPosAnzahl = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBestellt = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colGeliefert = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBerechnet = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panelControlMain = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).BeginInit();
            this.panelControlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridControl
            // 
            this.gridControl.DataSource = this.entityInstantFeedbackSource;
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl.EmbeddedNavigator.Buttons.Append.Visible = false;
            this.gridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
            this.gridControl.EmbeddedNavigator.Buttons.Edit.Visible = false;
            this.gridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            this.gridControl.EmbeddedNavigator.Buttons.First.Visible = false;
            this.gridControl.EmbeddedNavigator.Buttons.Last.Visible = false;
            this.gridControl.EmbeddedNavigator.Buttons.Next.Visible = false;
            this.gridControl.EmbeddedNavigator.Buttons.NextPage.Visible = false;
            this.gridControl.EmbeddedNavigator.Buttons.Prev.Visible = false;
            this.gridControl.EmbeddedNavigator.Buttons.PrevPage.Visible = false;
            this.gridControl.EmbeddedNavigator.Buttons.Remove.Visible = false;
            this.gridControl.Location = new System.Drawing.Point(2, 2);
            this.gridControl.LookAndFeel.SkinName = "Office 2016 Colorful";
            this.gridControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.Size = new System.Drawing.Size(796, 596);
            this.gridControl.TabIndex = 2;
            this.gridControl.UseEmbeddedNavigator = true;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // entityInstantFeedbackSource
            // 
            this.entityInstantFeedbackSource.DefaultSorting = "Matchcode ASC";
            this.entityInstantFeedbackSource.DesignTimeElementType = typeof(Devexpress.Data.iskVwCustomSuchklasseVerkaufsvorgang);
            this.entityInstantFeedbackSource.KeyExpression = "KeyValue";
            // 
            // gridView
            // 
            this.gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colKeyValue,
            this.colMandant,
            this.colVorID,
            this.colJahr,
            this.colVorgangErfuellt,
            this.colMatchcode,
            this.colProjektnummer,
            this.colErstanlage,
            this.colKundennummer,
            this.colKundenmatchcode,
            this.colWertEW,
            this.colVorPosAnzahl,
            this.colBestellt,
            this.colGeliefert,
            this.colBerechnet});
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.Editable = false;
            this.gridView.OptionsBehavior.ReadOnly = true;
            this.gridView.OptionsView.ColumnAutoWidth = false;
            this.gridView.OptionsView.ShowAutoFilterRow = true;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colVorID, DevExpress.Data.ColumnSortOrder.Descending)});
            // 
            // colKeyValue
            // 
            this.colKeyValue.FieldName = "KeyValue";
            this.colKeyValue.Name = "colKeyValue";
            // 
            // colMandant
            // 
            this.colMandant.FieldName = "Mandant";
            this.colMandant.Name = "colMandant";
            // 
            // colVorID
            // 
            this.colVorID.AppearanceCell.Options.UseTextOptions = true;
            this.colVorID.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colVorID.Caption = "Vorgang";
            this.colVorID.FieldName = "VorID";
            this.colVorID.Name = "colVorID";
            this.colVorID.Visible = true;
            this.colVorID.VisibleIndex = 0;
            // 
            // colJahr
            // 
            this.colJahr.AppearanceCell.Options.UseTextOptions = true;
            this.colJahr.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colJahr.FieldName = "Jahr";
            this.colJahr.Name = "colJahr";
            this.colJahr.Visible = true;
            this.colJahr.VisibleIndex = 1;
            // 
            // colVorgangErfuellt
            // 
            this.colVorgangErfuellt.FieldName = "VorgangErfuellt";
            this.colVorgangErfuellt.Name = "colVorgangErfuellt";
            this.colVorgangErfuellt.Visible = true;
            this.colVorgangErfuellt.VisibleIndex = 2;
            // 
            // colMatchcode
            // 
            this.colMatchcode.FieldName = "Matchcode";
            this.colMatchcode.Name = "colMatchcode";
            this.colMatchcode.Visible = true;
            this.colMatchcode.VisibleIndex = 3;
            // 
            // colProjektnummer
            // 
            this.colProjektnummer.FieldName = "Projektnummer";
            this.colProjektnummer.Name = "colProjektnummer";
            this.colProjektnummer.Visible = true;
            this.colProjektnummer.VisibleIndex = 4;
            // 
            // colErstanlage
            // 
            this.colErstanlage.FieldName = "Erstanlage";
            this.colErstanlage.Name = "colErstanlage";
            this.colErstanlage.Visible = true;
            this.colErstanlage.VisibleIndex = 5;
            // 
            // colKundennummer
            // 
            this.colKundennummer.FieldName = "Kundennummer";
            this.colKundennummer.Name = "colKundennummer";
            this.colKundennummer.Visible = true;
            this.colKundennummer.VisibleIndex = 6;
            // 
            // colKundenmatchcode
            // 
            this.colKundenmatchcode.FieldName = "Kundenmatchcode";
            this.colKundenmatchcode.Name = "colKundenmatchcode";
            this.colKundenmatchcode.Visible = true;
            this.colKundenmatchcode.VisibleIndex = 7;
            // 
            // colWertEW
            // 
            this.colWertEW.DisplayFormat.FormatString = "#,###,##0.00##";
            this.colWertEW.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colWertEW.Caption = "Wert (€)";
            this.colWertEW.FieldName = "WertEW";
            this.colWertEW.Name = "colWertEW";
            this.colWertEW.Visible = true;
            this.colWertEW.VisibleIndex = 8;
            // 
            // colVorPosAnzahl
            // 
            this.colVorPosAnzahl.DisplayFormat.FormatString = "#,###,##0.####";
            this.colVorPosAnzahl.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colVorPosAnzahl.FieldName = "VorPosAnzahl";
            this.colVorPosAnzahl.Name = "colVorPosAnzahl";
            this.colVorPosAnzahl.Visible = true;
            this.colVorPosAnzahl.VisibleIndex = 9;
            // 
            // colBestellt
            // 
            this.colBestellt.DisplayFormat.FormatString = "#,###,##0.####";
            this.colBestellt.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colBestellt.FieldName = "Bestellt";
            this.colBestellt.Name = "colBestellt";
            this.colBestellt.Visible = true;
            this.colBestellt.VisibleIndex = 10;
            // 
            // colGeliefert
            // 
            this.colGeliefert.DisplayFormat.FormatString = "#,###,##0.####";
            this.colGeliefert.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colGeliefert.FieldName = "Geliefert";
            this.colGeliefert.Name = "colGeliefert";
            this.colGeliefert.Visible = true;
            this.colGeliefert.VisibleIndex = 11;
            // 
            // colBerechnet
            // 
            this.colBerechnet.DisplayFormat.FormatString = "#,###,##0.####";
            this.colBerechnet.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colBerechnet.FieldName = "Berechnet";
            this.colBerechnet.Name = "colBerechnet";
            this.colBerechnet.Visible = true;
            this.colBerechnet.VisibleIndex = 12;
            // 
            // panelControlMain
            // 
            this.panelControlMain.Controls.Add(this.gridControl);
            this.panelControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlMain.Location = new System.Drawing.Point(0, 0);
            this.panelControlMain.Name = "panelControlMain";
            this.panelControlMain.Size = new System.Drawing.Size(800, 600);
            this.panelControlMain.TabIndex = 4;
            // 
            // XtraUserControlVerkaufsvorgang
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControlMain);
            this.Name = "XtraUserControlVerkaufsvorgang";
            this.Size = new System.Drawing.Size(800, 600);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).EndInit();
            this.panelControlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
