// Stands in for DevExpress.XtraBars (DevExpress.XtraBars.dll): the dock manager and document manager with their
// layout streams, and the flyout dialog of the Docking2010 WindowsUI view (a modal dialog with the action's
// caption, description, image and one button per command).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking2010.Views.WindowsUI;

namespace DevExpress.XtraBars
{
    /// <summary>Bounds, dock and visibility of a set of controls, one line per control, found again by name.</summary>
    internal static class ControlLayout
    {
        public static void Save(Stream stream, IEnumerable<Control> controls, Func<Control, string> extra = null)
        {
            var writer = new StreamWriter(stream);
            foreach (var c in controls)
                writer.WriteLine(string.Join("\t", c.Name, c.Dock, c.Left, c.Top, c.Width, c.Height, c.Visible, extra?.Invoke(c) ?? ""));
            writer.Flush();
        }

        public static void Restore(Stream stream, IEnumerable<Control> controls, Action<Control, string> extra = null)
        {
            var reader = new StreamReader(stream);
            var list = controls.ToList();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var f = line.Split('\t');
                var c = list.FirstOrDefault(x => x.Name == f[0]);
                if (c == null) continue;
                c.Dock = (DockStyle)Enum.Parse(typeof(DockStyle), f[1]);
                c.Bounds = new Rectangle(int.Parse(f[2]), int.Parse(f[3]), int.Parse(f[4]), int.Parse(f[5]));
                c.Visible = bool.Parse(f[6]);
                extra?.Invoke(c, f[7]);
            }
        }
    }
}

namespace DevExpress.XtraBars.Docking
{
    /// <summary>Docks panels at the edges of its form; its layout is where those panels are docked and how large they are.</summary>
    public class DockManager : Component, ISupportInitialize
    {
        public ContainerControl Form { get; set; }

        private IEnumerable<Control> Panels => Form?.Controls.Cast<Control>().Where(c => c.Dock != DockStyle.None && c.Dock != DockStyle.Fill) ?? Enumerable.Empty<Control>();

        public void SaveLayoutToStream(Stream stream) => ControlLayout.Save(stream, Panels);
        public void RestoreLayoutFromStream(Stream stream) => ControlLayout.Restore(stream, Panels);

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraBars.Docking2010
{
    /// <summary>Shows the MDI children of its MdiParent as documents of its View.</summary>
    public class DocumentManager : Component, ISupportInitialize
    {
        private Views.BaseView _view;

        public DocumentManager() { View = new Views.BaseView(); }

        public Form MdiParent { get; set; }

        public Views.BaseView View
        {
            get => _view;
            set { _view = value; if (value != null) value.Manager = this; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views
{
    /// <summary>A document manager's view; its layout is each document's bounds and window state.</summary>
    public class BaseView : Component, ISupportInitialize
    {
        internal DocumentManager Manager { get; set; }

        private IEnumerable<Control> Documents => Manager?.MdiParent?.MdiChildren ?? Enumerable.Empty<Control>();

        public void SaveLayoutToStream(Stream stream) => ControlLayout.Save(stream, Documents, c => ((Form)c).WindowState.ToString());

        public void RestoreLayoutFromStream(Stream stream)
            => ControlLayout.Restore(stream, Documents, (c, s) => ((Form)c).WindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), s));

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views.WindowsUI
{
    public class FlyoutCommand
    {
        public static readonly FlyoutCommand Yes = new FlyoutCommand { Text = "Yes", Result = DialogResult.Yes };
        public static readonly FlyoutCommand No = new FlyoutCommand { Text = "No", Result = DialogResult.No };

        public string Text { get; set; }
        public DialogResult Result { get; set; }
    }

    public class FlyoutAction
    {
        public string Caption { get; set; }
        public string Description { get; set; }
        public Image Image { get; set; }
        public List<FlyoutCommand> Commands { get; } = new List<FlyoutCommand>();

        /// <summary>The command whose button has the focus first (the command with its result, where the action lists another one).</summary>
        public FlyoutCommand SelectedCommand { get; set; }
    }
}

namespace DevExpress.XtraBars.Docking2010.Customization
{
    public static class FlyoutDialog
    {
        /// <summary>Shows the action modally over the owner and returns the result of the command chosen (Cancel where the dialog is closed).</summary>
        public static DialogResult Show(Form owner, FlyoutAction action)
        {
            using (var form = new FlyoutForm(action))
                return owner != null && owner.Visible ? form.ShowDialog(owner) : form.ShowDialog();
        }

        private class FlyoutForm : Form
        {
            public FlyoutForm(FlyoutAction action)
            {
                Text = action.Caption;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MinimizeBox = MaximizeBox = ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterParent;
                AutoSize = true;
                AutoSizeMode = AutoSizeMode.GrowAndShrink;
                Padding = new Padding(12);
                var layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
                if (action.Image != null)
                    layout.Controls.Add(new PictureBox { Image = action.Image, SizeMode = PictureBoxSizeMode.AutoSize }, 0, 0);
                var text = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
                text.Controls.Add(new Label { Text = action.Caption, AutoSize = true, Font = new Font(Font.FontFamily, 12, FontStyle.Bold), Name = "caption" });
                text.Controls.Add(new Label { Text = action.Description, AutoSize = true, MaximumSize = new Size(500, 0), Name = "description" });
                layout.Controls.Add(text, 1, 0);
                var buttons = new FlowLayoutPanel { AutoSize = true, Anchor = AnchorStyles.Right };
                foreach (var command in action.Commands)
                {
                    var button = new Button { Text = command.Text, Name = command.Text, DialogResult = command.Result, AutoSize = true };
                    buttons.Controls.Add(button);
                    if (action.SelectedCommand != null && action.SelectedCommand.Result == command.Result)
                        Shown += (s, e) => button.Focus();
                }
                layout.Controls.Add(buttons, 1, 1);
                Controls.Add(layout);
            }
        }
    }
}
