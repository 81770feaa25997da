using System;
using SelsaRen.Backup.UI.Properties;

namespace SelsaRen.Backup.UI.Controls
{
    public partial class DbccCheck
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.layoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.chkNoInfoMessages = new DevExpress.XtraEditors.CheckEdit();
            this.chkTabLock = new DevExpress.XtraEditors.CheckEdit();
            this.chkExtendedLogicalChecks = new DevExpress.XtraEditors.CheckEdit();
            this.chkDataPurity = new DevExpress.XtraEditors.CheckEdit();
            this.chkPhysicalOnly = new DevExpress.XtraEditors.CheckEdit();
            this.chkRunDBCC = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutPhysicalOnly = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutDataPurity = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutExtendedLogic = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutObtainLocks = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutSuppress = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).BeginInit();
            this.layoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkNoInfoMessages.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTabLock.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExtendedLogicalChecks.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDataPurity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPhysicalOnly.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRunDBCC.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutPhysicalOnly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutDataPurity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutExtendedLogic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutObtainLocks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutSuppress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl
            // 
            this.layoutControl.AllowCustomization = false;
            this.layoutControl.Controls.Add(this.chkNoInfoMessages);
            this.layoutControl.Controls.Add(this.chkTabLock);
            this.layoutControl.Controls.Add(this.chkExtendedLogicalChecks);
            this.layoutControl.Controls.Add(this.chkDataPurity);
            this.layoutControl.Controls.Add(this.chkPhysicalOnly);
            this.layoutControl.Controls.Add(this.chkRunDBCC);
            this.layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl.Location = new System.Drawing.Point(0, 0);
            this.layoutControl.Name = "layoutControl";
            this.layoutControl.OptionsView.UseParentAutoScaleFactor = true;
            this.layoutControl.Root = this.layoutControlGroup;
            this.layoutControl.Size = new System.Drawing.Size(444, 149);
            this.layoutControl.TabIndex = 0;
            this.layoutControl.Text = "layoutControl1";
            // 
            // chkNoInfoMessages
            // 
            this.chkNoInfoMessages.AutoSizeInLayoutControl = true;
            this.chkNoInfoMessages.EditValue = true;
            this.chkNoInfoMessages.Location = new System.Drawing.Point(22, 117);
            this.chkNoInfoMessages.Name = "chkNoInfoMessages";
            this.chkNoInfoMessages.Properties.Caption = "Suppresses all informational messages (NO_INFOMSGS)";
            this.chkNoInfoMessages.Size = new System.Drawing.Size(420, 19);
            this.chkNoInfoMessages.StyleController = this.layoutControl;
            this.chkNoInfoMessages.TabIndex = 9;
            this.chkNoInfoMessages.CheckedChanged += new System.EventHandler(this.chkNoInfoMessages_CheckedChanged);
            // 
            // chkTabLock
            // 
            this.chkTabLock.AutoSizeInLayoutControl = true;
            this.chkTabLock.Location = new System.Drawing.Point(22, 94);
            this.chkTabLock.Name = "chkTabLock";
            this.chkTabLock.Properties.Caption = "Obtain locks instead of using an internal database snapshot (TABLOCK)";
            this.chkTabLock.Size = new System.Drawing.Size(420, 19);
            this.chkTabLock.StyleController = this.layoutControl;
            this.chkTabLock.TabIndex = 8;
            this.chkTabLock.CheckedChanged += new System.EventHandler(this.chkTabLock_CheckedChanged);
            // 
            // chkExtendedLogicalChecks
            // 
            this.chkExtendedLogicalChecks.AutoSizeInLayoutControl = true;
            this.chkExtendedLogicalChecks.Enabled = false;
            this.chkExtendedLogicalChecks.Location = new System.Drawing.Point(22, 71);
            this.chkExtendedLogicalChecks.Name = "chkExtendedLogicalChecks";
            this.chkExtendedLogicalChecks.Properties.Caption = "Performs logical consistency checking on indexes (EXTENDED_LOGICAL_CHECKS)";
            this.chkExtendedLogicalChecks.Size = new System.Drawing.Size(420, 19);
            this.chkExtendedLogicalChecks.StyleController = this.layoutControl;
            this.chkExtendedLogicalChecks.TabIndex = 7;
            this.chkExtendedLogicalChecks.CheckedChanged += new System.EventHandler(this.chkExtendedLogicalChecks_CheckedChanged);
            // 
            // chkDataPurity
            // 
            this.chkDataPurity.AutoSizeInLayoutControl = true;
            this.chkDataPurity.Enabled = false;
            this.chkDataPurity.Location = new System.Drawing.Point(22, 48);
            this.chkDataPurity.Name = "chkDataPurity";
            this.chkDataPurity.Properties.Caption = "Check the database for not valid or out-of-range column values (DATA_PURITY)";
            this.chkDataPurity.Size = new System.Drawing.Size(420, 19);
            this.chkDataPurity.StyleController = this.layoutControl;
            this.chkDataPurity.TabIndex = 6;
            this.chkDataPurity.CheckedChanged += new System.EventHandler(this.chkDataPurity_CheckedChanged);
            // 
            // chkPhysicalOnly
            // 
            this.chkPhysicalOnly.AutoSizeInLayoutControl = true;
            this.chkPhysicalOnly.EditValue = true;
            this.chkPhysicalOnly.Location = new System.Drawing.Point(22, 25);
            this.chkPhysicalOnly.Name = "chkPhysicalOnly";
            this.chkPhysicalOnly.Properties.Caption = "Check physical structure only (PHYSICAL_ONLY)";
            this.chkPhysicalOnly.Size = new System.Drawing.Size(420, 19);
            this.chkPhysicalOnly.StyleController = this.layoutControl;
            this.chkPhysicalOnly.TabIndex = 5;
            this.chkPhysicalOnly.CheckedChanged += new System.EventHandler(this.chkPhysicalOnly_CheckedChanged);
            // 
            // chkRunDBCC
            // 
            this.chkRunDBCC.AutoSizeInLayoutControl = true;
            this.chkRunDBCC.Location = new System.Drawing.Point(2, 2);
            this.chkRunDBCC.Name = "chkRunDBCC";
            this.chkRunDBCC.Properties.Caption = "Verify database after restore with database integrity check (DBCC CHECKDB)";
            this.chkRunDBCC.Size = new System.Drawing.Size(440, 19);
            this.chkRunDBCC.StyleController = this.layoutControl;
            this.chkRunDBCC.TabIndex = 4;
            this.chkRunDBCC.CheckedChanged += new System.EventHandler(this.chkRunDBCC_CheckedChanged);
            // 
            // layoutControlGroup
            // 
            this.layoutControlGroup.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup.GroupBordersVisible = false;
            this.layoutControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutPhysicalOnly,
            this.layoutDataPurity,
            this.layoutExtendedLogic,
            this.layoutObtainLocks,
            this.layoutSuppress,
            this.emptySpaceItem5,
            this.emptySpaceItem1});
            this.layoutControlGroup.Name = "Root";
            this.layoutControlGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup.Size = new System.Drawing.Size(444, 149);
            this.layoutControlGroup.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.chkRunDBCC;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.MaxSize = new System.Drawing.Size(0, 24);
            this.layoutControlItem1.MinSize = new System.Drawing.Size(398, 23);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(444, 23);
            this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutPhysicalOnly
            // 
            this.layoutPhysicalOnly.Control = this.chkPhysicalOnly;
            this.layoutPhysicalOnly.Location = new System.Drawing.Point(20, 23);
            this.layoutPhysicalOnly.MaxSize = new System.Drawing.Size(0, 24);
            this.layoutPhysicalOnly.MinSize = new System.Drawing.Size(257, 23);
            this.layoutPhysicalOnly.Name = "layoutPhysicalOnly";
            this.layoutPhysicalOnly.Size = new System.Drawing.Size(424, 23);
            this.layoutPhysicalOnly.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutPhysicalOnly.TextSize = new System.Drawing.Size(0, 0);
            this.layoutPhysicalOnly.TextVisible = false;
            // 
            // layoutDataPurity
            // 
            this.layoutDataPurity.Control = this.chkDataPurity;
            this.layoutDataPurity.Location = new System.Drawing.Point(20, 46);
            this.layoutDataPurity.MaxSize = new System.Drawing.Size(0, 24);
            this.layoutDataPurity.MinSize = new System.Drawing.Size(411, 23);
            this.layoutDataPurity.Name = "layoutDataPurity";
            this.layoutDataPurity.Size = new System.Drawing.Size(424, 23);
            this.layoutDataPurity.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutDataPurity.TextSize = new System.Drawing.Size(0, 0);
            this.layoutDataPurity.TextVisible = false;
            // 
            // layoutExtendedLogic
            // 
            this.layoutExtendedLogic.Control = this.chkExtendedLogicalChecks;
            this.layoutExtendedLogic.Location = new System.Drawing.Point(20, 69);
            this.layoutExtendedLogic.MaxSize = new System.Drawing.Size(0, 24);
            this.layoutExtendedLogic.MinSize = new System.Drawing.Size(415, 23);
            this.layoutExtendedLogic.Name = "layoutExtendedLogic";
            this.layoutExtendedLogic.Size = new System.Drawing.Size(424, 23);
            this.layoutExtendedLogic.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutExtendedLogic.TextSize = new System.Drawing.Size(0, 0);
            this.layoutExtendedLogic.TextVisible = false;
            // 
            // layoutObtainLocks
            // 
            this.layoutObtainLocks.Control = this.chkTabLock;
            this.layoutObtainLocks.Location = new System.Drawing.Point(20, 92);
            this.layoutObtainLocks.MaxSize = new System.Drawing.Size(0, 24);
            this.layoutObtainLocks.MinSize = new System.Drawing.Size(368, 23);
            this.layoutObtainLocks.Name = "layoutObtainLocks";
            this.layoutObtainLocks.Size = new System.Drawing.Size(424, 23);
            this.layoutObtainLocks.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutObtainLocks.TextSize = new System.Drawing.Size(0, 0);
            this.layoutObtainLocks.TextVisible = false;
            // 
            // layoutSuppress
            // 
            this.layoutSuppress.Control = this.chkNoInfoMessages;
            this.layoutSuppress.Location = new System.Drawing.Point(20, 115);
            this.layoutSuppress.MaxSize = new System.Drawing.Size(0, 24);
            this.layoutSuppress.MinSize = new System.Drawing.Size(293, 23);
            this.layoutSuppress.Name = "layoutSuppress";
            this.layoutSuppress.Size = new System.Drawing.Size(424, 24);
            this.layoutSuppress.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutSuppress.TextSize = new System.Drawing.Size(0, 0);
            this.layoutSuppress.TextVisible = false;
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.Location = new System.Drawing.Point(0, 23);
            this.emptySpaceItem5.MinSize = new System.Drawing.Size(1, 1);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new System.Drawing.Size(20, 126);
            this.emptySpaceItem5.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(20, 139);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(424, 10);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // DbccCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.layoutControl);
            this.Name = "DbccCheck";
            this.Size = new System.Drawing.Size(444, 149);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).EndInit();
            this.layoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkNoInfoMessages.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTabLock.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExtendedLogicalChecks.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDataPurity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPhysicalOnly.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRunDBCC.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutPhysicalOnly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutDataPurity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutExtendedLogic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutObtainLocks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutSuppress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Event handlers

        private void chkRunDBCC_CheckedChanged(object sender, EventArgs e)
        {
            RunDBCC();
        }

        private void chkPhysicalOnly_CheckedChanged(object sender, EventArgs e)
        {
            PhysicalOnly();
        }

        private void chkDataPurity_CheckedChanged(object sender, EventArgs e)
        {
            DataPurity();
        }

        private void chkExtendedLogicalChecks_CheckedChanged(object sender, EventArgs e)
        {
            ExtendedLogic();
        }

        private void chkTabLock_CheckedChanged(object sender, EventArgs e)
        {
            if (!chkRunDBCC.Checked)
            {
                chkRunDBCC.ToolTipController.ShowHint(Strings.CheckVerifyDatabaseAfterRestoreCheckbox,
                    chkRunDBCC, DevExpress.Utils.ToolTipLocation.BottomLeft);
            }
        }

        private void chkNoInfoMessages_CheckedChanged(object sender, EventArgs e)
        {
            if (!chkRunDBCC.Checked)
            {
                chkRunDBCC.ToolTipController.ShowHint(Strings.CheckVerifyDatabaseAfterRestoreCheckbox,
                    chkRunDBCC, DevExpress.Utils.ToolTipLocation.BottomLeft);
            }
        }
        #endregion

        private DevExpress.XtraLayout.LayoutControl layoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup;
        private DevExpress.XtraEditors.CheckEdit chkNoInfoMessages;
        private DevExpress.XtraEditors.CheckEdit chkTabLock;
        private DevExpress.XtraEditors.CheckEdit chkExtendedLogicalChecks;
        private DevExpress.XtraEditors.CheckEdit chkDataPurity;
        private DevExpress.XtraEditors.CheckEdit chkPhysicalOnly;
        private DevExpress.XtraEditors.CheckEdit chkRunDBCC;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutPhysicalOnly;
        private DevExpress.XtraLayout.LayoutControlItem layoutDataPurity;
        private DevExpress.XtraLayout.LayoutControlItem layoutExtendedLogic;
        private DevExpress.XtraLayout.LayoutControlItem layoutObtainLocks;
        private DevExpress.XtraLayout.LayoutControlItem layoutSuppress;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
    }
}
