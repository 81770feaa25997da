/*
 * Builds the sample data for a hamburger menu preview: two lists of sub-menu buttons, three
 * check-box states and a set of glyph URIs. Items and PreviewItems both call CreateSubMenuItems on
 * every read, so each get returns a new list of new buttons; the two lists differ only in whether
 * Junk is selected. Reset sets the three nullable bool properties; the constructor calls it once
 * and ResetCommand runs it again on demand. The glyph URIs are built once, in the constructor.
 */
using System;
using DevExpress.Mvvm.POCO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.Xpf.Core;
using DevExpress.Mvvm;
using DevExpress.WindowsUI.Native.NavigationButtons;
using System.Windows.Input;

namespace DevExpress.Xpf.Previews.Modules {
    public class HamburgerViewModel : BindableBase {
        /// <summary>
        /// Each read builds a fresh list, so two reads return distinct button instances rather than
        /// a shared list.
        /// </summary>
        public List<DevExpress.Xpf.WindowsUI.HamburgerSubMenuNavigationButton> Items { get { return CreateSubMenuItems(false); } }
        public List<DevExpress.Xpf.WindowsUI.HamburgerSubMenuNavigationButton> PreviewItems { get { return CreateSubMenuItems(true); } }

        /// <summary>
        /// GetProperty and SetProperty from BindableBase store the value and raise change
        /// notification for bindings.
        /// </summary>
        public bool? CheckedValue {
            get { return GetProperty(() => CheckedValue); }
            set { SetProperty(() => CheckedValue, value); }
        }
        public bool? UncheckedValue {
            get { return GetProperty(() => UncheckedValue); }
            set { SetProperty(() => UncheckedValue, value); }
        }
        public bool? IndeterminateValue {
            get { return GetProperty(() => IndeterminateValue); }
            set { SetProperty(() => IndeterminateValue, value); }
        }
        public ICommand ResetCommand { get; private set; }
        public Uri NewMailGlyph { get; private set; }
        public Uri FoldersGlyph { get; private set; }
        public Uri MailGlyph { get; private set; }
        public Uri CalendarGlyph { get; private set; }
        public Uri ApplyGlyph { get; private set; }
        public Uri SettingsGlyph { get; private set; }
        public HamburgerViewModel() {
            NewMailGlyph = GetImageUri("SvgImages/Outlook Inspired/Glyph_Mail.svg");
            FoldersGlyph = GetImageUri("SvgImages/Icon Builder/Actions_FolderClose.svg");
            MailGlyph = GetImageUri("SvgImages/Outlook Inspired/Glyph_Mail.svg");
            CalendarGlyph = GetImageUri("SvgImages/Scheduling/Calendar.svg");
            ApplyGlyph = GetImageUri("SvgImages/Business Objects/BO_Validation.svg");
            SettingsGlyph = GetImageUri("SvgImages/Setup/Properties.svg");

            ResetCommand = new DelegateCommand(Reset);
            // Calling Reset here gives the three states their starting values (true, false, null)
            // before anything reads them.
            Reset();
        }

        void Reset() {
            CheckedValue = true;
            UncheckedValue = false;
            IndeterminateValue = null;
        }
        /// <summary>
        /// With selectJunk true, Junk is selected as well as Inbox, so the preview list has two
        /// selected entries. Junk is disabled in both lists. Inbox, Drafts and Junk carry
        /// ShowInPreview.
        /// </summary>
        static List<DevExpress.Xpf.WindowsUI.HamburgerSubMenuNavigationButton> CreateSubMenuItems(bool selectJunk) {
            var list = new List<DevExpress.Xpf.WindowsUI.HamburgerSubMenuNavigationButton>();
            list.Add(new DevExpress.Xpf.WindowsUI.HamburgerSubMenuNavigationButton() { Content = "Outbox", RightContent = "12" });
            list.Add(new DevExpress.Xpf.WindowsUI.HamburgerSubMenuNavigationButton() { Content = "Inbox", RightContent = "142", ShowInPreview = true, IsSelected = true });
            list.Add(new DevExpress.Xpf.WindowsUI.HamburgerSubMenuNavigationButton() { Content = "Drafts", RightContent = "3", ShowInPreview = true });
            list.Add(new DevExpress.Xpf.WindowsUI.HamburgerSubMenuNavigationButton() { Content = "Sent", RightContent = "475" });
            list.Add(new DevExpress.Xpf.WindowsUI.HamburgerSubMenuNavigationButton() { Content = "Trash", RightContent = "15", IsEnabled = false });
            list.Add(new DevExpress.Xpf.WindowsUI.HamburgerSubMenuNavigationButton() { Content = "Junk", RightContent = "1018", IsEnabled = false, ShowInPreview = true, IsSelected = selectJunk });
            return list;
        }

        static Uri GetImageUri(string imageName) {
            return new Uri(string.Format("pack://application:,,,/DevExpress.Images.v{0};component/", AssemblyInfo.Version) + imageName);
        }
    }
}
