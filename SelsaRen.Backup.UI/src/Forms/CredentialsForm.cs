/*
 * Shows the AWS credentials held by EncryptedCredentials in a read-only grid and lets the user
 * delete one. The store is loaded when the form loads and its list is bound directly to the grid.
 * After a deletion the store is saved and the grid is redrawn from that same list.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Lists the credentials stored on this console (credentials.dat) and deletes them.</summary>
    public class CredentialsForm : XtraForm
    {
        public CredentialsForm()
        {
            InitializeComponent();
        }

        public ServerExplorer ServerExplorer { get; set; }

        private void CredentialsForm_Load(object sender, EventArgs e)
        {
            EncryptedCredentials.LoadEncryptedCredentials();
            gridCredentials.DataSource = EncryptedCredentials.AwsCredentials;
        }

        /// <summary>Deletes the focused credential from the store after the user confirms.</summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Only the focused row is deleted. With no focused row, or one that is not an
            // AwsCredential, the user is told nothing is selected.
            if (!(gridViewCredentials.GetFocusedRow() is AwsCredential credential))
            {
                MetroMessage.Info(this, Strings.NoSelectedRows);
                return;
            }
            if (MetroMessage.Question(this, Strings.DeleteCheckedRowsQuestion) != DialogResult.Yes)
                return;

            // The grid is bound to this same list, so removing the credential from it and then
            // refreshing the data source is what drops the row from view. The save in between
            // writes the shortened list back.
            EncryptedCredentials.AwsCredentials.Remove(credential);
            EncryptedCredentials.SaveEncryptedCredentials();
            gridCredentials.RefreshDataSource();
        }

        #region Designer

        private LayoutControl layoutControl1;
        private GridControl gridCredentials;
        private GridView gridViewCredentials;
        private SimpleButton btnDelete;
        private SimpleButton btnClose;

        private void InitializeComponent()
        {
            layoutControl1 = new LayoutControl { Dock = DockStyle.Fill, Name = "layoutControl1" };
            gridCredentials = new GridControl { Name = "gridCredentials" };
            gridViewCredentials = new GridView { Name = "gridViewCredentials", GridControl = gridCredentials };
            gridCredentials.MainView = gridViewCredentials;
            gridViewCredentials.Columns.AddVisible("Name", "Name");
            gridViewCredentials.Columns.AddVisible("AccessKey", "Access key");
            gridViewCredentials.OptionsBehavior.Editable = false;
            btnDelete = new SimpleButton { Name = "btnDelete", Text = "Delete" };
            btnClose = new SimpleButton { Name = "btnClose", Text = "Close", DialogResult = DialogResult.Cancel };
            btnDelete.Click += btnDelete_Click;

            layoutControl1.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(7, 7, 7, 7);
            LayoutItems.Add(layoutControl1, 0, 400, 0, new (Control, string)[] { (gridCredentials, null) }, height: 220);
            LayoutItems.AddButtons(layoutControl1, 226, 400, btnDelete, btnClose);

            CancelButton = btnClose;
            Controls.Add(layoutControl1);
            LayoutItems.Dialog(this, "Credentials", new System.Drawing.Size(414, 266));
            Load += CredentialsForm_Load;
        }

        #endregion
    }
}
