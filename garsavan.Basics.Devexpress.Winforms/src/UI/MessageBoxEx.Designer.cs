using System;

namespace garsavan.Basics.Devexpress.Winforms.UI {
    partial class MessageBoxEx {
        System.ComponentModel.IContainer components;
        DevExpress.XtraEditors.SimpleButton btnOk;
        DevExpress.XtraEditors.LabelControl lblText;
        DevExpress.XtraEditors.PictureEdit picIcon;
        System.Windows.Forms.Timer timerAutoClose;
        private System.Windows.Forms.Timer timerButtonEnableDelay;
        private DevExpress.XtraEditors.SimpleButton btnClipboard;
        private DevExpress.XtraEditors.CheckEdit chkAutoClose;
        private DevExpress.XtraEditors.LabelControl lblLine;
        private DevExpress.XtraEditors.MemoExEdit memInfos;
        private DevExpress.Utils.ImageCollection imageCollection;
        private DevExpress.XtraEditors.SimpleButton btnYes;
        private DevExpress.XtraEditors.SimpleButton btnNo;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageBoxEx));
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.lblText = new DevExpress.XtraEditors.LabelControl();
            this.picIcon = new DevExpress.XtraEditors.PictureEdit();
            this.timerAutoClose = new System.Windows.Forms.Timer(this.components);
            this.timerButtonEnableDelay = new System.Windows.Forms.Timer(this.components);
            this.btnClipboard = new DevExpress.XtraEditors.SimpleButton();
            this.chkAutoClose = new DevExpress.XtraEditors.CheckEdit();
            this.lblLine = new DevExpress.XtraEditors.LabelControl();
            this.memInfos = new DevExpress.XtraEditors.MemoExEdit();
            this.imageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.btnYes = new DevExpress.XtraEditors.SimpleButton();
            this.btnNo = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoClose.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memInfos.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOk.Location = new System.Drawing.Point(51, 54);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(133, 35);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblText
            // 
            this.lblText.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblText.Appearance.Options.UseTextOptions = true;
            this.lblText.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.lblText.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblText.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblText.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblText.Location = new System.Drawing.Point(63, 12);
            this.lblText.Name = "lblText";
            this.lblText.ShowToolTips = false;
            this.lblText.Size = new System.Drawing.Size(136, 36);
            this.lblText.TabIndex = 1;
            this.lblText.Text = "<Text>";
            // 
            // picIcon
            // 
            this.picIcon.EditValue = resources.GetObject("picIcon.EditValue");
            this.picIcon.Location = new System.Drawing.Point(12, 12);
            this.picIcon.Name = "picIcon";
            this.picIcon.Properties.AllowFocused = false;
            this.picIcon.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.picIcon.Properties.Appearance.Options.UseBackColor = true;
            this.picIcon.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.picIcon.Properties.ReadOnly = true;
            this.picIcon.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.picIcon.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
            this.picIcon.Size = new System.Drawing.Size(36, 36);
            this.picIcon.TabIndex = 2;
            // 
            // timerAutoClose
            // 
            this.timerAutoClose.Interval = 1000;
            this.timerAutoClose.Tick += new System.EventHandler(this.timerAutoClose_Tick);
            // 
            // timerButtonEnableDelay
            // 
            this.timerButtonEnableDelay.Interval = 1000;
            this.timerButtonEnableDelay.Tick += new System.EventHandler(this.timerButtonEnableDelay_Tick);
            // 
            // btnClipboard
            // 
            this.btnClipboard.AllowFocus = false;
            this.btnClipboard.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnClipboard.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.btnClipboard.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClipboard.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnClipboard.ImageOptions.Image")));
            this.btnClipboard.Location = new System.Drawing.Point(198, 6);
            this.btnClipboard.Name = "btnClipboard";
            this.btnClipboard.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.btnClipboard.Size = new System.Drawing.Size(20, 20);
            this.btnClipboard.TabIndex = 4;
            this.btnClipboard.TabStop = false;
            this.btnClipboard.ToolTip = "Hier klicken, um den angezeigten Text in die Zwischenablage zu übernehmen.";
            this.btnClipboard.Visible = false;
            this.btnClipboard.Click += new System.EventHandler(this.btnClipboard_Click);
            // 
            // chkAutoClose
            // 
            this.chkAutoClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chkAutoClose.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.chkAutoClose.EditValue = true;
            this.chkAutoClose.Location = new System.Drawing.Point(0, 103);
            this.chkAutoClose.Name = "chkAutoClose";
            this.chkAutoClose.Properties.AllowFocused = false;
            this.chkAutoClose.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7F);
            this.chkAutoClose.Properties.Appearance.Options.UseFont = true;
            this.chkAutoClose.Properties.Appearance.Options.UseTextOptions = true;
            this.chkAutoClose.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.chkAutoClose.Properties.Caption = "(Dialog wird geschlossen: 10)";
            this.chkAutoClose.Size = new System.Drawing.Size(223, 19);
            this.chkAutoClose.TabIndex = 5;
            this.chkAutoClose.TabStop = false;
            this.chkAutoClose.Visible = false;
            this.chkAutoClose.CheckedChanged += new System.EventHandler(this.chkAutoClose_CheckedChanged);
            this.chkAutoClose.VisibleChanged += new System.EventHandler(this.chkAutoClose_VisibleChanged);
            // 
            // lblLine
            // 
            this.lblLine.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblLine.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblLine.LineVisible = true;
            this.lblLine.Location = new System.Drawing.Point(0, 93);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(223, 10);
            this.lblLine.TabIndex = 6;
            this.lblLine.Visible = false;
            // 
            // memInfos
            // 
            this.memInfos.EditValue = "(Weitere Details)";
            this.memInfos.Location = new System.Drawing.Point(51, 54);
            this.memInfos.Name = "memInfos";
            this.memInfos.Properties.AcceptsReturn = false;
            this.memInfos.Properties.AcceptsTab = false;
            this.memInfos.Properties.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
            this.memInfos.Properties.AllowFocused = false;
            this.memInfos.Properties.Appearance.Options.UseTextOptions = true;
            this.memInfos.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.memInfos.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.memInfos.Properties.AppearanceDropDown.Options.UseTextOptions = true;
            this.memInfos.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.memInfos.Properties.AppearanceDropDown.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.memInfos.Properties.AppearanceDropDown.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.memInfos.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.memInfos.Properties.NullText = "(Hier klicken für erweiterte Informationen)";
            this.memInfos.Properties.NullValuePrompt = "(Hier klicken für erweiterte Informationen)";
            this.memInfos.Properties.NullValuePromptShowForEmptyValue = true;
            this.memInfos.Properties.PopupFormSize = new System.Drawing.Size(350, 0);
            this.memInfos.Properties.ReadOnly = true;
            this.memInfos.Properties.ShowIcon = false;
            this.memInfos.Properties.ShowNullValuePromptWhenFocused = true;
            this.memInfos.Properties.UseReadOnlyAppearance = false;
            this.memInfos.ShowToolTips = false;
            this.memInfos.Size = new System.Drawing.Size(133, 20);
            this.memInfos.TabIndex = 7;
            this.memInfos.TabStop = false;
            this.memInfos.PopupButtonsCreating += new DevExpress.XtraEditors.PopupButtonsEventHandler(this.memInfos_PopupButtonsCreating);
            // 
            // imageCollection
            // 
            this.imageCollection.ImageSize = new System.Drawing.Size(32, 32);
            this.imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection.ImageStream")));
            this.imageCollection.Images.SetKeyName(0, "info_32x32.png");
            this.imageCollection.Images.SetKeyName(1, "index_32x32.png");
            this.imageCollection.Images.SetKeyName(2, "warning_32x32.png");
            this.imageCollection.Images.SetKeyName(3, "cancel_32x32.png");
            this.imageCollection.Images.SetKeyName(4, "apply_32x32.png");
            // 
            // btnYes
            // 
            this.btnYes.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnYes.Location = new System.Drawing.Point(5, 51);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(100, 35);
            this.btnYes.TabIndex = 8;
            this.btnYes.Text = "Ja";
            this.btnYes.Visible = false;
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // btnNo
            // 
            this.btnNo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnNo.Location = new System.Drawing.Point(116, 51);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(100, 35);
            this.btnNo.TabIndex = 9;
            this.btnNo.Text = "Nein";
            this.btnNo.Visible = false;
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // MessageBoxEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(223, 122);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.memInfos);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.chkAutoClose);
            this.Controls.Add(this.btnClipboard);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.btnOk);
            this.DoubleBuffered = true;
            this.FormBorderEffect = DevExpress.XtraEditors.FormBorderEffect.Shadow;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(233, 129);
            this.Name = "MessageBoxEx";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " <Title>";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MessageBoxExInfo_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoClose.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memInfos.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
