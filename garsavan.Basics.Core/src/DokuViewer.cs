/*
 * Modal picker that shows the registered documentation entries in a DevExpress grid and records
 * the row the user double-clicks. The constructor loads the list from DokuHelper.ReadDokus, and
 * DokuHelper.ShowDokus reads SelectedDokuEintrag after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace garsavan.Basics.Core
{
    public class DokuViewer : Form
    {
        private System.Windows.Forms.BindingSource dokuCollectionBindingSource;
        private DokuCollection dokuList;
        /// <summary>
        /// Stays null unless a row is double-clicked; read by the caller after ShowDialog returns.
        /// </summary>
        public DokuEintrag SelectedDokuEintrag;
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraGrid.GridControl gcDoku;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colProdukt;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colFilename;

        public DokuViewer()
        {
            this.InitializeComponent();
            SelectedDokuEintrag = null;
            dokuList = DokuHelper.ReadDokus();
            // Replaces the designer's BindingSource with the loaded collection, so the grid binds
            // directly to the registry entries.
            gcDoku.DataSource = dokuList;
        }

        private void gridView1_DoubleClick(object sender, EventArgs e)
        {
            // The as cast yields null when the focused row is not a DokuEintrag, which the caller
            // treats like no selection.
            SelectedDokuEintrag = gridView1.GetRow(gridView1.FocusedRowHandle) as DokuEintrag;
            this.Close();
        }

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gcDoku = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.dokuCollectionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colProdukt = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFilename = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gcDoku)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dokuCollectionBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // gcDoku
            // 
            this.gcDoku.DataSource = this.dokuCollectionBindingSource;
            this.gcDoku.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcDoku.Location = new System.Drawing.Point(0, 0);
            this.gcDoku.MainView = this.gridView1;
            this.gcDoku.Name = "gcDoku";
            this.gcDoku.Size = new System.Drawing.Size(598, 308);
            this.gcDoku.TabIndex = 0;
            this.gcDoku.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colProdukt,
            this.colName,
            this.colFilename});
            this.gridView1.GridControl = this.gcDoku;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.DoubleClick += new System.EventHandler(this.gridView1_DoubleClick);
            // 
            // dokuCollectionBindingSource
            // 
            this.dokuCollectionBindingSource.DataSource = typeof(garsavan.Basics.Core.DokuCollection);
            // 
            // colProdukt
            // 
            this.colProdukt.FieldName = "Produkt";
            this.colProdukt.Name = "colProdukt";
            this.colProdukt.Visible = true;
            this.colProdukt.VisibleIndex = 0;
            // 
            // colName
            // 
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 1;
            // 
            // colFilename
            // 
            this.colFilename.FieldName = "Filename";
            this.colFilename.Name = "colFilename";
            // 
            // DokuViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(598, 308);
            this.Controls.Add(this.gcDoku);
            this.Name = "DokuViewer";
            this.Text = "Dokumentationen";
            ((System.ComponentModel.ISupportInitialize)(this.gcDoku)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dokuCollectionBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
