/*
 * Supplies fixed sample data for WindowsUI previews. WindowsUIViewModel builds four
 * WindowsUIViewModelItem entries the first time Items is read, then returns that same collection
 * on every later read. Each item pairs a header, content, a background color string and two flags.
 * BackCommand and ExitCommand both return the shared EmptyCommand, which always reports it can
 * execute and does nothing when run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.Xpf.Core;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.WindowsUI.Native.NavigationButtons;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DevExpress.Xpf.Previews.Modules {
    public class WindowsUIViewModel {
        /// <summary>
        /// Stays null until Items is first read.
        /// </summary>
        ObservableCollection<object> items;
        public WindowsUIViewModel() {
        }
        public ICommand BackCommand { get { return EmptyCommand.Instance; } }
        public ICommand ExitCommand { get { return EmptyCommand.Instance; } }
        public ObservableCollection<object> Items {
            get {
                // Because creation is lazy, every caller after the first read gets the same
                // collection instance.
                if(items == null) {
                    items = CreateItems();
                }
                return items;
            }
        }
        ObservableCollection<object> CreateItems() {
            // The four items cover every combination of IsEnabled and IsHeaderInteractive: Green
            // is enabled and non-interactive, Yellow disabled and non-interactive, Pink enabled
            // and interactive, Purple disabled and interactive.
            return new ObservableCollection<object>() {
                new WindowsUIViewModelItem() { Content = "Content", Header = "Green", Background = "#FF8EC18F", IsEnabled = true, IsHeaderInteractive = false },
                new WindowsUIViewModelItem() { Content = "Content", Header = "Yellow", Background="#FFF2D08F", IsEnabled = false, IsHeaderInteractive = false},
                new WindowsUIViewModelItem() { Content = "Content", Header = "Pink", Background="#FFF28F8F", IsEnabled = true, IsHeaderInteractive = true},
                new WindowsUIViewModelItem() { Content = "Content", Header = "Purple", Background="#FF8E8FF3", IsEnabled = false, IsHeaderInteractive = true}
            };
        }
    }
    public class WindowsUIViewModelItem {
        /// <summary>
        /// Holds the color as an ARGB hex string such as "#FF8EC18F", not as a brush.
        /// </summary>
        string _Background;
        object _Content;
        object _Header;
        public object Header {
            get { return _Header; }
            set { _Header = value; }
        }
        public object Content {
            get { return _Content; }
            set { _Content = value; }
        }
        public string Background {
            get { return _Background; }
            set { _Background = value; }
        }
        public bool IsHeaderInteractive { get; set; }
        public bool IsEnabled { get; set; }
    }
    public class EmptyCommand : ICommand {
        /// <summary>
        /// The shared instance that both commands of WindowsUIViewModel return.
        /// </summary>
        public static EmptyCommand Instance = new EmptyCommand();
        public bool CanExecute(object parameter) {
            return true;
        }
        public event EventHandler CanExecuteChanged;
        /// <summary>
        /// Raises CanExecuteChanged only when at least one handler is attached.
        /// </summary>
        protected void RaiseCanExecuteChanged() {
            if(CanExecuteChanged != null) {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Executing has no effect.
        /// </summary>
        public void Execute(object parameter) {
        }
    }
}
