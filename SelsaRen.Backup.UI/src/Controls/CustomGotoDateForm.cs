namespace SelsaRen.Backup.UI.Controls
{
    using DevExpress.XtraScheduler;
    using DevExpress.XtraScheduler.UI;
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;

    /// <summary>
    /// Dialog derived from the scheduler's Go To Date form. Both constructors run
    /// InitializeComponent after the base has built its controls, so the sizes, positions and the
    /// date set here override the base layout.
    /// </summary>
    public class CustomGotoDateForm : GotoDateForm
    {
        /// <summary>
        /// Define IContainer
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomGotoDateForm()
        {
            // Resize and move controls to fit date picker
            InitializeComponent();
        }

        /// <summary>
        /// GotoDateForm constructor
        /// </summary>
        public CustomGotoDateForm(SchedulerViewRepository views, DateTime date, SchedulerViewType viewType)
            : base(views, date, viewType)
        {
            // Resize and move controls to fit date picker
            InitializeComponent();
        }

        /// <summary>
        /// Resize and move controls to fit date picker
        /// </summary>
        private void InitializeComponent()
        {
            // Call ISupportInitialize on all controls
            ((ISupportInitialize)(this.grpGroup)).BeginInit();
            this.grpGroup.SuspendLayout();
            ((ISupportInitialize)(this.edtDate.Properties.CalendarTimeProperties)).BeginInit();
            ((ISupportInitialize)(this.edtDate.Properties)).BeginInit();
            ((ISupportInitialize)(this.cbShowIn.Properties)).BeginInit();
            this.SuspendLayout();
            // btnOK
            // Change location of OK and Cancel buttons
            this.btnOK.Location = new System.Drawing.Point(196, 120);
            this.btnCancel.Location = new System.Drawing.Point(277, 120);
            // grpGroup
            // Adjust size of the panel according to width
            this.grpGroup.Size = new System.Drawing.Size(340, 75);
            // edtDate
            // Adjust size of date edit according to width
            this.edtDate.EditValue = DateTime.Now.AddDays(-7);
            this.edtDate.Size = new System.Drawing.Size(231, 20);
            // cbShowIn
            // Adjust size of combo box edit according to width
            this.cbShowIn.Size = new System.Drawing.Size(231, 20);
            // CustomGotoDateForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            // Adjust size of form according to width
            this.ClientSize = new System.Drawing.Size(364, 149);
            // Disable resizing  
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            // Adjust minimum window size to fit needed controls
            this.MinimumSize = new System.Drawing.Size(380, 160);
            this.Name = "CustomGotoDateForm";
            // Hide icon in top left corner
            this.ShowIcon = false;
            this.Text = "Go to date";
            this.Load += CustomGotoDateForm_Load;

            // Call EndInit on all controls
            ((ISupportInitialize)(this.grpGroup)).EndInit();
            this.grpGroup.ResumeLayout(false);
            this.grpGroup.PerformLayout();
            ((ISupportInitialize)(this.edtDate.Properties.CalendarTimeProperties)).EndInit();
            ((ISupportInitialize)(this.edtDate.Properties)).EndInit();
            ((ISupportInitialize)(this.cbShowIn.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Empty handler; attaching it to Load has no effect.
        /// </summary>
        private void CustomGotoDateForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Override default dispose method
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class, so this check keeps disposal from
            // failing; base.Dispose still runs for the inherited controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
