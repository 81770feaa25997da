/*
 * Keeps one options view model per export format, PDF and HTML, each shown in a property grid on
 * its own tab, with both dictionaries keyed by the same format. Defaults resets only the tab in
 * view. OK first checks the sizes and margins of every format, then saves each format's settings
 * in turn. It closes with OK only if every save succeeds; a failure is shown and the form stays
 * open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Backup.UI.Extensions_and_helpers;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Backup.UI.Reports.Models;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Edits the export options of the statistics reports, one page for PDF and one for HTML
    /// (Reports/Models/ExportOptionsViewModel); OK keeps both in the settings.
    /// </summary>
    public class ExportOptionsForm : XtraForm, ISupportsExportViewModel<ExportOptionsViewModel>
    {
        /// <summary>
        /// Filled in the constructor for both formats; SetViewModel can swap a model in later, and
        /// the indexer throws for a format that was never set.
        /// </summary>
        private readonly Dictionary<ExportOptionsType, ExportOptionsViewModel> m_viewModels = new Dictionary<ExportOptionsType, ExportOptionsViewModel>();
        private readonly Dictionary<ExportOptionsType, PropertyGrid> m_grids = new Dictionary<ExportOptionsType, PropertyGrid>();
        private readonly TabControl tabOptions = new TabControl { Dock = DockStyle.Fill };
        private readonly SimpleButton btnDefaults = new SimpleButton { Text = "Defaults", Location = new Point(12, 8) };
        private readonly SimpleButton btnOk = new SimpleButton { Text = "OK", Location = new Point(270, 8) };
        private readonly SimpleButton btnCancel = new SimpleButton { Text = "Cancel", Location = new Point(355, 8), DialogResult = DialogResult.Cancel };

        public ExportOptionsForm()
        {
            Text = "Export options";
            ClientSize = new Size(440, 520);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttons.Controls.AddRange(new Control[] { btnDefaults, btnOk, btnCancel });
            Controls.Add(tabOptions);
            Controls.Add(buttons);
            // The grid for a format must exist before SetViewModel runs, because it binds the
            // model to m_grids[type]. Tabs are added in this order, so PDF is tab 0 and HTML is
            // tab 1, which SelectedType relies on.
            foreach (ExportOptionsType type in new[] { ExportOptionsType.PDF, ExportOptionsType.HTML })
            {
                var page = new TabPage(type.ToString());
                m_grids[type] = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };
                page.Controls.Add(m_grids[type]);
                tabOptions.TabPages.Add(page);
                SetViewModel(new ExportOptionsViewModel(type), type);
            }
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            btnDefaults.Click += (s, e) => SetDefaults();
            btnOk.Click += btnOk_Click;
        }

        /// <summary>The options of the page shown.</summary>
        public ExportOptionsType SelectedType => tabOptions.SelectedIndex == 1 ? ExportOptionsType.HTML : ExportOptionsType.PDF;

        public ExportOptionsViewModel this[ExportOptionsType type] => m_viewModels[type];

        public async Task CommitChangesAsync(ExportOptionsType type)
        {
            await m_viewModels[type].SaveSettings(type);
        }

        public void SetDefaults()
        {
            m_viewModels[SelectedType].SetDefaults();
            // Refresh redraws the grid so that values reset outside it appear.
            m_grids[SelectedType].Refresh();
        }

        public void SetViewModel(ExportOptionsViewModel viewModel, ExportOptionsType type)
        {
            m_viewModels[type] = viewModel;
            m_grids[type].SelectedObject = viewModel;
        }

        /// <summary>Every page's size and margins are positive and the margins leave room on the page.</summary>
        public bool SizeValidation()
        {
            // Example: width 210 with left and right margins of 20 gives 40 < 210 and passes; left
            // 110 with right 100 gives 210, which is not less than 210, and fails. A zero width or
            // height fails at once.
            return m_viewModels.Values.All(m => m.Width > 0 && m.Height > 0
                && new[] { m.MarginTop, m.MarginBottom, m.MarginLeft, m.MarginRight }.All(margin => margin >= 0)
                && m.MarginLeft + m.MarginRight < m.Width && m.MarginTop + m.MarginBottom < m.Height);
        }

        private async void btnOk_Click(object sender, EventArgs e)
        {
            if (!SizeValidation())
            {
                MetroMessage.Info(this, Strings.SizeValidation);
                return;
            }
            try
            {
                // The keys are copied before awaiting; if a save throws, formats already saved
                // stay saved and the rest are skipped.
                foreach (var type in m_viewModels.Keys.ToList())
                    await CommitChangesAsync(type);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MetroMessage.Exception(this, ex);
            }
        }
    }
}
