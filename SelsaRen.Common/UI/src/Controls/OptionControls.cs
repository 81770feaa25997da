/*
 * Three small option editors built on standard WinForms controls. One is a theme drop-down that
 * writes into IThemeOptions. Another is a multiline SQL text box that re-raises its text changes.
 * The last is a pair of update check boxes that write back to IUpdaterOptions and save it on each
 * change. The editors bound to options write only while an options object is attached.
 */
using System;
using System.Windows.Forms;

namespace SelsaRen.Common.UI.Controls
{
    /// <summary>Picks the theme (skin) by name into its ThemeOptions.</summary>
    public class ThemeChooser : UserControl
    {
        private readonly ComboBox m_themes = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private IThemeOptions m_options;

        public ThemeChooser()
        {
            m_themes.Items.AddRange(Theming.Themes);
            m_themes.SelectedIndexChanged += (s, e) =>
            {
                // Nothing is written until ThemeOptions is set.
                if (m_options != null)
                    m_options.Theme = (string)m_themes.SelectedItem;
            };
            Controls.Add(m_themes);
        }

        public IThemeOptions ThemeOptions
        {
            get => m_options;
            set
            {
                // Assigned before the selection changes, so the change handler writes the selected
                // theme back into the new options.
                m_options = value;
                m_themes.SelectedItem = value?.Theme;
            }
        }
    }

    /// <summary>A T-SQL script box; ScriptChanged follows each change of its text.</summary>
    public class SqlEditor : UserControl
    {
        private readonly TextBox m_text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false };

        public SqlEditor()
        {
            // Raised with this control as sender, not the inner text box.
            m_text.TextChanged += (s, e) => ScriptChanged?.Invoke(this, EventArgs.Empty);
            Controls.Add(m_text);
        }

        public event EventHandler ScriptChanged;

        public override string Text { get => m_text.Text; set => m_text.Text = value; }

        /// <summary>
        /// Hides Control.Focus, so only calls made through a SqlEditor reference reach the text
        /// box.
        /// </summary>
        public new bool Focus() => m_text.Focus();
    }
}

namespace SelsaRen.Common.Controls
{
    /// <summary>The update choices of IUpdaterOptions as check boxes, kept with SaveUpdaterOptions.</summary>
    public class UpdateOptions : UserControl
    {
        private readonly CheckBox m_check = new CheckBox { Text = "Check for updates at startup", AutoSize = true, Dock = DockStyle.Top };
        private readonly CheckBox m_patches = new CheckBox { Text = "Show patches", AutoSize = true, Dock = DockStyle.Top };
        private UI.IUpdaterOptions m_options;

        public UpdateOptions()
        {
            m_check.CheckedChanged += (s, e) => Store();
            m_patches.CheckedChanged += (s, e) => Store();
            // Top-docked controls are laid out from the last added, so m_check ends up above
            // m_patches.
            Controls.Add(m_patches);
            Controls.Add(m_check);
        }

        public UI.IUpdaterOptions UpdaterOptions
        {
            get => m_options;
            set
            {
                // Detached while the boxes are loaded, so their CheckedChanged events do not save
                // half-set values; value must not be null.
                m_options = null;
                m_check.Checked = value.CheckForUpdatesAtStartup;
                m_patches.Checked = value.ShowPatches;
                m_options = value;
            }
        }

        private void Store()
        {
            if (m_options == null)
                return;
            m_options.CheckForUpdatesAtStartup = m_check.Checked;
            m_options.ShowPatches = m_patches.Checked;
            // Any single change saves both flags.
            m_options.SaveUpdaterOptions();
        }
    }
}
