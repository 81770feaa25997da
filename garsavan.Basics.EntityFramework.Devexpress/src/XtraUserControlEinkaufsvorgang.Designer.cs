namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    partial class XtraUserControlEinkaufsvorgang
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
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
            this.colErstanlage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLieferantennummer = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLieferantenmatchcode = new DevExpress.XtraGrid.Columns.GridColumn();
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
            this.entityInstantFeedbackSource.DefaultSorting = "KeyValue ASC";
            this.entityInstantFeedbackSource.DesignTimeElementType = typeof(garsavan.Basics.EntityFramework.Devexpress.Data.iskVwCustomSuchklasseEinkaufsvorgang);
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
            this.colErstanlage,
            this.colLieferantennummer,
            this.colLieferantenmatchcode,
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
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colJahr, DevExpress.Data.ColumnSortOrder.Descending),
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
            this.colVorID.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.colVorID.Caption = "Vorgang";
            this.colVorID.FieldName = "VorID";
            this.colVorID.Name = "colVorID";
            this.colVorID.Visible = true;
            this.colVorID.VisibleIndex = 0;
            // 
            // colJahr
            // 
            this.colJahr.AppearanceCell.Options.UseTextOptions = true;
            this.colJahr.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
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
            // colErstanlage
            // 
            this.colErstanlage.FieldName = "Erstanlage";
            this.colErstanlage.Name = "colErstanlage";
            this.colErstanlage.Visible = true;
            this.colErstanlage.VisibleIndex = 4;
            // 
            // colLieferantennummer
            // 
            this.colLieferantennummer.FieldName = "Lieferantennummer";
            this.colLieferantennummer.Name = "colLieferantennummer";
            this.colLieferantennummer.Visible = true;
            this.colLieferantennummer.VisibleIndex = 5;
            // 
            // colLieferantenmatchcode
            // 
            this.colLieferantenmatchcode.FieldName = "Lieferantenmatchcode";
            this.colLieferantenmatchcode.Name = "colLieferantenmatchcode";
            this.colLieferantenmatchcode.Visible = true;
            this.colLieferantenmatchcode.VisibleIndex = 6;
            // 
            // colWertEW
            // 
            this.colWertEW.DisplayFormat.FormatString = "#,###,##0.00##";
            this.colWertEW.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colWertEW.Caption = "Wert (€)";
            this.colWertEW.FieldName = "WertEW";
            this.colWertEW.Name = "colWertEW";
            this.colWertEW.Visible = true;
            this.colWertEW.VisibleIndex = 7;
            // 
            // colVorPosAnzahl
            // 
            this.colVorPosAnzahl.Caption = "Anz. Artikelpos.";
            this.colVorPosAnzahl.FieldName = "VorPosAnzahl";
            this.colVorPosAnzahl.Name = "colVorPosAnzahl";
            this.colVorPosAnzahl.Visible = true;
            this.colVorPosAnzahl.VisibleIndex = 8;
            // 
            // colBestellt
            // 
            this.colBestellt.DisplayFormat.FormatString = "#,###,##0.####";
            this.colBestellt.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colBestellt.FieldName = "Bestellt";
            this.colBestellt.Name = "colBestellt";
            this.colBestellt.Visible = true;
            this.colBestellt.VisibleIndex = 9;
            // 
            // colGeliefert
            // 
            this.colGeliefert.DisplayFormat.FormatString = "#,###,##0.####";
            this.colGeliefert.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colGeliefert.FieldName = "Geliefert";
            this.colGeliefert.Name = "colGeliefert";
            this.colGeliefert.Visible = true;
            this.colGeliefert.VisibleIndex = 10;
            // 
            // colBerechnet
            // 
            this.colBerechnet.DisplayFormat.FormatString = "#,###,##0.####";
            this.colBerechnet.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colBerechnet.FieldName = "Berechnet";
            this.colBerechnet.Name = "colBerechnet";
            this.colBerechnet.Visible = true;
            this.colBerechnet.VisibleIndex = 11;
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
            // XtraUserControlEinkaufsvorgang
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControlMain);
            this.Name = "XtraUserControlEinkaufsvorgang";
            this.Size = new System.Drawing.Size(800, 600);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).EndInit();
            this.panelControlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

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
        private DevExpress.XtraGrid.Columns.GridColumn colErstanlage;
        private DevExpress.XtraGrid.Columns.GridColumn colLieferantennummer;
        private DevExpress.XtraGrid.Columns.GridColumn colLieferantenmatchcode;
        private DevExpress.XtraGrid.Columns.GridColumn colWertEW;
        private DevExpress.XtraGrid.Columns.GridColumn colVorPosAnzahl;
        private DevExpress.XtraGrid.Columns.GridColumn colBestellt;
        private DevExpress.XtraGrid.Columns.GridColumn colGeliefert;
        private DevExpress.XtraGrid.Columns.GridColumn colBerechnet;
    }
}
