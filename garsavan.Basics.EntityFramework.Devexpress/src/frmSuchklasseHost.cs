/*
 * A modal picker shell. The caller first hands over a control together with its key getter. Tag
 * carries the chosen key only after the dialog has returned OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// The dialog SuchklassenDialog shows: one search control above OK and Cancel. OK (or the
    /// control's own confirmation through InvokeOkButton) puts the control's key value into Tag and
    /// closes with DialogResult.OK; Cancel closes with DialogResult.Cancel.
    /// </summary>
    public class frmSuchklasseHost : XtraForm
    {
        /// <summary>
        /// Stays null until AddUserControlSuchklasse runs; OK then leaves Tag null instead of
        /// throwing.
        /// </summary>
        private Func<string> _getKeyValue;
        private PanelControl panelControlSuchklasse;
        private PanelControl panelControlButtons;
        private SimpleButton simpleButtonOk;
        private SimpleButton simpleButtonCancel;

        public frmSuchklasseHost()
        {
            InitializeComponent();
        }

        public void AddUserControlSuchklasse(Tuple<Control, Func<string>> suchklasse)
        {
            _getKeyValue = suchklasse.Item2;
            // The panel is docked Fill, so the search control takes all space above the button
            // strip; a second call adds another control and replaces the getter.
            panelControlSuchklasse.Controls.Add(suchklasse.Item1);
        }

        public void InvokeOkButton()
        {
            Tag = _getKeyValue?.Invoke();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            panelControlSuchklasse = new PanelControl();
            panelControlButtons = new PanelControl();
            simpleButtonOk = new SimpleButton();
            simpleButtonCancel = new SimpleButton();
            panelControlButtons.SuspendLayout();
            SuspendLayout();
            // 
            // panelControlSuchklasse
            // 
            panelControlSuchklasse.Dock = DockStyle.Fill;
            panelControlSuchklasse.Name = "panelControlSuchklasse";
            // 
            // panelControlButtons
            // 
            panelControlButtons.Controls.Add(simpleButtonOk);
            panelControlButtons.Controls.Add(simpleButtonCancel);
            panelControlButtons.Dock = DockStyle.Bottom;
            panelControlButtons.Name = "panelControlButtons";
            panelControlButtons.Size = new Size(800, 44);
            // 
            // simpleButtonOk
            // 
            simpleButtonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            simpleButtonOk.Location = new Point(604, 10);
            simpleButtonOk.Name = "simpleButtonOk";
            simpleButtonOk.Size = new Size(90, 24);
            simpleButtonOk.Text = "OK";
            simpleButtonOk.Click += (_, __) => InvokeOkButton();
            // 
            // simpleButtonCancel
            // 
            simpleButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            simpleButtonCancel.DialogResult = DialogResult.Cancel;
            simpleButtonCancel.Location = new Point(700, 10);
            simpleButtonCancel.Name = "simpleButtonCancel";
            simpleButtonCancel.Size = new Size(90, 24);
            simpleButtonCancel.Text = "Abbrechen";
            // 
            // frmSuchklasseHost
            // 
            AcceptButton = simpleButtonOk;
            CancelButton = simpleButtonCancel;
            ClientSize = new Size(800, 600);
            Controls.Add(panelControlSuchklasse);
            Controls.Add(panelControlButtons);
            Name = "frmSuchklasseHost";
            ShowInTaskbar = false;
            panelControlButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
