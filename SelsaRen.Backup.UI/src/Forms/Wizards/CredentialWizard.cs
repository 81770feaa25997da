/*
 * Dialog that creates or edits a credential of one of two kinds, picked by the type combo. Index 0
 * (Azure) becomes a SQL Server credential, made by running a T-SQL CREATE or ALTER CREDENTIAL
 * script on the chosen instance. Index 1 (Amazon) is checked against AWS and saved into the
 * encrypted credential store. The four constructors set up the case: a new Azure credential for a
 * server list, a new credential of a given type, editing an Azure credential, or editing an Amazon
 * one. The caller reads Credential after a DialogResult of OK.
 */
using Amazon.Runtime;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI.Forms;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SelsaRen.Backup.UI.Forms.Wizards
{
    public partial class CredentialWizard : XtraForm
    {
        /// <summary>
        /// Set only by the two edit constructors. It picks ALTER over CREATE in BuildScript, lets a
        /// same-name AWS entry be replaced, and turns on the handlers that refuse name or server
        /// changes.
        /// </summary>
        private bool m_editMode;
        /// <summary>
        /// The credential being edited; txtName_KeyDownEvent restores its name after refusing a
        /// keystroke.
        /// </summary>
        private CredentialInfo m_credentialInfo;
        private List<SqlServerInfo> m_servers = new List<SqlServerInfo>();
        /// <summary>
        /// When given, this fixed instance is the Azure target instead of the combo selection, and
        /// the Shown handler displays it as a label.
        /// </summary>
        SqlInstanceAddress m_sqlInstanceAddress;

        /// <summary>
        /// When true, choosing Azure shows the read-only server label instead of the server combo.
        /// </summary>
        public bool IsQuickAdd { get; set; }

        public CredentialWizard(List<SqlServerInfo> servers, SqlInstanceAddress sqlInstanceAddress = null)
        {
            InitializeComponent();
            m_servers = servers;
            // The combo items are the servers' Address values, so SelectedItem later holds an
            // address, not a SqlServerInfo.
            cmbServer.Properties.Items.AddRange(servers.Select(i => i.Address).ToList());
            cmbServer.SelectedIndex = 0;
            Text = "Create credential";
            m_sqlInstanceAddress = sqlInstanceAddress;
        }

        public CredentialWizard(CredentialType credentialType)
        {
            InitializeComponent();

            if (credentialType == CredentialType.Amazon)
            {
                // Index 1 is the "Amazon" item from the designer list. Setting it fires
                // cbCredentialType_SelectedIndexChanged, which relabels the fields before the
                // lines below set their captions again.
                cbCredentialType.SelectedIndex = 1;
                cbCredentialType.Enabled = false;
            }

            lciCmbServer.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            layoutControlItem2.Text = "Access key:";
            layoutControlItem3.Text = "Secret key:";
        }

        public CredentialWizard(List<SqlServerInfo> servers, CredentialInfo credential)
        {
            InitializeComponent();
            m_servers = servers;
            m_credentialInfo = credential;
            
            txtName.Text = credential.Name;
            txtIdentity.Text = credential.Identity;

            cmbServer.Properties.Items.AddRange(servers.Select(i => i.Address).ToList());
            // This fires cmbServer_SelectedIndexChanged, but m_editMode is still false here, so
            // the edit guard does not undo the selection. Setting m_editMode last keeps that order
            // working.
            cmbServer.SelectedItem = credential.Server;
            cmbServer.ReadOnly = true;
            cmbServer.Properties.UseReadOnlyAppearance = false;
            
            Text = "Edit credential";
            txtName.ReadOnly = true;
            txtName.Properties.UseReadOnlyAppearance = false;
            m_editMode = true;
        }

        public CredentialWizard(CredentialInfo credential)
        {
            InitializeComponent();
            m_credentialInfo = credential;

            txtName.Text = credential.Name;
            txtIdentity.Text = credential.Identity;
            // Only the AWS edit path prefills the secret. The Azure edit path leaves the password
            // blank, so btnOK_Click makes the user type it again.
            txtPassword.Text = credential.Password;

            lciCmbServer.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;


            layoutControlItem2.Text = "AccessKey:";
            layoutControlItem3.Text = "SecretKey:";
            // Selecting Amazon and making the combo read-only keeps the OK handler on the AWS
            // branch for this edit.
            cbCredentialType.SelectedIndex = 1;
            cbCredentialType.ReadOnly = true;

            Text = "Edit credential";
            txtName.ReadOnly = true;
            txtName.Properties.UseReadOnlyAppearance = false;
            m_editMode = true;
        }

        private void CredentialWizard_Shown(object sender, EventArgs e)
        {
            if (m_sqlInstanceAddress != null)
            {
                // Addresses longer than 45 characters are cut to 42 plus "...", so a 50-character
                // address shows as 45 characters.
                lblServer.Text = m_sqlInstanceAddress.FullAddress.Length > 45 ?
                     m_sqlInstanceAddress.FullAddress.Substring(0, 42) + "..." : m_sqlInstanceAddress.FullAddress;
                lciCmbServer.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                lciLblServer.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }

            // Locks the type combo once the form is shown, when the caller set CredentialType to
            // Azure.
            if (CredentialType == CredentialType.Azure)
            {
                cbCredentialType.Enabled = false;
            }
        }
        public CredentialType CredentialType { get; set; }
        public CredentialInfo Credential { get; set; }
        public ServerExplorer ServerExplorer { get; set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            #region Common

            // Checks run in the order name, identity, password. The first blank field shows a
            // message and leaves the dialog open.
            if (string.IsNullOrEmpty(txtName.Text))
            {
                MetroMessage.Info(this, Strings.CredentialNamaCannotBeBlank);
                return;
            }
            
            if (string.IsNullOrEmpty(txtIdentity.Text))
            {
                MetroMessage.Info(this, Strings.CredenialIdentityCannotBeBlank);
                return;
            }

            if (string.IsNullOrEmpty(txtPassword.Text))
            {
                MetroMessage.Info(this, Strings.CredentialPasswordCannotBeBlank);
                return;
            }
            #endregion

            #region Azure
            // The Azure credential is applied by running the script as a one-off job, with no
            // schedule or notification, through TaskExcutionForm.
            if (cbCredentialType.SelectedIndex == 0)
            {
                var credential = new CredentialInfo
                {
                    Name = txtName.Text,
                    Identity = txtIdentity.Text,
                    Password = txtPassword.Text,
                    Server = m_sqlInstanceAddress != null ? m_sqlInstanceAddress : cmbServer.SelectedItem as SqlInstanceAddress
                };
                // Credential is set before the job runs, so it holds the entered values even when
                // the task form does not return OK.
                Credential = credential;

                var tsql = BuildScript(credential);

                var executeCommand = new ExecuteTSQLCommand
                {
                    InstanceAddress = credential.Server,
                    TSQLScript = tsql
                };

                var job = new JobInfo
                {
                    InstanceAddress = credential.Server,
                    Command = executeCommand,
                    Schedule = null,
                    Notification = null
                };

                TaskExcutionForm taskForm = new TaskExcutionForm(new List<JobInfo>() { job }, false);
                // Only an OK from the task form closes this dialog with OK; otherwise the wizard
                // stays open for another try.
                if (taskForm.ShowDialog() == DialogResult.OK)
                {
                    DialogResult = DialogResult.OK;
                }
            }
            #endregion

            #region Amazon
            if (cbCredentialType.SelectedIndex == 1)
            {
                var credential = new AwsCredential
                {
                    Name = txtName.Text,
                    AccessKey = txtIdentity.Text,
                    SecretKey = txtPassword.Text
                };

                // The keys are checked against AWS before anything is stored. A failed check
                // reports the credential name and keeps the dialog open.
                if (AWSHelper.CheckAwsCredentials(new Amazon.Runtime.BasicAWSCredentials(credential.AccessKey, credential.SecretKey)))
                {
                    // Reloads the store first, so the duplicate check and the save both work on
                    // its current contents.
                    EncryptedCredentials.LoadEncryptedCredentials();
                    // Duplicate names are refused only when creating; in edit mode the same name
                    // passes and the stored entry is replaced.
                    if (EncryptedCredentials.AwsCredentials.Any(x => x.Name == credential.Name) && !m_editMode)
                    {
                        MetroMessage.Info(this, Strings.CredentialMustBeUnique);
                        return;
                    }
                    // ToList copies the matches before removal, so the list is not changed while
                    // it is being enumerated.
                    EncryptedCredentials.AwsCredentials.Where(x => x.Name == credential.Name).ToList().ForEach(x => EncryptedCredentials.AwsCredentials.Remove(x));
                    EncryptedCredentials.AwsCredentials.Add(credential);
                    EncryptedCredentials.SaveEncryptedCredentials();
                }
                else
                {
                    MetroMessage.Info(this, string.Format(Strings.CredentialNotValid, credential.Name));
                    return;
                }

                // Only the name goes back to the caller; the AWS keys are kept in the encrypted
                // store.
                Credential = new CredentialInfo
                {
                    Name = credential.Name,
                };
                DialogResult = DialogResult.OK;
            }
            #endregion
        }

        /// <summary>
        /// Builds one CREATE or ALTER CREDENTIAL statement. The name is bracket-quoted with ]
        /// doubled, identity and secret are single-quoted with ' doubled, and null parts become
        /// empty. For example, name a]b and identity O'Neil give [a]]b] and 'O''Neil'.
        /// </summary>
        private string BuildScript(CredentialInfo credential)
        {
            string name = (credential.Name ?? "").Replace("]", "]]");
            string identity = (credential.Identity ?? "").Replace("'", "''");
            string secret = (credential.Password ?? "").Replace("'", "''");

            string tsql = "";
            if (m_editMode)
            {
                tsql = "ALTER CREDENTIAL [" + name + "] WITH IDENTITY = '" + identity + "', SECRET = '" + secret + "';";
            }
            else
            {
                tsql = "CREATE CREDENTIAL [" + name + "] WITH IDENTITY = '" + identity + "', SECRET = '" + secret + "';";
            }
            return tsql;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void cmbServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            //server cannot be changed while credential is being edited
            if (m_editMode)
            {
                // Any selection different from the previous value is refused with a message and
                // put back.
                if (cmbServer.EditValue != cmbServer.OldEditValue)
                {
                    MetroMessage.Info(this, Strings.CannotChangeServerWhileEditingCred);
                    cmbServer.EditValue = cmbServer.OldEditValue;
                }
            }
        }

        private void txtName_KeyDownEvent(object sender, KeyEventArgs e)
        {
            //credential name cannot be edited
            if (m_editMode)
            {
                // SuppressKeyPress stops the character reaching the field, and the name is
                // restored from m_credentialInfo when one is held.
                e.SuppressKeyPress= true;
                MetroMessage.Info(this, Strings.CannotChangeCredentialName);

                if (m_credentialInfo != null)
                {
                    txtName.Text = m_credentialInfo.Name;
                }
            }
        }

        /// <summary>
        /// Index 0 (Azure) shows one server item, the label or the combo depending on IsQuickAdd,
        /// with Identity/Password captions. Index 1 (Amazon) hides both server items and uses
        /// AccessKey/SecretKey.
        /// </summary>
        private void cbCredentialType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbCredentialType.SelectedIndex == 0)
            {
                if (IsQuickAdd)
                {
                    lciCmbServer.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    lciLblServer.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                }
                else
                {
                    lciCmbServer.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    lciLblServer.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                }

                layoutControlItem2.Text = "Identity:";
                layoutControlItem3.Text = "Password:";
            }

            if (cbCredentialType.SelectedIndex == 1)
            {
                lciCmbServer.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                lciLblServer.Visibility= DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutControlItem2.Text = "AccessKey:";
                layoutControlItem3.Text = "SecretKey:";
            }
        }

        private void CredentialWizard_KeyDown(object sender, KeyEventArgs e)
        {
            // The designer sets KeyPreview, so Escape closes the form even while a child editor
            // has focus.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }
    }
}
