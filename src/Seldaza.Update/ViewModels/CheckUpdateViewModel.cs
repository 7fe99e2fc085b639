/*
 * View model of the checking view; building it creates a CheckUpdateModel, which starts the update
 * check, and its only command cancels the dialog.
 */
namespace Seldaza.Update.ViewModels
{
    #region Using Directives

    using Prism.Commands;

    using Seldaza.Update.Models;
    using Seldaza.Update.Models.Interfaces;
    using Seldaza.Update.ViewModels.Interfaces;

    #endregion

    public class CheckUpdateViewModel : Common.MVVM.ObservableItem, ICheckUpdateViewModel
    {
        #region Private Fields

        private ICheckUpdateModel _checkUpdateModel;

        private DelegateCommand _cancelCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Command to cancel update
        /// </summary>
        public DelegateCommand CancelCommand
        {
            // Created on first read and reused afterwards.
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(CancelCommandExecute)); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize new instance of <see cref="CheckUpdateViewModel"/>
        /// </summary>
        public CheckUpdateViewModel()
        {
            // The check begins inside this call, so each new checking view starts its own check.
            _checkUpdateModel = new CheckUpdateModel();
        }

        #endregion

        #region Trivial command handlers

        /// <summary>
        /// <see cref="CancelCommand"/> handler
        /// </summary>
        private void CancelCommandExecute()
        {
            // Publishes UpdateFinished through the model, which closes the whole update window
            // rather than only this view.
            _checkUpdateModel.FinishUpdating();
        }

        #endregion
    }
}
