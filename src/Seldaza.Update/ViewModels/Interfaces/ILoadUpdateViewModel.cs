/*
 * View model contract for the download step: flags for preparing, loading and loaded, package size
 * and progress for a progress display, and cancel and install commands.
 */
namespace Seldaza.Update.ViewModels.Interfaces
{
    #region Using Directives

    using Prism.Commands;

    #endregion

    public interface ILoadUpdateViewModel
    {
        bool IsPreparing { get; }

        bool IsLoading { get; }

        bool IsLoaded { get; }

        double PackageSize { get; }

        double PackageProgress { get; }

        DelegateCommand CancelCommand { get; }

        DelegateCommand InstallCommand { get; }
    }
}
