using System.Windows.Forms;

namespace SelsaRen.Common.UI.Forms
{
    /// <summary>
    /// The further options of a SQL Server connection. The console takes encryption and the
    /// timeouts from its own options, so this window only tells where they are set.
    /// </summary>
    public class SqlConnectionOptionsForm : Form
    {
        public SqlConnectionOptionsForm()
        {
            Text = "Connection options";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(320, 80);
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = "Encryption and timeouts are set in Configuration > Options." });
        }
    }
}
