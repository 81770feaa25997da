/*
 * Builds one shrink command for each checked database on the chosen server. ServerChanged refills
 * the database list, and ShowCommand checks the database of an existing command and loads its size
 * limit. CreateCommands gives every checked database the same size limit, server address and Azure
 * flag. It returns null when nothing is checked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Shrinks the chosen databases (ShrinkDatabaseCommand), one job each.</summary>
    public class ShrinkDatabaseWizardForm : JobWizardForm
    {
        private CheckedListBox lstDatabases;
        private SpinEdit spnShrinkBeyondSize;

        public ShrinkDatabaseWizardForm()
        {
            InitializeComponent();
        }

        public ShrinkDatabaseWizardForm(JobInfo jobInfo) : base(jobInfo)
        {
            InitializeComponent();
        }

        protected override void ServerChanged(SqlServerInfo server)
        {
            lstDatabases.Items.Clear();
            lstDatabases.Items.AddRange(DatabaseNames(server));
        }

        protected override void ShowCommand(CommandInfo command)
        {
            var shrink = (ShrinkDatabaseCommand)command;
            // The command's database must already be in the list that ServerChanged filled,
            // because IndexOf returns -1 for a missing name.
            lstDatabases.SetItemChecked(lstDatabases.Items.IndexOf(shrink.Database), true);
            spnShrinkBeyondSize.Value = shrink.ShrinkBeyondDatabaseSizeInMB;
        }

        protected override List<CommandInfo> CreateCommands(SqlServerInfo server)
        {
            if (lstDatabases.CheckedItems.Count == 0)
            {
                MetroMessage.Info(this, Strings.DatabaseIsNotProvided);
                return null;
            }
            return lstDatabases.CheckedItems.Cast<string>().Select(database => (CommandInfo)new ShrinkDatabaseCommand
            {
                InstanceAddress = server.Address,
                Database = database,
                ShrinkBeyondDatabaseSizeInMB = (int)spnShrinkBeyondSize.Value,
                isAzure = server.IsAzure
            }).ToList();
        }

        /// <summary>
        /// A Maximum of int.MaxValue keeps the spin value within range of the int cast in
        /// CreateCommands.
        /// </summary>
        private void InitializeComponent()
        {
            lstDatabases = new CheckedListBox { Name = "lstDatabases", CheckOnClick = true };
            spnShrinkBeyondSize = new SpinEdit { Name = "spnShrinkBeyondSize", Maximum = int.MaxValue };
            InitializeComponent("Shrink database", 120, (lstDatabases, "Databases:"), (spnShrinkBeyondSize, "Shrink beyond (MB):"));
        }
    }
}
