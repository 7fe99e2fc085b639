/*
 * View model contract for the newer-version step: the version and description to show, with
 * commands to remind later or install.
 */
namespace Seldaza.Update.ViewModels.Interfaces
{
    #region Using Directives

    using Prism.Commands;

    #endregion

    public interface IUpdateDescriptionViewModel
    {
        string Version { get; }

        string Description { get; }

        DelegateCommand RemindCommand { get; }

        DelegateCommand InstallCommand { get; }
    }
}
