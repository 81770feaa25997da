/*
 * Preview page for password editors. Its three validation handlers always mark the input invalid
 * with the same message and differ only in severity, so each error style can be shown.
 */
using DevExpress.XtraEditors.DXErrorProvider;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.DemoBase.Controls;
using DevExpress.Xpf.DemoBase.Helpers;
#region Using directives


#endregion Using directives

namespace DevExpress.Xpf.Previews.Modules
{
    /// <summary>
    /// Interaction logic for PasswordBoxEdit.xaml
    /// </summary>
    public partial class PasswordBoxEdit : PreviewModuleBase
    {
        public PasswordBoxEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rejects every value as a critical error, whatever was typed.
        /// </summary>
        private void TextEdit_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            // Handled marks the event as processed by this handler, so the invalid result set
            // below is the one applied.
            e.Handled = true;
            e.IsValid = false;
            e.ErrorContent = "error";
            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
        }

        /// <summary>
        /// Same rejection as TextEdit_Validate, with Information severity.
        /// </summary>
        private void TextEdit_Validate2(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            e.Handled = true;
            e.IsValid = false;
            e.ErrorContent = "error";
            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Information;
        }

        /// <summary>
        /// Same rejection as TextEdit_Validate, with Warning severity.
        /// </summary>
        private void TextEdit_Validate3(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            e.Handled = true;
            e.IsValid = false;
            e.ErrorContent = "error";
            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
        }
    }
}
