using System;
using System.Drawing;
using System.Windows.Forms;

namespace garsavan.Components.Installer
{
    /// <summary>
    /// Fenster des Installers: führt die Installation bzw. Deinstallation aus und zeigt deren Meldungen an.
    /// </summary>
    public class FrmInstall : Form
    {
        private bool uninstall;                                                   //gibt an ob deinstalliert wird
        private RichTextBox rtbMessages;                                          //Meldungen der (De-)Installation
        private Button btnStart;                                                  //startet die (De-)Installation

        /// <summary>
        /// Erstellt das Fenster für die Installation oder Deinstallation.
        /// </summary>
        /// <param name="uninstall">gibt an ob deinstalliert wird</param>
        public FrmInstall(bool uninstall)
        {
            this.uninstall = uninstall;
            Text = InstallHelper.productName + (uninstall ? " Deinstallation" : " Installation");
            ClientSize = new Size(700, 450);
            StartPosition = FormStartPosition.CenterScreen;

            rtbMessages = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = SystemColors.Window };
            btnStart = new Button { Text = uninstall ? "Deinstallieren" : "Installieren", Width = 110 };
            btnStart.Click += BtnStart_Click;
            Button btnClose = new Button { Text = "Schließen", Width = 110 };
            btnClose.Click += (sender, e) => Close();
            FlowLayoutPanel pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            pnlButtons.Controls.Add(btnClose);
            pnlButtons.Controls.Add(btnStart);
            Controls.Add(rtbMessages);
            Controls.Add(pnlButtons);
            AcceptButton = btnStart;
            CancelButton = btnClose;
        }

        /// <summary>
        /// Führt die Installation bzw. Deinstallation aus.
        /// </summary>
        private void BtnStart_Click(object sender, EventArgs e)
        {
            btnStart.Enabled = false;
            Cursor = Cursors.WaitCursor;
            if (uninstall)
            {
                InstallHelper.UnInstall(SendMessage);
            }
            else
            {
                InstallHelper.Install(SendMessage);
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Zeigt eine Meldung ihrer Ebene entsprechend an: Ebene 1 fett, Ebene 2 eingerückt, Ebene 3 weiter eingerückt und grau.
        /// </summary>
        /// <param name="msgTyp">Ebene der Meldung</param>
        /// <param name="message">Meldung</param>
        private void SendMessage(MsgTyp msgTyp, string message)
        {
            rtbMessages.SelectionStart = rtbMessages.TextLength;
            rtbMessages.SelectionFont = new Font(rtbMessages.Font, msgTyp == MsgTyp.msgLevel1 ? FontStyle.Bold : FontStyle.Regular);
            rtbMessages.SelectionColor = msgTyp == MsgTyp.msgLevel3 ? Color.Gray : Color.Black;
            rtbMessages.AppendText(new string(' ', (int)msgTyp * 4) + message + Environment.NewLine);
            rtbMessages.ScrollToCaret();
            rtbMessages.Update();
        }
    }
}
