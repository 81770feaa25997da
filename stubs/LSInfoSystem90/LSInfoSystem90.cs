// Stands in for LSInfoSystem90, the "Aufgaben-Center" host program (a Sage 100 add-on) that 010's
// extensions run in: its info window (toolbar with the search box "lblHistorieEdit", grid), the
// redisplay request clsInfoDaten.Aktualisierung, and its message box. Only what 010 calls.
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace LSInfoSystem90
{
    /// <summary>The host's data of one info window; the add-on asks for a redisplay through Aktualisierung.</summary>
    public class clsInfoDaten
    {
        public enum eAktualisierung
        {
            eAktualisierungKeine,
            eAktualisierungKompletteAnzeige
        }

        public clsInfoDaten(frmInfo realObject)
        {
            RealObject = realObject;
            // The host redisplays when the text in its search box changes (as the box fires it).
            realObject.HistorieEdit.EditValueChanged += (_, __) => Aktualisierung = eAktualisierung.eAktualisierungKompletteAnzeige;
        }

        public frmInfo RealObject { get; }

        /// <summary>Setting it makes the host redisplay (raises Aktualisiert).</summary>
        public eAktualisierung Aktualisierung
        {
            get { return _aktualisierung; }
            set
            {
                _aktualisierung = value;
                Aktualisiert?.Invoke(this, EventArgs.Empty);
            }
        }
        private eAktualisierung _aktualisierung;

        /// <summary>The host's redisplay, once per request.</summary>
        public event EventHandler Aktualisiert;
    }

    /// <summary>The host's info window: a toolbar whose search box is "lblHistorieEdit", and a grid.</summary>
    public class frmInfo : Form
    {
        public readonly Bar oToolbar;
        public readonly GridView oGridView;
        public readonly RepositoryItemTextEdit HistorieEdit = new RepositoryItemTextEdit { Name = "lblHistorieEdit" };

        public frmInfo()
        {
            var barManager = new BarManager { Form = this };
            oToolbar = new Bar(barManager, "Toolbar");
            oToolbar.AddItem(new BarEditItem(barManager, HistorieEdit));

            var grid = new GridControl { Dock = DockStyle.Fill };
            oGridView = new GridView();
            grid.MainView = oGridView;
            Controls.Add(grid);
        }
    }

    /// <summary>The host's hint dialog; its enums are the buttons, icons and answers of nMessageBox.</summary>
    public class frmInfoHinweis : Form
    {
        public enum lsMsgButton { lsMsgBtn_OK, lsMsgBtn_OKCancel, lsMsgBtn_YesNo, lsMsgBtn_YesNoCancel }

        public enum lsMsgImage { lsMsgImg_None, lsMsgImg_Information, lsMsgImg_Question, lsMsgImg_Warning, lsMsgImg_Error }

        public enum lsMsgReturn { lsMsgRet_None, lsMsgRet_OK, lsMsgRet_Cancel, lsMsgRet_Yes, lsMsgRet_No }
    }

    /// <summary>The host's shared functions.</summary>
    public class clsStaticFunctions
    {
        /// <summary>A Windows Forms message box; returns the button pressed.</summary>
        public frmInfoHinweis.lsMsgReturn nMessageBox(string message, frmInfoHinweis.lsMsgButton button, frmInfoHinweis.lsMsgImage image, string title,
            string text2 = "", string text3 = "", frmInfoHinweis.lsMsgReturn defaultReturn = frmInfoHinweis.lsMsgReturn.lsMsgRet_None)
        {
            var buttons = (MessageBoxButtons)Enum.Parse(typeof(MessageBoxButtons), button.ToString().Substring("lsMsgBtn_".Length));
            var icon = new[] { MessageBoxIcon.None, MessageBoxIcon.Information, MessageBoxIcon.Question, MessageBoxIcon.Warning, MessageBoxIcon.Error }[(int)image];
            var second = defaultReturn == frmInfoHinweis.lsMsgReturn.lsMsgRet_No || (defaultReturn == frmInfoHinweis.lsMsgReturn.lsMsgRet_Cancel && button == frmInfoHinweis.lsMsgButton.lsMsgBtn_OKCancel);
            var text = string.Join(Environment.NewLine + Environment.NewLine, new[] { message, text2, text3 }).TrimEnd();
            var result = MessageBox.Show(text, title, buttons, icon, second ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1);
            return (frmInfoHinweis.lsMsgReturn)Enum.Parse(typeof(frmInfoHinweis.lsMsgReturn), "lsMsgRet_" + result);
        }
    }
}
