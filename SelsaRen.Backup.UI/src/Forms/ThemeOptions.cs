using DevExpress.Skins;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using SelsaRenCommonUI = SelsaRen.Common.UI;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Class that holds the selected theme
    /// </summary>
    public class ThemeOptions : SelsaRenCommonUI.IThemeOptions
    {
        /// <summary>
        /// Get or set theme
        /// </summary>
        public string Theme { get; set; }
    }
}
