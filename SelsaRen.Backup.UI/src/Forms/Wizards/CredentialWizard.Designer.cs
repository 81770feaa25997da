namespace SelsaRen.Backup.UI.Forms.Wizards
{
    partial class CredentialWizard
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

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            lblServer = new DevExpress.XtraEditors.LabelControl();
            cmbServer = new DevExpress.XtraEditors.ComboBoxEdit();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            btnOK = new DevExpress.XtraEditors.SimpleButton();
            txtPassword = new DevExpress.XtraEditors.TextEdit();
            txtIdentity = new DevExpress.XtraEditors.TextEdit();
            txtName = new DevExpress.XtraEditors.TextEdit();
            cbCredentialType = new DevExpress.XtraEditors.ComboBoxEdit();
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            lciCmbServer = new DevExpress.XtraLayout.LayoutControlItem();
            lciLblServer = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItemCredentialType = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(layoutControl1)).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(cmbServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(txtPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(txtIdentity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(txtName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbCredentialType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lciCmbServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lciLblServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItemCredentialType)).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl1.AllowCustomization = false;
            layoutControl1.Controls.Add(lblServer);
            layoutControl1.Controls.Add(cmbServer);
            layoutControl1.Controls.Add(btnCancel);
            layoutControl1.Controls.Add(btnOK);
            layoutControl1.Controls.Add(txtPassword);
            layoutControl1.Controls.Add(txtIdentity);
            layoutControl1.Controls.Add(txtName);
            layoutControl1.Controls.Add(cbCredentialType);
            layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(420, 201, 450, 400);
            layoutControl1.OptionsView.UseParentAutoScaleFactor = true;
            layoutControl1.Root = layoutControlGroup1;
            layoutControl1.Size = new System.Drawing.Size(285, 198);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";
            // 
            // lblServer
            // 
            lblServer.Location = new System.Drawing.Point(72, 9);
            lblServer.Name = "lblServer";
            lblServer.Size = new System.Drawing.Size(204, 13);
            lblServer.StyleController = layoutControl1;
            lblServer.TabIndex = 10;
            // 
            // cmbServer
            // 
            cmbServer.Location = new System.Drawing.Point(72, 50);
            cmbServer.Name = "cmbServer";
            cmbServer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            cmbServer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbServer.Size = new System.Drawing.Size(204, 20);
            cmbServer.StyleController = layoutControl1;
            cmbServer.TabIndex = 9;
            cmbServer.SelectedIndexChanged += new System.EventHandler(cmbServer_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            btnCancel.Location = new System.Drawing.Point(202, 167);
            btnCancel.Name = "btnCancel";
            btnCancel.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            btnCancel.Size = new System.Drawing.Size(74, 22);
            btnCancel.StyleController = layoutControl1;
            btnCancel.TabIndex = 8;
            btnCancel.Text = "Cancel";
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(120, 167);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(72, 22);
            btnOK.StyleController = layoutControl1;
            btnOK.TabIndex = 7;
            btnOK.Text = "OK";
            btnOK.Click += new System.EventHandler(btnOK_Click);
            // 
            // txtPassword
            // 
            txtPassword.Location = new System.Drawing.Point(72, 122);
            txtPassword.Name = "txtPassword";
            txtPassword.Properties.PasswordChar = '*';
            txtPassword.Size = new System.Drawing.Size(204, 20);
            txtPassword.StyleController = layoutControl1;
            txtPassword.TabIndex = 6;
            // 
            // txtIdentity
            // 
            txtIdentity.Location = new System.Drawing.Point(72, 98);
            txtIdentity.Name = "txtIdentity";
            txtIdentity.Size = new System.Drawing.Size(204, 20);
            txtIdentity.StyleController = layoutControl1;
            txtIdentity.TabIndex = 5;
            // 
            // txtName
            // 
            txtName.Location = new System.Drawing.Point(72, 74);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(204, 20);
            txtName.StyleController = layoutControl1;
            txtName.TabIndex = 4;
            txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(txtName_KeyDownEvent);
            // 
            // cbCredentialType
            // 
            cbCredentialType.EditValue = "Azure";
            cbCredentialType.Location = new System.Drawing.Point(72, 26);
            cbCredentialType.MenuManager = barManager1;
            cbCredentialType.Name = "cbCredentialType";
            cbCredentialType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            cbCredentialType.Properties.Items.AddRange(new object[] {
                "Azure",
                "Amazon"});
            cbCredentialType.Size = new System.Drawing.Size(204, 20);
            cbCredentialType.StyleController = layoutControl1;
            cbCredentialType.TabIndex = 11;
            cbCredentialType.SelectedIndexChanged += new System.EventHandler(cbCredentialType_SelectedIndexChanged);
            // 
            // barManager1
            // 
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = barManager1;
            barDockControlTop.Size = new System.Drawing.Size(285, 0);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 198);
            barDockControlBottom.Manager = barManager1;
            barDockControlBottom.Size = new System.Drawing.Size(285, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            barDockControlLeft.Manager = barManager1;
            barDockControlLeft.Size = new System.Drawing.Size(0, 198);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(285, 0);
            barDockControlRight.Manager = barManager1;
            barDockControlRight.Size = new System.Drawing.Size(0, 198);
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
                layoutControlItem1,
                emptySpaceItem1,
                layoutControlItem2,
                layoutControlItem3,
                layoutControlItem4,
                layoutControlItem5,
                emptySpaceItem2,
                lciCmbServer,
                lciLblServer,
                layoutControlItemCredentialType});
            layoutControlGroup1.Name = "Root";
            layoutControlGroup1.OptionsItemText.TextToControlDistance = 10;
            layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(7, 7, 7, 7);
            layoutControlGroup1.Size = new System.Drawing.Size(285, 198);
            layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = txtName;
            layoutControlItem1.Location = new System.Drawing.Point(0, 65);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new System.Drawing.Size(271, 24);
            layoutControlItem1.Text = "Name: ";
            layoutControlItem1.TextSize = new System.Drawing.Size(53, 13);
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new System.Drawing.Point(0, 137);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            emptySpaceItem1.Size = new System.Drawing.Size(271, 21);
            emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = txtIdentity;
            layoutControlItem2.Location = new System.Drawing.Point(0, 89);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new System.Drawing.Size(271, 24);
            layoutControlItem2.Text = "Identity: ";
            layoutControlItem2.TextSize = new System.Drawing.Size(53, 13);
            // 
            // layoutControlItem3
            // 
            layoutControlItem3.Control = txtPassword;
            layoutControlItem3.Location = new System.Drawing.Point(0, 113);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Size = new System.Drawing.Size(271, 24);
            layoutControlItem3.Text = "Password: ";
            layoutControlItem3.TextSize = new System.Drawing.Size(53, 13);
            // 
            // layoutControlItem4
            // 
            layoutControlItem4.Control = btnOK;
            layoutControlItem4.Location = new System.Drawing.Point(111, 158);
            layoutControlItem4.Name = "layoutControlItem4";
            layoutControlItem4.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 5, 2, 2);
            layoutControlItem4.Size = new System.Drawing.Size(79, 26);
            layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem4.TextVisible = false;
            // 
            // layoutControlItem5
            // 
            layoutControlItem5.Control = btnCancel;
            layoutControlItem5.Location = new System.Drawing.Point(190, 158);
            layoutControlItem5.Name = "layoutControlItem5";
            layoutControlItem5.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 2, 2, 2);
            layoutControlItem5.Size = new System.Drawing.Size(81, 26);
            layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem5.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            emptySpaceItem2.AllowHotTrack = false;
            emptySpaceItem2.Location = new System.Drawing.Point(0, 158);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new System.Drawing.Size(111, 26);
            emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lciCmbServer
            // 
            lciCmbServer.Control = cmbServer;
            lciCmbServer.Location = new System.Drawing.Point(0, 41);
            lciCmbServer.Name = "lciCmbServer";
            lciCmbServer.Size = new System.Drawing.Size(271, 24);
            lciCmbServer.Text = "Server: ";
            lciCmbServer.TextSize = new System.Drawing.Size(53, 13);
            // 
            // lciLblServer
            // 
            lciLblServer.Control = lblServer;
            lciLblServer.CustomizationFormText = "Server: ";
            lciLblServer.Location = new System.Drawing.Point(0, 0);
            lciLblServer.Name = "lciLblServer";
            lciLblServer.Size = new System.Drawing.Size(271, 17);
            lciLblServer.Text = "Server:";
            lciLblServer.TextSize = new System.Drawing.Size(53, 13);
            lciLblServer.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItemCredentialType
            // 
            layoutControlItemCredentialType.Control = cbCredentialType;
            layoutControlItemCredentialType.Location = new System.Drawing.Point(0, 17);
            layoutControlItemCredentialType.Name = "layoutControlItemCredentialType";
            layoutControlItemCredentialType.Size = new System.Drawing.Size(271, 24);
            layoutControlItemCredentialType.Text = "Type";
            layoutControlItemCredentialType.TextSize = new System.Drawing.Size(53, 13);
            layoutControlItemCredentialType.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // CredentialWizard
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(285, 198);
            Controls.Add(layoutControl1);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CredentialWizard";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Create credential";
            Shown += new System.EventHandler(CredentialWizard_Shown);
            KeyDown += new System.Windows.Forms.KeyEventHandler(CredentialWizard_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(layoutControl1)).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(cmbServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(txtPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(txtIdentity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(txtName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(cbCredentialType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lciCmbServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lciLblServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItemCredentialType)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.TextEdit txtPassword;
        private DevExpress.XtraEditors.TextEdit txtIdentity;
        private DevExpress.XtraEditors.TextEdit txtName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraEditors.ComboBoxEdit cmbServer;
        private DevExpress.XtraLayout.LayoutControlItem lciCmbServer;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.LabelControl lblServer;
        private DevExpress.XtraLayout.LayoutControlItem lciLblServer;
        private DevExpress.XtraEditors.ComboBoxEdit cbCredentialType;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemCredentialType;
    }
}
