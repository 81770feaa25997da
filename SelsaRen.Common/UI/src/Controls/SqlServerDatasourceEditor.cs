/*
 * Lets the user enter a SQL Server instance and login, and builds a SqlClient connection string
 * from them. The authentication box switches the login fields. Windows authentication disables
 * login and password and leaves them out of the string; SQL Server authentication uses them. Only
 * the server name is kept in a text file between sessions: the constructor loads it and
 * SaveOptions writes it. ValidateUserInput and CheckConnection only check the fields and the
 * string; neither opens a connection.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Common.UI.Controls
{
    /// <summary>
    /// Asks for a SQL Server instance and how to log in to it: the server name, the authentication
    /// (Windows or SQL Server login), login and password, and whether the password is remembered.
    /// </summary>
    public class SqlServerDatasourceEditor : UserControl
    {
        /// <summary>
        /// A per-user file under the local application data folder; it holds only the trimmed
        /// server name, never the login or password.
        /// </summary>
        private static readonly string OptionsFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SelsaRen", "SqlServerDatasourceEditor.txt");

        private readonly TextBox m_server = new TextBox { Name = "server" };
        private readonly ComboBox m_authentication = new ComboBox { Name = "authentication", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox m_login = new TextBox { Name = "login" };
        private readonly TextBox m_password = new TextBox { Name = "password", UseSystemPasswordChar = true };
        private readonly CheckBox m_remember = new CheckBox { Name = "remember", Text = "Remember password", AutoSize = true };

        public SqlServerDatasourceEditor()
        {
            m_authentication.Items.AddRange(new object[] { "Windows Authentication", "SQL Server Authentication" });
            // Set before the handler is attached, so SQL Server authentication is the default and
            // the login fields start enabled.
            m_authentication.SelectedIndex = 1;
            // Index 0 is Windows authentication; see TrustedConnection.
            m_authentication.SelectedIndexChanged += (s, e) => m_login.Enabled = m_password.Enabled = !TrustedConnection;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(table, "Server:", m_server);
            AddRow(table, "Authentication:", m_authentication);
            AddRow(table, "Login:", m_login);
            AddRow(table, "Password:", m_password);
            AddRow(table, "", m_remember);
            Controls.Add(table);
            try
            {
                // An IOException on reading is ignored and leaves the server box empty.
                if (File.Exists(OptionsFile))
                    m_server.Text = File.ReadAllText(OptionsFile).Trim();
            }
            catch (IOException) { }
        }

        /// <summary>
        /// With two columns and no set row count, the table fills cells left to right. Each call
        /// therefore adds one row: the label in the 100-pixel column and the control in the rest.
        /// </summary>
        private static void AddRow(TableLayoutPanel table, string label, Control control)
        {
            control.Dock = DockStyle.Fill;
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }

        public bool IsServerOnly { get; set; }
        public bool AzureAuthenticationEnabled { get; set; }
        public bool DatabaseFieldEnabled { get; set; }
        public bool RememberPasswordVisible { get => m_remember.Visible; set => m_remember.Visible = value; }
        public bool ShowBrowseLink { get; set; }
        public bool ShowOptionsLink { get; set; }
        public bool ShowSystemDatabases { get; set; }
        public string[] BackupFiles { get; set; }
        public string SnapshotFilename { get; set; }
        public int ExecutionTimeout { get; set; }
        /// <summary>
        /// In seconds; used as the connection string's Connect Timeout.
        /// </summary>
        public uint Timeout { get; set; } = 15;

        public bool AuthenticationFieldEnabled { get => m_authentication.Enabled; set => m_authentication.Enabled = value; }
        public bool ServerFieldEnabled { get => m_server.Enabled; set => m_server.Enabled = value; }
        /// <summary>
        /// Trimmed on read, so surrounding spaces never reach the connection string or the file.
        /// </summary>
        public string ServerName { get => m_server.Text.Trim(); set => m_server.Text = value; }
        public string Login { get => m_login.Text; set => m_login.Text = value; }
        public string Password { get => m_password.Text; set => m_password.Text = value; }
        public bool StoreEncryptedPassword { get => m_remember.Checked; set => m_remember.Checked = value; }

        public bool TrustedConnection
        {
            get => m_authentication.SelectedIndex == 0;
            set => m_authentication.SelectedIndex = value ? 0 : 1;
        }

        /// <summary>Only the login kinds this editor offers; Azure AD ones are not offered.</summary>
        public SqlAuthenticationMethod AuthenticationMethod { get; set; } = SqlAuthenticationMethod.NotSpecified;

        public string ConnectionString
        {
            get
            {
                // Example: server db01 with Windows authentication gives Data Source=db01;Connect
                // Timeout=15;Integrated Security=True. With SQL Server authentication, User ID and
                // Password take the place of Integrated Security.
                var builder = new SqlConnectionStringBuilder { DataSource = ServerName, ConnectTimeout = (int)Timeout };
                if (TrustedConnection)
                    builder.IntegratedSecurity = true;
                else
                {
                    builder.UserID = Login;
                    builder.Password = Password;
                }
                return builder.ConnectionString;
            }
        }

        /// <summary>Shows what is missing and returns false; <paramref name="quiet"/> leaves the message out.</summary>
        public bool ValidateUserInput(bool quiet)
        {
            // The server is checked first, and the login only for SQL Server authentication; an
            // empty password passes.
            string missing = string.IsNullOrWhiteSpace(ServerName) ? "Server name is required."
                : !TrustedConnection && string.IsNullOrWhiteSpace(Login) ? "Login is required." : null;
            if (missing != null && !quiet)
                MetroMessage.Info(ParentForm, missing);
            return missing == null;
        }

        /// <summary>True when the fields make a connection string; logging in is the caller's test.</summary>
        public bool CheckConnection()
        {
            try
            {
                // Parses the built string again and checks that a data source is set. A value the
                // builder rejects raises ArgumentException, which is shown as a message.
                return new SqlConnectionStringBuilder(ConnectionString).DataSource.Length > 0;
            }
            catch (ArgumentException exception)
            {
                MetroMessage.Info(ParentForm, exception.Message);
                return false;
            }
        }

        /// <summary>Keeps the server name for the next time the editor opens.</summary>
        public void SaveOptions()
        {
            try
            {
                // Creates the folder on first save; an existing folder is left as it is.
                Directory.CreateDirectory(Path.GetDirectoryName(OptionsFile));
                // Overwrites the file with the server name alone; an IOException is ignored.
                File.WriteAllText(OptionsFile, ServerName);
            }
            catch (IOException) { }
        }
    }
}
