using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Shows a generated T-SQL script.</summary>
    public class ScriptShower : XtraForm
    {
        public ScriptShower(string filename, object owner, bool readOnly, string fileInfo, bool allowSave, bool allowRun,
            SelsaRen.Common.Db.CurrentSession session, object extra = null)
        {
            Filename = filename;
            Session = session;
        }

        public string Filename { get; }

        public SelsaRen.Common.Db.CurrentSession Session { get; }
    }
}
