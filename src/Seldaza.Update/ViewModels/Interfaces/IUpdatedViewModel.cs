/*
 * View model contract for the finished step: the version shown and an OK command.
 */
namespace Seldaza.Update.ViewModels.Interfaces
{
    #region Using Directives

    using Prism.Commands;

    #endregion

    public interface IUpdatedViewModel
    {
        string Version { get; }

        DelegateCommand OkCommand { get; }
    }
}
