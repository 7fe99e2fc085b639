/*
 * View model contract for the check step: a single cancel command.
 */
namespace Seldaza.Update.ViewModels.Interfaces
{
    #region Using Directives

    using Prism.Commands;

    #endregion

    public interface ICheckUpdateViewModel
    {
        DelegateCommand CancelCommand { get; }
    }
}
