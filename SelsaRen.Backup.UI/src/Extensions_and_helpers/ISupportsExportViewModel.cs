using System.Threading.Tasks;
using SelsaRen.Backup.UI.Reports.Models;

namespace SelsaRen.Backup.UI.Extensions_and_helpers
{
    /// <summary>
    /// Defines methods of a type that supports the export options view.
    /// </summary>
    public interface ISupportsExportViewModel<in TViewModel>
    {
        /// <summary>
        /// Commits changes to export view.
        /// </summary>
        Task CommitChangesAsync(ExportOptionsType type);

        /// <summary>
        /// Sets the default values for export options.
        /// </summary>
        void SetDefaults();

        /// <summary>
        /// Sets the view model.
        /// </summary>
        /// <param name="viewModel">viewModel.</param>
        /// <param name="type"></param>
        void SetViewModel(TViewModel viewModel, ExportOptionsType type);

        /// <summary>
        /// Gets the size validation.
        /// </summary>
        /// <value>
        /// The size validation.
        /// </value>
        bool SizeValidation();
    }
}
