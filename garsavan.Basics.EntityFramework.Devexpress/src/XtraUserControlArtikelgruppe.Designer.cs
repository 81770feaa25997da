namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    partial class XtraUserControlArtikelgruppe
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            this.panelControlMain = new DevExpress.XtraEditors.PanelControl();
            this.progressPanelMain = new DevExpress.XtraWaitForm.ProgressPanel();
            this.treeListArtikelgruppen = new DevExpress.XtraTreeList.TreeList();
            this.colArtikelgruppe = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colBezeichnung = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colAnzArtikel = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditAnzArtikel = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.colKeyValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).BeginInit();
            this.panelControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListArtikelgruppen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditAnzArtikel)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControlMain
            // 
            this.panelControlMain.Controls.Add(this.progressPanelMain);
            this.panelControlMain.Controls.Add(this.treeListArtikelgruppen);
            this.panelControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlMain.Location = new System.Drawing.Point(0, 0);
            this.panelControlMain.Name = "panelControlMain";
            this.panelControlMain.Size = new System.Drawing.Size(800, 600);
            this.panelControlMain.TabIndex = 4;
            // 
            // progressPanelMain
            // 
            this.progressPanelMain.Appearance.BackColor = System.Drawing.Color.White;
            this.progressPanelMain.Appearance.Options.UseBackColor = true;
            this.progressPanelMain.BarAnimationElementThickness = 2;
            this.progressPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressPanelMain.Location = new System.Drawing.Point(2, 2);
            this.progressPanelMain.Name = "progressPanelMain";
            this.progressPanelMain.ShowCaption = false;
            this.progressPanelMain.ShowDescription = false;
            this.progressPanelMain.Size = new System.Drawing.Size(796, 596);
            this.progressPanelMain.TabIndex = 1;
            this.progressPanelMain.WaitAnimationType = DevExpress.Utils.Animation.WaitingAnimatorType.Bar;
            // 
            // treeListArtikelgruppen
            // 
            this.treeListArtikelgruppen.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colArtikelgruppe,
            this.colBezeichnung,
            this.colAnzArtikel,
            this.colKeyValue});
            this.treeListArtikelgruppen.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListArtikelgruppen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListArtikelgruppen.Location = new System.Drawing.Point(2, 2);
            this.treeListArtikelgruppen.Name = "treeListArtikelgruppen";
            this.treeListArtikelgruppen.OptionsBehavior.Editable = false;
            this.treeListArtikelgruppen.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEditAnzArtikel});
            this.treeListArtikelgruppen.Size = new System.Drawing.Size(796, 596);
            this.treeListArtikelgruppen.TabIndex = 2;
            this.treeListArtikelgruppen.SizeChanged += new System.EventHandler(this.treeList_SizeChanged);
            // 
            // colArtikelgruppe
            // 
            this.colArtikelgruppe.Caption = "Artikelgruppe";
            this.colArtikelgruppe.FieldName = "Artikelgruppe";
            this.colArtikelgruppe.Name = "colArtikelgruppe";
            this.colArtikelgruppe.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colArtikelgruppe.Visible = true;
            this.colArtikelgruppe.VisibleIndex = 0;
            this.colArtikelgruppe.Width = 125;
            // 
            // colBezeichnung
            // 
            this.colBezeichnung.Caption = "Bezeichnung";
            this.colBezeichnung.FieldName = "Bezeichnung";
            this.colBezeichnung.Name = "colBezeichnung";
            this.colBezeichnung.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.colBezeichnung.Visible = true;
            this.colBezeichnung.VisibleIndex = 1;
            this.colBezeichnung.Width = 464;
            // 
            // colAnzArtikel
            // 
            this.colAnzArtikel.Caption = "Ative Artikel";
            this.colAnzArtikel.ColumnEdit = this.repositoryItemSpinEditAnzArtikel;
            this.colAnzArtikel.FieldName = "Ative Artikel";
            this.colAnzArtikel.Name = "colAnzArtikel";
            this.colAnzArtikel.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Integer;
            this.colAnzArtikel.Visible = true;
            this.colAnzArtikel.VisibleIndex = 2;
            this.colAnzArtikel.Width = 189;
            // 
            // repositoryItemSpinEditAnzArtikel
            // 
            this.repositoryItemSpinEditAnzArtikel.AllowMouseWheel = false;
            this.repositoryItemSpinEditAnzArtikel.AutoHeight = false;
            this.repositoryItemSpinEditAnzArtikel.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, false, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this.repositoryItemSpinEditAnzArtikel.DisplayFormat.FormatString = "#,###,###,##0";
            this.repositoryItemSpinEditAnzArtikel.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditAnzArtikel.Name = "repositoryItemSpinEditAnzArtikel";
            // 
            // colKeyValue
            // 
            this.colKeyValue.Caption = "KeyValue";
            this.colKeyValue.FieldName = "KeyValue";
            this.colKeyValue.Name = "colKeyValue";
            this.colKeyValue.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            // 
            // XtraUserControlArtikelgruppe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControlMain);
            this.Name = "XtraUserControlArtikelgruppe";
            this.Size = new System.Drawing.Size(800, 600);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlMain)).EndInit();
            this.panelControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListArtikelgruppen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditAnzArtikel)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControlMain;
        private DevExpress.XtraWaitForm.ProgressPanel progressPanelMain;
        private DevExpress.XtraTreeList.TreeList treeListArtikelgruppen;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colArtikelgruppe;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colBezeichnung;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colAnzArtikel;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditAnzArtikel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colKeyValue;
    }
}
