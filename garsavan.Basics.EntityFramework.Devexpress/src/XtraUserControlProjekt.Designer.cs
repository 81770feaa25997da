using System.ComponentModel;
using garsavan.Basics.EntityFramework.Devexpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Data.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    partial class XtraUserControlProjekt
    {
        private IContainer components;
        private global::DevExpress.XtraGrid.GridControl gridControl;
        private global::DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private PanelControl panelControlMain;
        private EntityInstantFeedbackSource entityInstantFeedbackSource;
        private global::DevExpress.XtraGrid.Columns.GridColumn colKeyValue;
        private global::DevExpress.XtraGrid.Columns.GridColumn colMandant;
        private global::DevExpress.XtraGrid.Columns.GridColumn colProjektnummer;
        private global::DevExpress.XtraGrid.Columns.GridColumn colMatchcode;
        private global::DevExpress.XtraGrid.Columns.GridColumn colAktiv;
        private global::DevExpress.XtraGrid.Columns.GridColumn colProjektbeginn;
        private global::DevExpress.XtraGrid.Columns.GridColumn colProjektende;
        private global::DevExpress.XtraGrid.Columns.GridColumn colProjektstatus;
        private global::DevExpress.XtraGrid.Columns.GridColumn colAuftraggeber;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gridControl = new global::DevExpress.XtraGrid.GridControl();
            this.entityInstantFeedbackSource = new global::DevExpress.Data.Linq.EntityInstantFeedbackSource();
            this.gridView = new global::DevExpress.XtraGrid.Views.Grid.GridView();
            this.colKeyValue = new global::DevExpress.XtraGrid.Columns.GridColumn();
            this.colMandant = new global::DevExpress.XtraGrid.Columns.GridColumn();
            this.colProjektnummer = new global::DevExpress.XtraGrid.Columns.GridColumn();
            this.colMatchcode = new global::DevExpress.XtraGrid.Columns.GridColumn();
            this.colAktiv = new global::DevExpress.XtraGrid.Columns.GridColumn();
            this.colProjektbeginn = new global::DevExpress.XtraGrid.Columns.GridColumn();
            this.colProjektende = new global::DevExpress.XtraGrid.Columns.GridColumn();
            this.colProjektstatus = new global::DevExpress.XtraGrid.Columns.GridColumn();
            this.colAuftraggeber = new global::DevExpress.XtraGrid.Columns.GridColumn();
            this.panelControlMain = new global::DevExpress.XtraEditors.PanelControl();
            ((global::System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.panelControlMain)).BeginInit();
            this.panelControlMain.SuspendLayout();
            SuspendLayout();
            // 
            // gridControl
            // 
            this.gridControl.DataSource = this.entityInstantFeedbackSource;
            this.gridControl.Dock = global::System.Windows.Forms.DockStyle.Fill;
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
            this.gridControl.ViewCollection.AddRange(new BaseView[] { this.gridView });
            // 
            // entityInstantFeedbackSource
            // 
            this.entityInstantFeedbackSource.DefaultSorting = "Projektnummer DESC";
            this.entityInstantFeedbackSource.DesignTimeElementType = typeof(iskVwCustomSuchklasseProjekt);
            this.entityInstantFeedbackSource.KeyExpression = "Projektnummer";
            // 
            // gridView
            // 
            this.gridView.BorderStyle = BorderStyles.NoBorder;
            this.gridView.Columns.AddRange(new GridColumn[] { this.colKeyValue, this.colMandant, this.colProjektnummer, this.colMatchcode, this.colAktiv, this.colProjektbeginn, this.colProjektende, this.colProjektstatus, this.colAuftraggeber });
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.Editable = false;
            this.gridView.OptionsBehavior.ReadOnly = true;
            this.gridView.OptionsView.ColumnAutoWidth = false;
            this.gridView.OptionsView.ShowAutoFilterRow = true;
            this.gridView.OptionsView.ShowFilterPanelMode = global::DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.SortInfo.AddRange(new GridColumnSortInfo[] { new GridColumnSortInfo(this.colProjektnummer, global::DevExpress.Data.ColumnSortOrder.Descending) });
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
            // colProjektnummer
            // 
            this.colProjektnummer.FieldName = "Projektnummer";
            this.colProjektnummer.Name = "colProjektnummer";
            this.colProjektnummer.Visible = true;
            this.colProjektnummer.VisibleIndex = 0;
            this.colProjektnummer.Width = 116;
            // 
            // colMatchcode
            // 
            this.colMatchcode.FieldName = "Matchcode";
            this.colMatchcode.Name = "colMatchcode";
            this.colMatchcode.Visible = true;
            this.colMatchcode.VisibleIndex = 1;
            this.colMatchcode.Width = 163;
            // 
            // colAktiv
            // 
            this.colAktiv.FieldName = "Aktiv";
            this.colAktiv.Name = "colAktiv";
            this.colAktiv.Visible = true;
            this.colAktiv.VisibleIndex = 2;
            // 
            // colProjektbeginn
            // 
            this.colProjektbeginn.FieldName = "Projektbeginn";
            this.colProjektbeginn.Name = "colProjektbeginn";
            this.colProjektbeginn.Visible = true;
            this.colProjektbeginn.VisibleIndex = 4;
            this.colProjektbeginn.Width = 115;
            // 
            // colProjektende
            // 
            this.colProjektende.FieldName = "Projektende";
            this.colProjektende.Name = "colProjektende";
            this.colProjektende.Visible = true;
            this.colProjektende.VisibleIndex = 5;
            this.colProjektende.Width = 112;
            // 
            // colProjektstatus
            // 
            this.colProjektstatus.FieldName = "Projektstatus";
            this.colProjektstatus.Name = "colProjektstatus";
            this.colProjektstatus.Visible = true;
            this.colProjektstatus.VisibleIndex = 3;
            this.colProjektstatus.Width = 186;
            // 
            // colAuftraggeber
            // 
            this.colAuftraggeber.FieldName = "Auftraggeber";
            this.colAuftraggeber.Name = "colAuftraggeber";
            this.colAuftraggeber.Visible = true;
            this.colAuftraggeber.VisibleIndex = 6;
            this.colAuftraggeber.Width = 196;
            // 
            // panelControlMain
            // 
            this.panelControlMain.Controls.Add(this.gridControl);
            this.panelControlMain.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.panelControlMain.Location = new System.Drawing.Point(0, 0);
            this.panelControlMain.Name = "panelControlMain";
            this.panelControlMain.Size = new System.Drawing.Size(800, 600);
            this.panelControlMain.TabIndex = 4;
            // 
            // XtraUserControlProjekt
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(this.panelControlMain);
            Name = "XtraUserControlProjekt";
            Size = new System.Drawing.Size(800, 600);
            ((global::System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.panelControlMain)).EndInit();
            this.panelControlMain.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
