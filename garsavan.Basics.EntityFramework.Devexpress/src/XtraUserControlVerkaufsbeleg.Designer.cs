using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
	partial class XtraUserControlVerkaufsbeleg
	{
        private global::System.ComponentModel.IContainer components = null;

        /// <summary> 
		/// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(global::System.Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.gridControl = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.panelControlMain = new DevExpress.XtraEditors.PanelControl();
			this.entityInstantFeedbackSource = new DevExpress.Data.Linq.EntityInstantFeedbackSource();
			this.colKeyValue = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colBelegart = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colBelegjahr = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colBelegnummer = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colBelegdatum = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colVorgang = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colBelegmatchcode = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colBearbeiter = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAnzahlArtikelPos = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colKundennummer = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colKundenmatchcode = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colVorgangErfuellt = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colIhreBelegnummer = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colIhrZeichen = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colWkz = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colBruttobetrag = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colNettobetrag = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colProjektnummer = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colProjektmatchcode = new DevExpress.XtraGrid.Columns.GridColumn();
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
			// gridView
			// 
			this.gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colKeyValue,
            this.colBelegart,
            this.colBelegjahr,
            this.colBelegnummer,
            this.colBelegdatum,
            this.colVorgang,
            this.colBelegmatchcode,
            this.colBearbeiter,
            this.colAnzahlArtikelPos,
            this.colKundennummer,
            this.colKundenmatchcode,
            this.colVorgangErfuellt,
            this.colIhreBelegnummer,
            this.colIhrZeichen,
            this.colWkz,
            this.colBruttobetrag,
            this.colNettobetrag,
            this.colProjektnummer,
            this.colProjektmatchcode});
			this.gridView.GridControl = this.gridControl;
			this.gridView.Name = "gridView";
			this.gridView.OptionsBehavior.Editable = false;
			this.gridView.OptionsBehavior.ReadOnly = true;
			this.gridView.OptionsView.ColumnAutoWidth = false;
			this.gridView.OptionsView.ShowAutoFilterRow = true;
			this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colBelegjahr, DevExpress.Data.ColumnSortOrder.Descending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colBelegnummer, DevExpress.Data.ColumnSortOrder.Descending)});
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
			// entityInstantFeedbackSource
			// 
			this.entityInstantFeedbackSource.DefaultSorting = "KeyValue DESC";
			this.entityInstantFeedbackSource.DesignTimeElementType = typeof(garsavan.Basics.EntityFramework.Devexpress.Data.iskVwCustomSuchklasseVerkaufsbeleg);
			this.entityInstantFeedbackSource.KeyExpression = "KeyValue";
			// 
			// colKeyValue
			// 
			this.colKeyValue.FieldName = "KeyValue";
			this.colKeyValue.Name = "colKeyValue";
			// 
			// colBelegart
			// 
			this.colBelegart.FieldName = "Belegart";
			this.colBelegart.Name = "colBelegart";
			this.colBelegart.Visible = true;
			this.colBelegart.VisibleIndex = 0;
			// 
			// colBelegjahr
			// 
			this.colBelegjahr.FieldName = "Belegjahr";
			this.colBelegjahr.Name = "colBelegjahr";
			this.colBelegjahr.Visible = true;
			this.colBelegjahr.VisibleIndex = 1;
			// 
			// colBelegnummer
			// 
			this.colBelegnummer.FieldName = "Belegnummer";
			this.colBelegnummer.Name = "colBelegnummer";
			this.colBelegnummer.Visible = true;
			this.colBelegnummer.VisibleIndex = 2;
			// 
			// colBelegdatum
			// 
			this.colBelegdatum.FieldName = "Belegdatum";
			this.colBelegdatum.Name = "colBelegdatum";
			this.colBelegdatum.Visible = true;
			this.colBelegdatum.VisibleIndex = 3;
			// 
			// colVorgang
			// 
			this.colVorgang.FieldName = "Vorgang";
			this.colVorgang.Name = "colVorgang";
			this.colVorgang.Visible = true;
			this.colVorgang.VisibleIndex = 5;
			// 
			// colBelegmatchcode
			// 
			this.colBelegmatchcode.FieldName = "Belegmatchcode";
			this.colBelegmatchcode.Name = "colBelegmatchcode";
			this.colBelegmatchcode.Visible = true;
			this.colBelegmatchcode.VisibleIndex = 4;
			// 
			// colBearbeiter
			// 
			this.colBearbeiter.FieldName = "Bearbeiter";
			this.colBearbeiter.Name = "colBearbeiter";
			this.colBearbeiter.Visible = true;
			this.colBearbeiter.VisibleIndex = 6;
			// 
			// colAnzahlArtikelPos
			// 
			this.colAnzahlArtikelPos.FieldName = "AnzahlArtikelPos";
			this.colAnzahlArtikelPos.Name = "colAnzahlArtikelPos";
			this.colAnzahlArtikelPos.Visible = true;
			this.colAnzahlArtikelPos.VisibleIndex = 7;
			// 
			// colKundennummer
			// 
			this.colKundennummer.FieldName = "Kundennummer";
			this.colKundennummer.Name = "colKundennummer";
			this.colKundennummer.Visible = true;
			this.colKundennummer.VisibleIndex = 8;
			// 
			// colKundenmatchcode
			// 
			this.colKundenmatchcode.FieldName = "Kundenmatchcode";
			this.colKundenmatchcode.Name = "colKundenmatchcode";
			this.colKundenmatchcode.Visible = true;
			this.colKundenmatchcode.VisibleIndex = 9;
			// 
			// colVorgangErfuellt
			// 
			this.colVorgangErfuellt.FieldName = "VorgangErfuellt";
			this.colVorgangErfuellt.Name = "colVorgangErfuellt";
			this.colVorgangErfuellt.Visible = true;
			this.colVorgangErfuellt.VisibleIndex = 10;
			// 
			// colIhreBelegnummer
			// 
			this.colIhreBelegnummer.FieldName = "IhreBelegnummer";
			this.colIhreBelegnummer.Name = "colIhreBelegnummer";
			this.colIhreBelegnummer.Visible = true;
			this.colIhreBelegnummer.VisibleIndex = 11;
			// 
			// colIhrZeichen
			// 
			this.colIhrZeichen.FieldName = "IhrZeichen";
			this.colIhrZeichen.Name = "colIhrZeichen";
			this.colIhrZeichen.Visible = true;
			this.colIhrZeichen.VisibleIndex = 12;
			// 
			// colWkz
			// 
			this.colWkz.FieldName = "Wkz";
			this.colWkz.Name = "colWkz";
			this.colWkz.Visible = true;
			this.colWkz.VisibleIndex = 13;
			// 
			// colBruttobetrag
			// 
			this.colBruttobetrag.DisplayFormat.FormatString = "#,###,###,##0.00##";
			this.colBruttobetrag.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colBruttobetrag.FieldName = "Bruttobetrag";
			this.colBruttobetrag.Name = "colBruttobetrag";
			this.colBruttobetrag.Visible = true;
			this.colBruttobetrag.VisibleIndex = 14;
			// 
			// colNettobetrag
			// 
			this.colNettobetrag.DisplayFormat.FormatString = "#,###,###,##0.00##";
			this.colNettobetrag.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colNettobetrag.FieldName = "Nettobetrag";
			this.colNettobetrag.Name = "colNettobetrag";
			this.colNettobetrag.Visible = true;
			this.colNettobetrag.VisibleIndex = 15;
			// 
			// colProjektnummer
			// 
			this.colProjektnummer.FieldName = "Projektnummer";
			this.colProjektnummer.Name = "colProjektnummer";
			this.colProjektnummer.Visible = true;
			this.colProjektnummer.VisibleIndex = 16;
			// 
			// colProjektmatchcode
			// 
			this.colProjektmatchcode.FieldName = "Projektmatchcode";
			this.colProjektmatchcode.Name = "colProjektmatchcode";
			this.colProjektmatchcode.Visible = true;
			this.colProjektmatchcode.VisibleIndex = 17;
			// 
			// XtraUserControlVerkaufsbeleg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelControlMain);
			this.Name = "XtraUserControlVerkaufsbeleg";
			this.Size = new System.Drawing.Size(800, 600);
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).EndInit();
			this.panelControlMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private DevExpress.XtraGrid.GridControl gridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.XtraEditors.PanelControl panelControlMain;
		private DevExpress.Data.Linq.EntityInstantFeedbackSource entityInstantFeedbackSource;
		private DevExpress.XtraGrid.Columns.GridColumn colKeyValue;
		private DevExpress.XtraGrid.Columns.GridColumn colBelegart;
		private DevExpress.XtraGrid.Columns.GridColumn colBelegjahr;
		private DevExpress.XtraGrid.Columns.GridColumn colBelegnummer;
		private DevExpress.XtraGrid.Columns.GridColumn colBelegdatum;
		private DevExpress.XtraGrid.Columns.GridColumn colVorgang;
		private DevExpress.XtraGrid.Columns.GridColumn colBelegmatchcode;
		private DevExpress.XtraGrid.Columns.GridColumn colBearbeiter;
		private DevExpress.XtraGrid.Columns.GridColumn colAnzahlArtikelPos;
		private DevExpress.XtraGrid.Columns.GridColumn colKundennummer;
		private DevExpress.XtraGrid.Columns.GridColumn colKundenmatchcode;
		private DevExpress.XtraGrid.Columns.GridColumn colVorgangErfuellt;
		private DevExpress.XtraGrid.Columns.GridColumn colIhreBelegnummer;
		private DevExpress.XtraGrid.Columns.GridColumn colIhrZeichen;
		private DevExpress.XtraGrid.Columns.GridColumn colWkz;
		private DevExpress.XtraGrid.Columns.GridColumn colBruttobetrag;
		private DevExpress.XtraGrid.Columns.GridColumn colNettobetrag;
		private DevExpress.XtraGrid.Columns.GridColumn colProjektnummer;
		private DevExpress.XtraGrid.Columns.GridColumn colProjektmatchcode;
	}
}
