/*
 * Dialog that lists the buckets the given credentials can reach when it loads, then lists the
 * files of whichever bucket is picked. On OK it stores the choice as bucket name, colon, file key
 * in SelectedLocation and closes with an OK result. If loading a bucket's files fails, the error
 * is logged, shown as a warning, and the file list stays empty. Cancel closes the dialog without
 * setting a location.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Asks for a backup file in cloud storage: a bucket of the credential's, then one of its files. OK gives it as
    /// SelectedLocation in the form "bucket:key" that the restore wizard splits.
    /// </summary>
    public class AddBackupCloudFile : XtraForm
    {
        private readonly ComboBoxEdit cbBucket = new ComboBoxEdit { Dock = DockStyle.Top };
        private readonly ListBoxControl lbFiles = new ListBoxControl { Dock = DockStyle.Fill };
        private readonly SimpleButton btnOk = new SimpleButton { Text = "OK", Dock = DockStyle.Right };
        private readonly SimpleButton btnCancel = new SimpleButton { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };

        public enum CloudType
        {
            Amazon
        }

        public AddBackupCloudFile(Amazon.Runtime.BasicAWSCredentials credentials, CloudType cloudType)
        {
            Credentials = credentials;
            Cloud = cloudType;
            Text = "Backup file in Amazon S3";
            ClientSize = new Size(480, 360);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            CancelButton = btnCancel;
            // Hiding the text editor makes the combo pick-only, so its text comes only from a
            // chosen bucket.
            cbBucket.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cbBucket.SelectedIndexChanged += cbBucket_SelectedIndexChanged;
            btnOk.Click += btnOk_Click;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { btnOk, btnCancel });
            // Docked controls added later are laid out first: the buttons take the bottom, the
            // label sits above the combo, and the list fills what is left.
            Controls.Add(lbFiles);
            Controls.Add(cbBucket);
            Controls.Add(new Label { Text = "Bucket:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(buttons);
            Load += (sender, e) => cbBucket.Properties.Items.AddRange(AWSHelper.GetAmazonBuckets(Credentials).Cast<object>().ToArray());
        }

        public Amazon.Runtime.BasicAWSCredentials Credentials { get; }

        public CloudType Cloud { get; }

        public string SelectedLocation { get; set; }

        private void cbBucket_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing first means a failed fetch shows no files instead of the previous bucket's
            // files.
            lbFiles.Items.Clear();
            try
            {
                lbFiles.Items.AddRange(AWSHelper.GetAwsBucketFiles(Credentials, cbBucket.Text).Cast<object>().ToArray());
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                MetroMessage.Warning(this, exception.Message, MessageBoxButtons.OK);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // With no file selected, OK does nothing and the dialog stays open.
            if (lbFiles.SelectedItem == null)
                return;
            // For example, bucket backups and key db/full.bak give backups:db/full.bak.
            SelectedLocation = cbBucket.Text + ":" + lbFiles.SelectedItem;
            DialogResult = DialogResult.OK;
        }
    }
}
