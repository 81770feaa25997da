/*
 * Lets the user tick databases and, for file or filegroup backups, type a comma-separated list of
 * files or filegroups for each one. The lists are edited in a private copy that is indexed like
 * the database list and the checked list box. Nothing reaches the SelectableDatabase objects until
 * OK, so Cancel leaves them as they were.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Backup.UI.Classes;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Picks databases from a list (their Selected flags); for file and filegroup backups also the files or
    /// filegroups of each chosen database, as "[a,b]". OK writes the choice into the list, Cancel leaves it.
    /// </summary>
    public class DatabaseSelectorForm : XtraForm
    {
        private readonly CheckedListBox lstDatabases = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
        private readonly TextEdit tbFilesOrFilegroups = new TextEdit { Dock = DockStyle.Bottom };
        private readonly SimpleButton btnOk = new SimpleButton { Text = "OK", Dock = DockStyle.Right, DialogResult = DialogResult.OK };
        private readonly SimpleButton btnCancel = new SimpleButton { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
        /// <summary>
        /// Holds each database's list in its stored bracketed form, at the same index as in
        /// Databases and lstDatabases, or null when there is none.
        /// </summary>
        private readonly string[] m_filesOrFilegroups;

        public DatabaseSelectorForm(List<SelectableDatabase> databases, bool filesOrFilegroups)
        {
            Databases = databases;
            FilesOrFilegroups = filesOrFilegroups;
            m_filesOrFilegroups = databases.Select(d => d.SelectedFilesOrFilegroups).ToArray();
            Text = filesOrFilegroups ? "Select databases, files and filegroups" : "Select databases";
            ClientSize = new Size(420, 400);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            // Items are added in list order, which is what lets btnOk_Click match item i to
            // Databases[i].
            foreach (SelectableDatabase database in databases)
                lstDatabases.Items.Add(database.Database.Name, database.Selected);
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            Controls.Add(lstDatabases);
            if (filesOrFilegroups)
            {
                // The files or filegroups of the focused database, separated by commas.
                Controls.Add(tbFilesOrFilegroups);
                Controls.Add(new Label { Text = "Files or filegroups of the selected database (separated by commas):", Dock = DockStyle.Bottom, AutoSize = true });
                // Shows the focused database's list without brackets, so "[PRIMARY,FG2]" appears
                // as "PRIMARY,FG2", and a null list shows as an empty box.
                lstDatabases.SelectedIndexChanged += (sender, e) =>
                    tbFilesOrFilegroups.Text = m_filesOrFilegroups[lstDatabases.SelectedIndex]?.Trim('[', ']') ?? "";
                tbFilesOrFilegroups.TextChanged += (sender, e) =>
                {
                    // SelectedIndex is -1 when nothing is focused, so typing is then ignored.
                    // Otherwise blank text stores null, and " a,b " becomes "[a,b]".
                    if (lstDatabases.SelectedIndex >= 0)
                        m_filesOrFilegroups[lstDatabases.SelectedIndex] = tbFilesOrFilegroups.Text.Trim().Length == 0 ? null : "[" + tbFilesOrFilegroups.Text.Trim() + "]";
                };
            }
            Controls.Add(buttons);
            btnOk.Click += btnOk_Click;
        }

        public List<SelectableDatabase> Databases { get; }

        public bool FilesOrFilegroups { get; }


        /// <summary>
        /// Unchecked databases get null files or filegroups even if text was typed for them, and
        /// the text is written only when the form was opened for files or filegroups.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < Databases.Count; i++)
            {
                Databases[i].Selected = lstDatabases.GetItemChecked(i);
                if (FilesOrFilegroups)
                    Databases[i].SelectedFilesOrFilegroups = Databases[i].Selected ? m_filesOrFilegroups[i] : null;
            }
        }
    }
}
